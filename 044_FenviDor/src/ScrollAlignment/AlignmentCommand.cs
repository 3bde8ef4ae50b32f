/*
 * Scrolls the ScrollContentPresenter that encloses a design item's view so that the view, padded
 * by a margin, comes into sight. Execute, ApplyMargin and AlignItem all end in
 * AlignScrollPresenter, which finds the view and its nearest presenter ancestor. AlignElement then
 * maps the view's bounds into the presenter's scrolled content space and asks CalculateAlignment
 * for a new offset on each axis separately. Margin is set only through ApplyMargin, so a command
 * built directly runs with a margin of 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls.Primitives;
using Torvoto.Obdetor.Commons.Logging;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Torvoto.Presentation;
using SelectionServices;

namespace ScrollAlignment
{
    /// <summary>
    /// 按间距将元素滚动到可视区域。
    /// </summary>
    class AlignmentCommand : CommandBase
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="items">元素的类型集合。</param>
        public AlignmentCommand(ICollection<DesignItem> items)
            : base(items)
        {
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public AlignmentCommand(DesignItem item)
            : base(item)
        {
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public AlignmentCommand(DesignContext context)
            : base(context)
        {
        }
        /// <summary>
        /// 布局间距。
        /// </summary>
        public double Margin { get; private set; }
        /// <summary>
        /// 设置布局间距。
        /// </summary>
        /// <param name="layoutItem">布局元素。</param>
        /// <param name="margin">布局间距。</param>
        public static void ApplyMargin(object layoutItem, double margin)
        {
            var surface = new AlignmentCommand((DesignItem)layoutItem);
            //设定布局间距。
            surface.Margin = margin;
            surface.Execute();
        }
        /// <summary>
        /// 按边缘对齐。
        /// </summary>
        public override void Execute()
        {
            if (SourceItems.Count > 1)
            {
                // Exactly one source item is accepted: more than one throws here, and none throws
                // below.
                throw new NotSupportedException("Only single designItem is supported.");
            }

            if (SourceItems.Count >= 1)
            {
                AlignScrollPresenter(SourceItems.SingleOrDefault(), Margin);
            }
            else
            {
                throw new ArgumentNullException("No designItem specified.");
            }
        }

        static void AlignElement(object parent, object child, Rect r, double margin)
        {
            if (r.IsEmpty || child == null || child == parent)
            {
                return;
            }
            //未建立可视化树不作处理
            if (!((Visual)parent).IsAncestorOf((DependencyObject)child))
            {
                return;
            }
            r = ((Visual)child).TransformToAncestor((Visual)parent).TransformBounds(r);
            var presenter = (ScrollContentPresenter)parent;
            var viewport = new Rect(presenter.HorizontalOffset, presenter.VerticalOffset, presenter.ViewportWidth, presenter.ViewportHeight);
            // The transformed rect is relative to the visible area. Adding the current offsets
            // puts it in the same content coordinates as viewport. For example, an element at Y 20
            // with VerticalOffset 300 sits at content Y 320.
            r.X += viewport.X;
            r.Y += viewport.Y;
            var horizontalOffset = CalculateAlignment(viewport.Left, viewport.Right, r.Left, r.Right, margin);
            var verticalOffset = CalculateAlignment(viewport.Top, viewport.Bottom, r.Top, r.Bottom, margin);
            presenter.SetHorizontalOffset(horizontalOffset);
            presenter.SetVerticalOffset(verticalOffset);
        }
        private static double CalculateAlignment(double viewportStart, double viewportEnd, double elementStart, double elementEnd, double margin)
        {
            var startWithMargin = elementStart - margin;
            var endWithMargin = elementEnd + margin;
            var startBefore = DoubleUtil.LessThan(elementStart, viewportStart);
            var startWithMarginBefore = DoubleUtil.LessThan(startWithMargin, viewportStart);
            var endAfter = DoubleUtil.GreaterThan(elementEnd, viewportEnd);
            var endWithMarginAfter = DoubleUtil.GreaterThan(endWithMargin, viewportEnd);
            var elementLarger = elementEnd - elementStart > viewportEnd - viewportStart;
            var sizeDifference = elementEnd - elementStart - (viewportEnd - viewportStart);
            var marginLarger = DoubleUtil.GreaterThan(endWithMargin - startWithMargin - (viewportEnd - viewportStart), 0.0);

            // The cases are checked in order and the first whose flags match wins. Here the
            // element plus its margin already fits inside the viewport, so the current start is
            // returned and nothing scrolls.
            if (!startWithMarginBefore && !endWithMarginAfter && !marginLarger)
            {
                return viewportStart;
            }
            if (startWithMarginBefore && !endWithMarginAfter && !marginLarger)
            {
                return startWithMargin;
            }
            if (endWithMarginAfter && !startWithMarginBefore && !marginLarger)
            {
                // Example: viewport 0..100, element 120..150 and margin 10 give 150 - 100 + 10 =
                // 60. The viewport becomes 60..160 and ends exactly at the padded end.
                return elementEnd - (viewportEnd - viewportStart) + margin;
            }
            // This is reached only when the padded element is larger than the viewport but the
            // element itself fits. Half of the negative sizeDifference centres it. Example:
            // viewport 200..300, element 170..265 and margin 5 give 170 - 2.5 = 167.5, leaving 2.5
            // on each side.
            if (startWithMarginBefore && !endWithMarginAfter && !elementLarger)
            {
                return elementStart + sizeDifference / 2;
            }
            if (endWithMarginAfter && !startWithMarginBefore && !elementLarger)
            {
                return elementEnd - (viewportEnd - viewportStart) - sizeDifference / 2;
            }
            if (startWithMarginBefore && endWithMarginAfter && !elementLarger && marginLarger)
            {
                // Both formulas reduce to elementStart + (element size - viewport size) / 2, so
                // either branch centres the element.
                if (viewportStart - startWithMargin < endWithMargin - viewportEnd)
                {
                    return elementStart + sizeDifference / 2;
                }
                else
                {
                    return elementEnd - (viewportEnd - viewportStart) - sizeDifference / 2;
                }
            }
            // An element larger than the viewport that sticks out gets its start aligned to the
            // viewport start, with no margin.
            if (startBefore || endAfter)
            {
                return elementStart;
            }
            //其他
            throw new NotSupportedException();
        }

        internal static void AlignScrollPresenter(object designItem, double margin)
        {
            // Without a FrameworkElement view or an enclosing ScrollContentPresenter there is
            // nothing to scroll, so the call does nothing.
            var view = ((DesignItem)designItem).View as FrameworkElement;
            if (view == null)
            {
                return;
            }
            var presenter = VisualTreeExtensions.GetVisualAncestor<ScrollContentPresenter>(view);
            if (presenter == null)
            {
                return;
            }
            // This is the view's own bounds in its own coordinates, starting at (0,0) with its
            // rendered size.
            AlignElement(presenter, view, new Rect(new Point(), view.RenderSize), margin);
        }

        /// <summary>
        /// Same as AlignScrollPresenter with a default margin of 10. The margin applies to both
        /// axes, not only the left.
        /// </summary>
        public static void AlignItem(object designItem, double marginLeft = 10)
        {
            AlignScrollPresenter(designItem, marginLeft);
        }

    }
}
