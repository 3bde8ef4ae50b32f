/*
 * Scrolls the viewport around one designer item so that the item stays at least a given margin
 * away from the viewport edges. ApplyToDesignItem and the static AlignToMargin both lead to
 * ScrollToRespectiveDesignItemPosition; ApplyMargin creates an instance, stores the margin and
 * then calls ApplyToDesignItem. ScrollToRespectiveDesignItemPosition takes the item's view, finds
 * the nearest enclosing ScrollContentPresenter and passes both to BringIntoView. BringIntoView
 * maps the view's bounds into the presenter's content space, computes a new offset for each axis
 * with CalculateViewPortDimension and applies both offsets.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign;
using SDWindows = System.Windows;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Presentation;
using Behaviors;


namespace DesignerMargin
{
    class MarginBehavior : AlignmentService
    {
        /// <summary>
        /// Gap kept between item and viewport edges; ApplyMargin sets it through Margin before
        /// ApplyToDesignItem reads it.
        /// </summary>
        double margin;
        
        public MarginBehavior(ICollection<DesignItem> designItems) : base(designItems)
        {
        }

        public MarginBehavior(DesignItem designItem) : base(designItem)
        {
        }

        public MarginBehavior(DesignContext context) : base(context)
        {
        }

        public double Margin
        {
            get { return margin; }
            private set { margin = value; }
        }

        /// <summary>
        /// The cast throws if designer is not a DesignItem, and Margin must be set before
        /// ApplyToDesignItem runs because that call reads it.
        /// </summary>
        public static void ApplyMargin(object designer, double margin)
        {
            var action = new MarginBehavior((DesignItem)designer);
            action.Margin = margin;
            action.ApplyToDesignItem();
        }

        /// <summary>
        /// Scrolls directly without creating an instance, using 10 when no margin is passed.
        /// </summary>
        public static void AlignToMargin(object designItem, double margin = 10)
        {
            ScrollToRespectiveDesignItemPosition(designItem, margin);
        }

        public override void ApplyToDesignItem()
        {
            // Exactly one item is accepted; none or several throw before any scrolling.
            if (DesignItems.Count < 1) throw new ArgumentNullException("No designItem specified.");            
            if (DesignItems.Count > 1)throw new NotSupportedException("Only single designItem is supported.");

            var selectedElement = DesignItems.SingleOrDefault();
            ScrollToRespectiveDesignItemPosition(selectedElement, Margin);
        }

        static void BringIntoView(ScrollContentPresenter parent, FrameworkElement target, Rect bounds, double margin)
        {
            if (bounds.IsEmpty || target == null || target == parent)
                return;

            // TransformToAncestor throws for an element outside the presenter's visual tree, so
            // such targets are skipped.
            if (!parent.IsAncestorOf(target))
                return;

            bounds = target.TransformToAncestor(parent).TransformBounds(bounds);

            Rect parentBounds = new Rect(parent.HorizontalOffset, parent.VerticalOffset, parent.ViewportWidth, parent.ViewportHeight);
            // The transformed bounds are relative to the visible area; adding the current offsets
            // moves them into content coordinates, the space that parentBounds and the Set*Offset
            // calls use.
            bounds.X += parentBounds.X;
            bounds.Y += parentBounds.Y;

            parent.SetHorizontalOffset(CalculateViewPortDimension(parentBounds.Left, parentBounds.Right, bounds.Left, bounds.Right, margin));
            parent.SetVerticalOffset(CalculateViewPortDimension(parentBounds.Top, parentBounds.Bottom, bounds.Top, bounds.Bottom, margin));
        }

   
        /// <summary>
        /// Returns the new offset on one axis, with the parent range being the currently visible
        /// window. Example: viewport 0..100, element 120..150, margin 10 gives marginMax 160, so
        /// only the far side is outside, and the offset becomes 150-100+10=60, showing 60..160.
        /// </summary>
        static double CalculateViewPortDimension(double parentMinDimension, double parentMaxDimension, double elementMinDimension, double elementMaxDimension, double margin)
        {
            double marginMinDimension = elementMinDimension - margin;
            double marginMaxDimension = elementMaxDimension + margin;
            double parentDimension = parentMaxDimension - parentMinDimension;

            bool firstElementOutside = Torvoto.Presentation.DoubleUtil.LessThan(elementMinDimension, parentMinDimension);
            bool firstOutside = Torvoto.Presentation.DoubleUtil.LessThan(marginMinDimension, parentMinDimension);
            bool secondElementOutside = Torvoto.Presentation.DoubleUtil.GreaterThan(elementMaxDimension, parentMaxDimension);
            bool secondOutside = Torvoto.Presentation.DoubleUtil.GreaterThan(marginMaxDimension, parentMaxDimension);

            bool elementBiggerThanParent = elementMaxDimension - elementMinDimension > parentDimension;
            double sizeDifference = elementMaxDimension - elementMinDimension - parentDimension;
            bool marginBiggerThanParent = Torvoto.Presentation.DoubleUtil.GreaterThan(marginMaxDimension - marginMinDimension - parentDimension, 0d);

            // The element plus margin already fits in view, so the current offset is kept.
            if (!firstOutside && !secondOutside && !marginBiggerThanParent)
            {
                return parentMinDimension;
            }
            if (firstOutside && !secondOutside && !marginBiggerThanParent)
            {
                // Scrolls back so the element starts one margin after the viewport start.
                return marginMinDimension;
            }
            if (!firstOutside && secondOutside && !marginBiggerThanParent)
            {
                return elementMaxDimension - parentDimension + margin;
            }
            // Reached only when the element fits but element plus margin does not; sizeDifference
            // is then negative, and the offset centres the element in the viewport.
            if (firstOutside && !secondOutside && !elementBiggerThanParent)
            {
                return elementMinDimension + sizeDifference / 2d;
            }
            if (firstOutside && secondOutside && !elementBiggerThanParent && marginBiggerThanParent)
            {
                // Both branches produce the same centred offset, just computed from opposite ends.
                if (parentMinDimension - marginMinDimension < marginMaxDimension - parentMaxDimension)
                {
                    return elementMinDimension + sizeDifference / 2d;
                }
                return elementMaxDimension - parentDimension - sizeDifference / 2d;
            }
            if (!firstOutside && secondOutside && !elementBiggerThanParent)
            {
                return elementMaxDimension - parentDimension - sizeDifference / 2d;
            }
            // The element is larger than the viewport, so its start is aligned with the viewport
            // start.
            if (firstElementOutside || secondElementOutside)
            {
                return elementMinDimension;
            }
            // Any combination that none of the cases above matches throws.
            throw new NotSupportedException();
        }

        #region ScrollToActiveElementPosition

        private static void ScrollToRespectiveDesignItemPosition(object target, double margin)
        {
            FrameworkElement parent = ((DesignItem)target).View as FrameworkElement;
            // Views that are not FrameworkElements are left unscrolled.
            if (parent == null) return;

            ScrollContentPresenter scrollContentPresenter = parent.GetVisualAncestor<ScrollContentPresenter>();

            // Without an enclosing presenter nothing scrolls.
            if (scrollContentPresenter != null)
                // Found the ScrollContentPresenter, calculate the positioning.
                BringIntoView(scrollContentPresenter, parent, new Rect(new Point(), parent.RenderSize), margin);
        }

        #endregion
    }
}
