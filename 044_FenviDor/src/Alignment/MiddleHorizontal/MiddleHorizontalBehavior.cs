/*
 * Moves each non-primary selected item vertically so that its vertical center lines up with the
 * primary selected item's vertical center. Horizontal positions stay as they are.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using Alignment.Placement;
using App.Placement;

namespace Alignment.MiddleHorizontal
{
    /// <summary>
    /// 水平中线对齐.
    /// </summary>
    internal class MiddleHorizontalBehavior : PrimaryItemAlignmentBase
    {
        public static void RunMiddleHorizontal()
        {
            var op = new MiddleHorizontalBehavior(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary());
            op.Execute4();
        }
        
        #region Construct

        /// <summary>
        /// Creates a new MiddleHorizontalBehavior instance.
        /// </summary>
        public MiddleHorizontalBehavior(DesignItem primaryItem, ICollection<DesignItem> changedItems)
            : base(primaryItem, changedItems)
        {
        }

        #endregion

        #region Overrides & event handlers

        protected override Vector ComputeOffset(Rect newRect, Rect rectToAlign)
        {
            // The offset is the primary's center Y minus the item's center Y. Example: primary Y
            // 100 with height 40 (center 120) and item Y 0 with height 20 (center 10) give (0,
            // 110).
            return new Vector(0, newRect.Y + newRect.Height / 2 - rectToAlign.Y - rectToAlign.Height / 2);
        }

        /// <summary>
        /// Gets the description of the command.
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:水平中线对齐}";
        }

        #endregion
    }
}
