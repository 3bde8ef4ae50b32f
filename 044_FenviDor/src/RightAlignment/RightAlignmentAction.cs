/*
 * Right-aligns the items other than the selected primary one. It gives PrimaryItemAlignmentBase an
 * X-only offset that brings each target's right edge onto the source's right edge.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Alignment.Placement;
using App.Placement;

namespace RightAlignment
{
    /// <summary>
    /// 右对齐
    /// </summary>
    internal class RightAlignmentAction : PrimaryItemAlignmentBase
    {
        public static void ApplyRightAlignment()
        {
            new RightAlignmentAction(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        public RightAlignmentAction(DesignItem primaryItem, ICollection<DesignItem> designItems)
            : base(primaryItem, designItems)
        {
        }

        #region implemented members

        protected override Vector ComputeOffset(Rect source, Rect target)
        {
            // Only the right edges count, so widths need not match. For example, source Right=200
            // and target Right=150 give (50,0), and a negative result moves the target left.
            return new Vector(source.Right - target.Right, 0);
        }

        protected override string GetTitleKey()
        {
            return "${res:右对齐}";
        }

        #endregion
    }
}
