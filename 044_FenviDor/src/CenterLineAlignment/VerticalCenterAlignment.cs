/*
 * Aligns the selected shapes so that their horizontal midpoints match the midpoint of the primary
 * shape. The static entry point builds the command from OperationHost's primary item and selection
 * and calls Begin on it. The base AlignmentCommand applies the offsets from GetMovementVector, and
 * those offsets change only X.
 */
using System.Collections.Generic;
using System.Windows;

using Commands;
using Host;

using ICSharpCode.WpfDesign;

namespace CenterLineAlignment
{
    /// <summary>
    /// 图形垂直中线对齐工具类
    /// </summary>
    internal class VerticalCenterAlignment
        : AlignmentCommand
    {
        #region StaticMethod

        /// <summary>
        /// 对当前选中的图形执行垂直中线对齐
        /// </summary>
        public static void ExecuteVerticalCenterAlign()
        {
            VerticalCenterAlignment designerAction =
                new VerticalCenterAlignment((DesignItem)OperationHost.GetPrimaryItem(),
                OperationHost.GetSelectedItems());
            designerAction.Begin();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 图形垂直中线对齐工具类
        /// </summary>
        /// <param name="primaryGraphics">源图形</param>
        /// <param name="graphicsList">图形列表</param>
        public VerticalCenterAlignment(
            DesignItem primaryGraphics,
            ICollection<DesignItem> graphicsList)
            : base(primaryGraphics, graphicsList)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The offset is the primary's X + Width/2 minus the shape's X + Width/2. For example, a
        /// primary at X=0 with Width=100 has its center at 50. A shape at X=70 with Width=40 has
        /// its center at 90, so the result is (-40, 0).
        /// </summary>
        protected override Vector GetMovementVector(Rect primaryRect, Rect rect)
        {
            return new Vector(
                primaryRect.X + (primaryRect.Width / 2) -
                rect.X - (rect.Width / 2),
                0.0);
        }

        #endregion

        #region Properties

        protected override string AlignTypeString
        {
            get
            {
                // This is a resource placeholder like the one in the horizontal command, not
                // literal text.
                return "${res:垂直中线对齐}";
            }
        }

        #endregion
    }
}
