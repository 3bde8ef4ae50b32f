/*
 * Hides an element while keeping its place in the layout. Setting the IsVisible attached property
 * to false makes the element fully transparent and no longer hit-testable; setting it back to true
 * restores full opacity and hit testing.
 */
#region

using System.Windows;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     用以模拟Win Form的隐藏
    /// </summary>
    public class EmulatedHideBehavior
    {
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached(
            "IsVisible",
            typeof(bool),
            typeof(EmulatedHideBehavior),
            new UIPropertyMetadata(true, OnIsVisibleChanged));

        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // Compares against the boxed new value. Because the callback fires only on a change,
            // an element never set to false keeps its own Opacity and IsHitTestVisible.
            // SetCurrentValue leaves any bindings on them in place.
            if (false.Equals(e.NewValue))
            {
                element.SetCurrentValue(UIElement.OpacityProperty, 0.0);
                element.SetCurrentValue(UIElement.IsHitTestVisibleProperty, false);
            }
            else
            {
                element.SetCurrentValue(UIElement.OpacityProperty, 1.0);
                element.SetCurrentValue(UIElement.IsHitTestVisibleProperty, true);
            }
        }
    }
}
