/*
 * Makes the other selected items the same height as the primary selection, building on
 * PrimaryItemPlacementBase. Execute3 gets the primary item and the remaining items from
 * NudgeOperation and runs Execute4. The base class takes a per-item offset from ComputeOffset and
 * a title key from GetTitleKey.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Reversible;
using FenviDor.GraphicsDesigner;
using App.Placement;
using PrimaryItemPlacement;


namespace SameHeightOperations
{
    /// <summary>
    /// 等高。
    /// </summary>
    class SetSameHeightOperation : PrimaryItemPlacementBase
    {
        /// <summary>
        /// 实体化。
        /// </summary>
        public static void Execute3()
        {
            new SetSameHeightOperation(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        /// <summary>
        /// <see cref="SetSameHeightOperation"/>
        /// </summary>
        /// <param name="primarySelection">主要的选择。</param>
        /// <param name="designItems">设计师项目。</param>
        public SetSameHeightOperation(DesignItem primarySelection, ICollection<DesignItem> designItems)
            : base(primarySelection, designItems)
        {
        }

        /// <summary>
        /// 显示文本内容。
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:设置相同高度}";
        }

        /// <summary>
        /// 取得向量。
        /// </summary>
        /// <param name="placementInformation">定位信息。</param>
        /// <returns>矢量。</returns>
        protected override Vector ComputeOffset(PlacementInformation placementInformation)
        {
            // X is always 0 and Y is the primary's effective height minus this item's bounds
            // height. A primary of 120 and an item of 80 give (0, 40); a taller item gives a
            // negative Y.
            return new Vector(0, this.PrimaryItem.GetEffectiveHeight() - placementInformation.Bounds.Height);
        }
    }
}
