/*
 * Keeps one TextBoxSelectionHighlightAdorner per TextBox in the text box's adorner layer and makes
 * it redraw whenever the selection, keyboard focus or scroll position changes. The adorner is
 * created once on attach and stored in the HighlightAdorner attached property. Loaded adds it to
 * the adorner layer and Unloaded removes it, so the same instance is reused when the text box is
 * loaded again. Every change handler goes through RefreshHighlight, which only invalidates the
 * adorner's visual.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace Torvoto.Presentation.Behaviors
{
    public class TextBoxInactiveSelectionHighlightBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Holds the adorner for the text box it is set on. It is cleared to null on detach, which
        /// RefreshHighlight checks for.
        /// </summary>
        public static readonly DependencyProperty HighlightAdornerProperty = DependencyProperty.RegisterAttached(
            "HighlightAdorner", typeof(TextBoxSelectionHighlightAdorner), typeof(TextBoxInactiveSelectionHighlightBehavior), new FrameworkPropertyMetadata(null));

        public static TextBoxSelectionHighlightAdorner GetHighlightAdorner(DependencyObject obj)
        {
            return (TextBoxSelectionHighlightAdorner) obj.GetValue(HighlightAdornerProperty);
        }

        public static void SetHighlightAdorner(DependencyObject obj, TextBoxSelectionHighlightAdorner value)
        {
            obj.SetValue(HighlightAdornerProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            SetHighlightAdorner(AssociatedObject, new TextBoxSelectionHighlightAdorner(AssociatedObject));

            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;

            AssociatedObject.LostKeyboardFocus += AssociatedObject_LostKeyboardFocus;
            AssociatedObject.GotKeyboardFocus += AssociatedObject_GotKeyboardFocus;
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;

            // ScrollChanged is raised by the ScrollViewer inside the TextBox template and bubbles
            // up, so it is caught here with AddHandler. Scrolling moves the selected text on
            // screen, so the adorner must redraw.
            AssociatedObject.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            SetHighlightAdorner(AssociatedObject, null);

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;

            AssociatedObject.LostKeyboardFocus -= AssociatedObject_LostKeyboardFocus;
            AssociatedObject.GotKeyboardFocus -= AssociatedObject_GotKeyboardFocus;
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;

            // A new delegate over the same instance method compares equal to the one added in
            // OnAttached, so RemoveHandler finds and removes it.
            AssociatedObject.RemoveHandler(ScrollViewer.ScrollChangedEvent,
                                           new ScrollChangedEventHandler(OnScrollChanged));
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            // Without an adorner layer above the text box, the adorner is simply not shown.
            if (null == layer)
            {
                return;
            }

            layer.Add(GetHighlightAdorner(AssociatedObject));
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            var layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            if (null == layer)
            {
                return;
            }

            // The adorner is taken out of the layer while the text box is out of the tree; the
            // next Loaded adds the same instance back.
            layer.Remove(GetHighlightAdorner(AssociatedObject));
        }

        private void AssociatedObject_SelectionChanged(object sender, RoutedEventArgs e)
        {
            RefreshHighlight();
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs scrollChangedEventArgs)
        {
            RefreshHighlight();
        }

        private void AssociatedObject_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            RefreshHighlight();
        }

        /// <summary>
        /// Gaining and losing focus both only trigger a redraw of the adorner.
        /// </summary>
        private void AssociatedObject_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            RefreshHighlight();
        }

        private void RefreshHighlight()
        {
            // This is null once the behavior has detached, and in that case nothing is redrawn.
            var highlight = GetHighlightAdorner(AssociatedObject);
            if (highlight != null)
            {
                highlight.InvalidateVisual();
            }
        }
    }
}
