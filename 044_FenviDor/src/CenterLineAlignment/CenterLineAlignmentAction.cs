/*
 * Horizontally aligns the items other than the selected primary one so that their vertical center
 * lines match. PrimaryItemAlignmentBase runs it through Execute4 with an X-only offset and a title
 * key.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Alignment.Placement;
using App.Placement;

namespace CenterLineAlignment
{
    /// <summary>
    /// 垂直中线对齐
    /// </summary>
    internal class CenterLineAlignmentAction : PrimaryItemAlignmentBase
    {
        public static void ApplyCenterLineAlignment()
        {
            new CenterLineAlignmentAction(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        public CenterLineAlignmentAction(DesignItem primaryItem, ICollection<DesignItem> designItems)
            : base(primaryItem, designItems)
        {
        }

        #region implemented members

        protected override Vector ComputeOffset(Rect source, Rect target)
        {
            // The offset is the source center minus the target center, with Y left at 0. For
            // example, source X=10, W=100 (center 60) and target X=0, W=20 (center 10) give
            // (50,0).
            return new Vector(source.X + source.Width / 2 - target.X - target.Width / 2, 0);
        }

        protected override string GetTitleKey()
        {
            return "${res:垂直中线对齐}";
        }

        #endregion
    }
}
