// PlacementBounds calls these to keep, per view, the layout bounds it was last resized to: AdjustBoundsForItem
// records the new bounds of every item before a group's children are resized, and ChangeLayoutSize reads the
// group's recorded bounds after the group has been moved, to shift the children by the old layout top-left minus
// the new one, then records the group's new bounds last. A view never recorded has its Canvas position and size
// as bounds.
namespace DesignBounds
{
    using System.Windows;
    using System.Windows.Controls;

    internal static class LayoutTransformExtensions
    {
        private static readonly DependencyProperty LayoutBoundsProperty =
            DependencyProperty.RegisterAttached("LayoutBounds", typeof(Rect?), typeof(LayoutTransformExtensions), new PropertyMetadata(null));

        /// <summary>Records <paramref name="bounds"/> as the layout bounds of <paramref name="view"/>.</summary>
        public static void ChangeLayoutTransformSize(UIElement view, Rect bounds)
        {
            view.SetValue(LayoutBoundsProperty, (Rect?)bounds);
        }

        /// <summary>The layout bounds last recorded for <paramref name="view"/>, else its Canvas position and size.</summary>
        public static Rect GetLayoutBounds(UIElement view)
        {
            var recorded = (Rect?)view.GetValue(LayoutBoundsProperty);
            if (recorded.HasValue)
            {
                return recorded.Value;
            }

            var element = view as FrameworkElement;
            double left = Canvas.GetLeft(view);
            double top = Canvas.GetTop(view);
            return new Rect(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top,
                element == null || double.IsNaN(element.Width) ? view.RenderSize.Width : element.Width,
                element == null || double.IsNaN(element.Height) ? view.RenderSize.Height : element.Height);
        }
    }
}
