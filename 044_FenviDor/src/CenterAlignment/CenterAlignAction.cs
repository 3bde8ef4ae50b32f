using System.Collections.Generic;
using System.Windows;
using Alignment.Placement;
using App.Placement;
using ICSharpCode.WpfDesign;

namespace CenterAlignment
{
    internal class CenterAlignAction : PrimaryItemAlignmentBase
    {
        public static void Run()
        {
            // The primary selected item is the reference and stays put; every other selected item
            // is moved onto it.
            var action = new CenterAlignAction(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary());
            action.Execute4();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CenterAlignAction"/> class.
        /// </summary>
        /// <param name="leading">
        /// The leading.
        /// </param>
        /// <param name="items">
        /// The items.
        /// </param>
        public CenterAlignAction(DesignItem leading, ICollection<DesignItem> items)
            : base(leading, items)
        {
        }

        /// <summary>
        /// 获取对齐是的偏移量
        /// </summary>
        /// <param name="leadingBounds">参考矩形</param>
        /// <param name="alignedBounds">移动的矩形</param>
        /// <returns>返回偏移量</returns>
        protected override Vector ComputeOffset(Rect leadingBounds, Rect alignedBounds)
        {
            // Moves the aligned rectangle so both centres coincide: a leading box at X=0, width
            // 100 (centre 50) and an aligned box at X=80, width 20 (centre 90) give deltaX = -40.
            double deltaX = leadingBounds.X + leadingBounds.Width/2 - alignedBounds.X - alignedBounds.Width/2;
            double deltaY = leadingBounds.Y + leadingBounds.Height/2 - alignedBounds.Y - alignedBounds.Height/2;

            return new Vector(deltaX, deltaY);
        }

        protected override string GetTitleKey()
        {
            return "${res:中心对齐}";
        }
    }
}
