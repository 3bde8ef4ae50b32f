/*
 * Shows a tooltip with a TextBlock's full text only when that text does not fit. Setting
 * TextTrimming to anything but None applies the trimming, binds the private Text attached property
 * to the block's own Text so text changes rerun the check, and hooks SizeChanged and
 * IsVisibleChanged to rerun it too. ComputeAutoTooltip measures the text without its size limit
 * and compares the result with the room the block has. If it fits, an optional BoundingContainer
 * is checked for clipping. The result sets the tooltip and switches it on or off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class TextBlockAutoToolTipBehavior
    {
        #region Public properties

        /// <summary>
        /// Element whose layout slot marks the visible area; when set, text whose rendered bounds
        /// fall outside that slot also gets the tooltip.
        /// </summary>
        public static readonly DependencyProperty BoundingContainerProperty =
            DependencyProperty.RegisterAttached(
            "BoundingContainer",
            typeof(FrameworkElement),
            typeof(TextBlockAutoToolTipBehavior),
            new PropertyMetadata(null, BoundingContainerPropertyChangedCallback));

        public static FrameworkElement GetBoundingContainer(DependencyObject obj)
        {
            return (FrameworkElement)obj.GetValue(BoundingContainerProperty);
        }

        public static void SetBoundingContainer(DependencyObject obj, FrameworkElement value)
        {
            obj.SetValue(BoundingContainerProperty, value);
        }

        private static void BoundingContainerPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var textBlock = dependencyObject as TextBlock;
            if (textBlock == null) return;

            // Moving the block inside its container raises neither SizeChanged nor
            // IsVisibleChanged on it, so the check is rerun whenever the pointer enters.
            textBlock.AddHandler(Mouse.MouseEnterEvent, new MouseEventHandler(OnMouseEnter));
        }


        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock == null) return;

            ComputeAutoTooltip(textBlock);
        }


        /// <summary>
        /// Any value other than None turns the behavior on for a TextBlock; None turns it off
        /// again.
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty =
            DependencyProperty.RegisterAttached(
            "TextTrimming"
            , typeof(TextTrimming),
            typeof(TextBlockAutoToolTipBehavior),
            new UIPropertyMetadata(TextTrimming.None, OnAutoTooltipPropertyChanged)
            );

        public static TextTrimming GetTextTrimming(DependencyObject obj)
        {
            return (TextTrimming)obj.GetValue(TextTrimmingProperty);
        }

        public static void SetTextTrimming(DependencyObject obj, TextTrimming value)
        {
            obj.SetValue(TextTrimmingProperty, value);
        }


        /// <summary>
        /// Serves only as a binding target so that each change of TextBlock.Text reaches
        /// OnTargetTextChanged.
        /// </summary>
        private static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(
            "Text"
            , typeof(string),
            typeof(TextBlockAutoToolTipBehavior),
            new UIPropertyMetadata(null, OnTargetTextChanged)
            );

        public static string GetText(DependencyObject obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        public static void SetText(DependencyObject obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }

        private static void OnTargetTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
                return;

            ComputeAutoTooltip(textBlock);
        }

        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
                return;

            // e.NewValue is boxed, so Equals compares the enum values rather than references.
            if (!TextTrimming.None.Equals(e.NewValue))
            {
                textBlock.TextTrimming = (TextTrimming)e.NewValue;

                ToolTipService.SetPlacement(textBlock, PlacementMode.RelativePoint);
                // The delay is in milliseconds, so the tooltip appears almost at once.
                ToolTipService.SetInitialShowDelay(textBlock, 40);

                // OneWay binding to the block's own Text; clearing it again turns the behavior
                // off.
                textBlock.SetBinding(TextProperty, new Binding { Path = new PropertyPath(TextBlock.TextProperty), RelativeSource = new RelativeSource(RelativeSourceMode.Self), Mode = BindingMode.OneWay });

                // Computed once now because the size and visibility handlers only react to later
                // changes.
                ComputeAutoTooltip(textBlock);

                textBlock.SizeChanged += TextBlock_SizeChanged;
                textBlock.IsVisibleChanged += TextBlock_IsVisibleChanged;
            }
            else
            {
                // Undoes the trimming, the event hooks and the text binding; the tooltip placement
                // and delay stay set.
                textBlock.TextTrimming = TextTrimming.None;
                textBlock.SizeChanged -= TextBlock_SizeChanged;
                textBlock.IsVisibleChanged -= TextBlock_IsVisibleChanged;
                BindingOperations.ClearBinding(textBlock, TextProperty);
            }
        }

        private static void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                // Only becoming visible triggers a check; the boxed new value is compared with
                // true.
                if (true.Equals(e.NewValue))
                {
                    ComputeAutoTooltip(textBlock);
                }
            }
        }

        private static void TextBlock_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                ComputeAutoTooltip(textBlock);
            }
        }

        #endregion


        /// <summary>
        /// Decides overflow in two stages: first by measuring the text without its MaxWidth or
        /// MaxHeight, then, if it still fits, by checking it against the bounding container.
        /// </summary>
        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // Get width
            TextWrapping tw = textBlock.TextWrapping;
            var collapsingWidth = textBlock.ActualWidth;
            var showToolTip = false;

            // Detect text block wrapping
            if (tw != TextWrapping.NoWrap)
            {
                var slotHeight = LayoutInformation.GetLayoutSlot(textBlock).Height;
                var maxHeight = textBlock.MaxHeight;
                // Uses the smaller of MaxHeight and the layout slot height, or only the slot when
                // MaxHeight is infinite or NaN; e.g. slot 40 and MaxHeight 30 give 30.
                double effectiveHeight = double.IsInfinity(maxHeight) || double.IsNaN(maxHeight) ? slotHeight : maxHeight < slotHeight ? maxHeight : slotHeight;
                // MaxHeight is lifted so Measure reports the full wrapped height. SetCurrentValue
                // then restores the old value without removing any binding on it.
                textBlock.SetCurrentValue(FrameworkElement.MaxHeightProperty, double.PositiveInfinity);
                // Measure sizes include the margin while ActualWidth does not, so the margins are
                // added back to keep the same text width.
                textBlock.Measure(new Size(collapsingWidth + textBlock.Margin.Left + textBlock.Margin.Right, double.PositiveInfinity));
                var measuredHeight = textBlock.DesiredSize.Height;
                textBlock.SetCurrentValue(FrameworkElement.MaxHeightProperty, maxHeight);
                // E.g. an effective height of 30 and a measured height of 48 mean lines are cut
                // off, so the tooltip is shown.
                showToolTip = effectiveHeight < measuredHeight;
            }
            else
            {
                var maxWidth = textBlock.MaxWidth;
                // Same choice as for height: the smaller of MaxWidth and ActualWidth, or
                // ActualWidth alone when MaxWidth is unbounded.
                double effectiveWidth = double.IsInfinity(maxWidth) || double.IsNaN(maxWidth) ? collapsingWidth : maxWidth < collapsingWidth ? maxWidth : collapsingWidth;
                textBlock.SetCurrentValue(FrameworkElement.MaxWidthProperty, double.PositiveInfinity);
                // Unbounded width lays the text out on one line at its natural length.
                textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // DesiredSize includes the margins, so they are taken off; e.g. desired 130 with
                // margins 5 and 5 gives 120, which exceeds an ActualWidth of 100.
                var measuredWidth = textBlock.DesiredSize.Width - textBlock.Margin.Left - textBlock.Margin.Right;
                textBlock.SetCurrentValue(FrameworkElement.MaxWidthProperty, maxWidth);
                showToolTip = effectiveWidth < measuredWidth;
            }

            if (!showToolTip)
            {
                // Detect scrolling content overflow
                var boundingContainer = GetBoundingContainer(textBlock);
                if (boundingContainer != null)
                {
                    // The container's layout slot is in its parent's coordinates, so the text's
                    // content bounds are moved into that same parent before the Contains test.
                    var actualTransformedRect = LayoutInformation.GetLayoutSlot(boundingContainer);
                    var renderedRect = VisualTreeHelper.GetContentBounds(textBlock);
                    var parentControl = VisualTreeHelper.GetParent(boundingContainer);
                    // Without a visual parent there is no shared coordinate space, and the
                    // clipping check is skipped.
                    if (parentControl != null)
                    {
                        var transformedRenderedRect = textBlock.TransformToAncestor((Visual)parentControl).TransformBounds(renderedRect);
                        if (!actualTransformedRect.Contains(transformedRenderedRect))
                        {
                            showToolTip = true;
                        }
                    }
                }
            }

            if (showToolTip)
            {
                // Only Wrap gets a wrapping TextBlock as the tooltip, sized to the block's width;
                // NoWrap and WrapWithOverflow get the plain string.
                if (tw == TextWrapping.Wrap)
                {
                    var content = new TextBlock { TextWrapping = tw, Text = textBlock.Text, Width = collapsingWidth };
                    ToolTipService.SetToolTip(textBlock, content);
                }
                else
                {
                    ToolTipService.SetToolTip(textBlock, textBlock.Text);
                }
            }
            // When nothing overflows, a tooltip set earlier stays attached but is switched off.
            ToolTipService.SetIsEnabled(textBlock, showToolTip);
        }
    }
}
