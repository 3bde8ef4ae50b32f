/*
 * Scrolls the ScrollContentPresenter around a single design item's view so that the item's bounds
 * fall inside the viewport, with a margin added on every side. Execute4 and ApplyMargin check or
 * wrap the item before scrolling. The object overload of ScrollPresenterIntoView finds the view
 * and its presenter. The presenter overload maps the bounds into scrolled-content coordinates, and
 * CalcBoundsAxisSide then picks a new offset for the horizontal axis and then the vertical one.
 * SetMarginDefault skips the item-count check and scrolls directly.
 */
using App.Placement;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Presentation;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GroupGraphicsCommands
{
    class MarginOperation : NudgeOperation
    {
        public MarginOperation(ICollection<DesignItem> designItems) : base(designItems)
        {
        }

        public MarginOperation(DesignItem designItem) : base(designItem)
        {
        }

        public MarginOperation(DesignContext context) : base(context)
        {
        }


        /// <summary>
        /// Extra space kept around the item while scrolling; it can only be set from inside this
        /// class, as ApplyMargin does.
        /// </summary>
        public double Margin { get; private set; }

        public static void ApplyMargin(object item, double margin)
        {
            // The cast throws InvalidCastException when item is a non-null object that is not a
            // DesignItem.
            var add = new MarginOperation((DesignItem)item);
            add.Margin = margin;
            add.Execute4();
        }

        public override void Execute4()
        {
            // With more than one item this throws, with exactly one it scrolls, and with none it
            // throws ArgumentNullException.
            if (this.AffectedElements2().Count > 1)
                throw new NotSupportedException("Only single designItem is supported.");

            else if (this.AffectedElements2().Count >= 1)
            {
                ScrollPresenterIntoView(this.AffectedElements2().SingleOrDefault(), this.Margin);
            }
            else
                throw new ArgumentNullException("No designItem specified.");
        }

        /// <summary>
        /// A is the viewport, from the offset to the offset plus the viewport size, and B is the
        /// item; both are in content coordinates, and the result is A's new start offset. Example:
        /// viewport 0..100, item 120..150 and margin 10 match the right-overlap case, which returns
        /// 150 - 100 + 10 = 60, so the viewport becomes 60..160.
        /// </summary>
        private static Double CalcBoundsAxisSide(Double elementAStart, Double elementAEnd, Double elementBStart, Double elementBEnd, Double margin)
        {
            var startWithMargin = elementBStart - margin;
            var endWithMargin = elementBEnd + margin;
            var startBefore = DoubleUtil.LessThan(elementBStart, elementAStart);
            var marginStartBefore = DoubleUtil.LessThan(startWithMargin, elementAStart);
            var endAfter = DoubleUtil.GreaterThan(elementBEnd, elementAEnd);
            var marginEndAfter = DoubleUtil.GreaterThan(endWithMargin, elementAEnd);
            var largerThanView = elementBEnd - elementBStart > elementAEnd - elementAStart;
            var sizeDifference = elementBEnd - elementBStart - (elementAEnd - elementAStart);
            // True when the item plus a margin on both sides is longer than the viewport, so the
            // margins cannot both be shown.
            var marginLargerThanView = DoubleUtil.GreaterThan(endWithMargin - startWithMargin - (elementAEnd - elementAStart), 0d);

            // already visible together with its margin
            if (!marginStartBefore && !marginEndAfter && !marginLargerThanView)
                return elementAStart;

            // item overlaps side to the left
            if (marginStartBefore && !marginEndAfter && !marginLargerThanView)
                return elementBStart - margin;

            // item overlaps side to the right
            if (!marginStartBefore && marginEndAfter && !marginLargerThanView)
                return elementBEnd - (elementAEnd - elementAStart) + margin;

            // Here the item fits but its margins do not, so sizeDifference is zero or negative and
            // these branches center the item. Example: viewport 0..100, item 95..190 and margin 10
            // return 190 - 100 + 2.5 = 92.5, which leaves 2.5 on each side.
            if (!largerThanView)
            {
                if (marginStartBefore && !marginEndAfter)
                    return elementBStart + sizeDifference / 2d;

                if (!marginStartBefore && marginEndAfter)
                    return elementBEnd - (elementAEnd - elementAStart) - sizeDifference / 2d;

                // item overlaps both sides
                if (marginStartBefore && marginEndAfter && marginLargerThanView)
                {
                    if (elementAStart - startWithMargin < endWithMargin - elementAEnd)
                        return elementBStart + sizeDifference / 2d;

                    return elementBEnd - (elementAEnd - elementAStart) - sizeDifference / 2d;
                }
            }

            // Otherwise, if the item sticks out on either side, the viewport is aligned with the
            // item's start.
            if (startBefore || endAfter)
                return elementBStart;

            throw new NotSupportedException();
        }

        

        private static void ScrollPresenterIntoView(object item, double margin)
        {
            // A view that is not a FrameworkElement, or one with no ScrollContentPresenter
            // ancestor, is left unscrolled.
            var view = ((DesignItem)item).View as FrameworkElement;
            if (view == null)
            {
                return;
            }
            var contentPresenter = view.GetVisualAncestor<ScrollContentPresenter>();
            if (contentPresenter == null)
            {
                return;
            }
            // The bounds start at the view's own origin and span its rendered size.
            ScrollPresenterIntoView(contentPresenter, view, new Rect(new Point(), view.RenderSize), margin);
        }

        private static void ScrollPresenterIntoView(ScrollContentPresenter presenter, Visual item, Rect resultBounds, Double margin)
        {
            if (resultBounds.IsEmpty)
                return;

            if (item == null)
                return;

            if (item == presenter)
                return;

            if (!presenter.IsAncestorOf(item))
                return;

            // TransformToAncestor throws for a visual that is not a descendant, which is why the
            // IsAncestorOf check comes first.
            var itemToContainerTransform = item.TransformToAncestor(presenter);
            resultBounds = itemToContainerTransform.TransformBounds(resultBounds);

            var itemBounds = new Rect(
                presenter.HorizontalOffset,
                presenter.VerticalOffset,
                presenter.ViewportWidth,
                presenter.ViewportHeight);

            // The transform gives positions relative to the visible viewport. Adding the current
            // offsets turns them into content coordinates, which can be compared with itemBounds.
            resultBounds.X += itemBounds.X;
            resultBounds.Y += itemBounds.Y;

            // Both axes are solved separately from the same itemBounds snapshot, taken before
            // either offset changes.
            var offset = CalcBoundsAxisSide(itemBounds.Left, itemBounds.Right, resultBounds.Left, resultBounds.Right, margin);
            presenter.SetHorizontalOffset(offset);

            offset = CalcBoundsAxisSide(itemBounds.Top, itemBounds.Bottom, resultBounds.Top, resultBounds.Bottom, margin);
            presenter.SetVerticalOffset(offset);
        }

        /// <summary>
        /// Unlike Execute4, this accepts any object, does no item-count check, and uses a 10-unit
        /// margin unless another value is passed.
        /// </summary>
        public static void SetMarginDefault(Object item, Double margin = 10d)
        {
            ScrollPresenterIntoView(item, margin);
        }
    }
}
