/*
 * Aligns the selected shapes so that their vertical midpoints match the midpoint of the primary
 * shape. The static entry point reads the primary item and the selection from OperationHost,
 * builds the command and calls Begin on it. The base AlignmentCommand then asks GetMovementVector
 * for an offset for each shape, and that offset changes only Y.
 */
using System.Collections.Generic;
using System.Windows;

using Commands;
using Host;

using ICSharpCode.WpfDesign;

namespace Alignment.MiddleHorizontal
{
    /// <summary>
    /// 图形水平中线对齐工具类
    /// </summary>
    internal class HorizontalCenterAlignment
        : AlignmentCommand
    {
        #region StaticMethod

        /// <summary>
        /// 对当前选中的图形执行水平中线对齐
        /// </summary>
        public static void ExecuteHorizontalCenterAlign()
        {
            HorizontalCenterAlignment designerAction =
                new HorizontalCenterAlignment((DesignItem)OperationHost.GetPrimaryItem(),
                OperationHost.GetSelectedItems());
            designerAction.Begin();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 图形水平中线对齐工具类
        /// </summary>
        /// <param name="primaryGraphics">图形</param>
        /// <param name="graphicsList">图形列表</param>
        public HorizontalCenterAlignment(
            DesignItem primaryGraphics,
            ICollection<DesignItem> graphicsList)
            : base(primaryGraphics, graphicsList)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// The primary center is Y + Height/2, and the shape's center is subtracted from it. For
        /// example, a primary at Y=10 with Height=40 has its center at 30. A shape at Y=50 with
        /// Height=20 has its center at 60, so the result is (0, -30).
        /// </summary>
        protected override Vector GetMovementVector(Rect primaryRect, Rect rect)
        {
            return new Vector(
                0.0,
                primaryRect.Y + (primaryRect.Height / 2) -
                rect.Y - (rect.Height / 2));
        }

        #endregion

        #region Properties

        protected override string AlignTypeString
        {
            get
            {
                // This is a resource placeholder of the form ${res:...}, not literal display text.
                return "${res:水平中线对齐}";
            }
        }

        #endregion
    }
}
