/*
 * Vertically centers all items as one block within the root item's effective height. It derives a
 * single Y offset from the union of their bounds, so the items' positions relative to each other
 * are not considered.
 */
using System.Windows;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using Alignment.Core;
using App.Placement;
using DesignLayout;

namespace VerticalCentering
{
    /// <summary>
    /// 垂直居中
    /// </summary>
    internal class VerticalCenteringAction : AlignmentBehaviorBase
    {
        public static void ApplyVerticalCentering()
        {
            // Any exception from gathering or executing is swallowed, so a failure leaves the
            // command doing nothing.
            try
            {
                // If any item has no parent, the method returns before any alignment runs.
                foreach (DesignItem designItem in NudgeOperation.GetAllItems())
                    if (designItem.Parent == null)
                        return;
                new VerticalCenteringAction(NudgeOperation.GetAllItems()).Execute4();
            }
            catch
            {
            }
        }

        public VerticalCenteringAction(ICollection<DesignItem> designItems)
            : base(designItems)
        {
        }

        public VerticalCenteringAction(DesignItem designItem)
            : base(designItem)
        {
        }

        #region implemented members

        protected override Vector ComputeOffset()
        {
            Rect designBounds = LayoutExtensions.GetUnionBounds(AffectedElements2());
            double panelHeight = FenviDor.GraphicsDesigner.DesignItemExtension.GetEffectiveHeight(Context().RootItem);
            // Top margin minus the current top: a panel height of 400 with union Y=50 and height
            // 100 gives (400-100)/2-50 = 100, so the block's top lands at 150.
            return new Vector(0, (panelHeight - designBounds.Height) / 2 - designBounds.Y);
        }

        protected override string GetTitleKey()
        {
            return "${res:垂直居中}";
        }

        #endregion
    }
}
