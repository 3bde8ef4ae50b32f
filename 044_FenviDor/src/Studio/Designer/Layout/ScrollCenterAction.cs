/*
 * Scrolls the ScrollContentPresenter around a design item's view so that the view plus a margin
 * comes into view. Apply and the static ApplyMargin need exactly one item and use the Margin
 * property, while AlignItem takes a margin directly. Both paths go through AlignInScroll and
 * ApplyScrollAdjustment, which map the view's bounds into scroll coordinates. ComputeOffset then
 * picks the new offset for each axis independently.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torvoto.Presentation;
using Torvoto.Obdetor.Commons.Windows;
using ICSharpCode.WpfDesign;
using System.Linq;
using System.Collections.Generic;

namespace Studio.Designer.Layout
{
    /// <summary>
    /// Scrolls the scroll content presenter that hosts a single design item,
    /// so that the item together with a margin around it is brought into view.
    /// </summary>
    class ScrollCenterAction : AlignmentContext.ClipboardCommandBase
    {
        public ScrollCenterAction(ICollection<DesignItem> items)
            : base(items)
        {
        }

        public ScrollCenterAction(DesignItem item)
            : base(item)
        {
        }

        public ScrollCenterAction(DesignContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Stays 0 unless it is set through ApplyMargin, so Apply on a plain instance keeps no
        /// margin.
        /// </summary>
        public double Margin { get; private set; }

        public static void ApplyMargin(object element, double margin)
        {
            var behavior = new ScrollCenterAction((DesignItem)element);
            SetMarginValue(behavior, margin);
            behavior.Apply();
        }


        private static void SetMarginValue(ScrollCenterAction behavior, double margin)
        {
            behavior.Margin = margin;
        }

        public override void Apply()
        {
            if (GetItems().Count > 1)
                throw new NotSupportedException("Only single designItem is supported.");
            if (GetItems().Count < 1)
                throw new ArgumentNullException("No designItem specified.");

            AlignInScroll(GetItems().SingleOrDefault(), Margin);
        }

        /// <summary>
        /// Skips Apply's item-count checks. A non-DesignItem argument throws InvalidCastException
        /// in AlignInScroll.
        /// </summary>
        public static void AlignItem(object item, double margin = 10d)
        {
            AlignInScroll(item, margin);
        }

        /// <summary>
        /// Returns the new scroll offset along one axis.
        /// </summary>
        /// <param name="viewMin">Start of the visible area.</param>
        /// <param name="viewMax">End of the visible area.</param>
        /// <param name="itemMin">Start of the item.</param>
        /// <param name="itemMax">End of the item.</param>
        /// <param name="margin">Margin kept around the item.</param>
        /// <returns>New offset of the visible area.</returns>
        private static double ComputeOffset(double viewMin, double viewMax, double itemMin, double itemMax, double 
            margin)
        {
            var viewSize = viewMax - viewMin;
            var itemSize = itemMax - itemMin;
            var minWithMargin = itemMin - margin;
            var maxWithMargin = itemMax + margin;
            var startHidden = DoubleUtil.LessThan(itemMin, viewMin);
            var marginStartHidden = DoubleUtil.LessThan(minWithMargin, viewMin);
            var endHidden = DoubleUtil.GreaterThan(itemMax, viewMax);
            var marginEndHidden = DoubleUtil.GreaterThan(maxWithMargin, viewMax);
            // excess is negative when the item fits, so itemMin + excess / 2 starts the view half
            // the free space before the item. For example, view 0..100, item 50..145 and margin 10
            // give 50 - 2.5 = 47.5.
            var itemLarger = itemSize > viewSize;
            var excess = itemSize - viewSize;
            // True when the item plus a margin on both sides is wider than the view, so no offset
            // can show both margins.
            var marginLarger = DoubleUtil.GreaterThan(maxWithMargin - minWithMargin - viewSize, 0d);

            // Example: view 0..100, item 120..150, margin 10. Only the end margin at 160 is
            // hidden, so the result is 150 - 100 + 10 = 60 and the view becomes 60..160.
            if (!marginLarger)
            {
                // already visible
                if (!marginStartHidden && !marginEndHidden)
                    return viewMin;
                // align start
                if (marginStartHidden && !marginEndHidden)
                    return minWithMargin;
                // align end
                if (!marginStartHidden && marginEndHidden)
                    return itemMax - viewSize + margin;
            }

            if (!itemLarger)
            {
                // center it
                if (marginStartHidden != marginEndHidden || (marginStartHidden && marginLarger))
                    return itemMin + excess / 2d;
            }

            // An item larger than the view with either edge hidden is aligned to its start, and
            // the margin is dropped.
            if (startHidden || endHidden)
                return itemMin;

            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the item's View is used, and only if it is a FrameworkElement; otherwise nothing
        /// scrolls. Its bounds are RenderSize measured from its own origin.
        /// </summary>
        private static void AlignInScroll(object item, double margin)
        {
            var c = ((DesignItem)item).View as FrameworkElement;
            if (c == null)
                return;

            var scroller = Torvoto.Obdetor.Commons.Windows.VisualTreeExtensions.GetVisualAncestor<ScrollContentPresenter>(c);
            if (scroller != null)
                ApplyScrollAdjustment(scroller, c, new Rect(new Point(), c.RenderSize), margin);
        }

        private static void ApplyScrollAdjustment(object scrollViewer, object item, Rect insetBoundsInRelationToItem, double margin)
        {
            // Returns without scrolling when the bounds are empty, the item is missing, or the
            // item is the presenter itself or not inside it.
            if (insetBoundsInRelationToItem.IsEmpty || item == null || item == scrollViewer)
                return;

            var parent = (ScrollContentPresenter)scrollViewer;
            if (!parent.IsAncestorOf((DependencyObject)item))
                return;

            var insetBoundInScrollViewerCoord = ((Visual)item).TransformToAncestor(parent)
                .TransformBounds(insetBoundsInRelationToItem);

            var insetBoundsOfScrollViewer = new Rect(parent.HorizontalOffset, parent.VerticalOffset,
                parent.ViewportWidth, parent.ViewportHeight);

            // The transformed bounds are relative to the presenter's visible area, while the view
            // rect is in offset space. Adding the current offsets puts both in the same scroll
            // coordinates.
            insetBoundInScrollViewerCoord.X += insetBoundsOfScrollViewer.X;
            insetBoundInScrollViewerCoord.Y += insetBoundsOfScrollViewer.Y;

            var minX = ComputeOffset(insetBoundsOfScrollViewer.Left, insetBoundsOfScrollViewer.Right, insetBoundInScrollViewerCoord.Left, insetBoundInScrollViewerCoord.Right, margin);

            var minY = ComputeOffset(
                insetBoundsOfScrollViewer.Top,
                insetBoundsOfScrollViewer.Bottom,
                insetBoundInScrollViewerCoord.Top,
                insetBoundInScrollViewerCoord.Bottom,
                margin);

            // Both axes are always set. ComputeOffset returns the current offset when the item and
            // its margin are already visible.
            parent.SetHorizontalOffset(minX);
            parent.SetVerticalOffset(minY);
        }
    }
}
