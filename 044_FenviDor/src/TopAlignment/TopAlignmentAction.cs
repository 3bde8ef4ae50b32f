/*
 * Top-aligns the items other than the selected primary one. It gives PrimaryItemAlignmentBase a
 * Y-only offset built from top edges, plus a title key.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Alignment.Placement;
using App.Placement;

namespace TopAlignment
{
    /// <summary>
    /// 上对齐
    /// </summary>
    internal class TopAlignmentAction : PrimaryItemAlignmentBase
    {
        public static void ApplyTopAlignment()
        {
            new TopAlignmentAction(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        public TopAlignmentAction(DesignItem primaryItem, ICollection<DesignItem> designItems)
            : base(primaryItem, designItems)
        {
        }

        #region implemented members

        protected override Vector ComputeOffset(Rect source, Rect target)
        {
            // Height is ignored because only the top edges are compared. For example, source Y=30
            // and target Y=80 give (0,-50), which moves the target up.
            return new Vector(0, source.Y - target.Y);
        }

        protected override string GetTitleKey()
        {
            return "${res:上对齐}";
        }

        #endregion
    }
}
