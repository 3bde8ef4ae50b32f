/*
 * Left alignment shifts each non-primary selected item horizontally only, so that its left edge
 * matches the primary selected item's left edge.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using Alignment.Placement;
using App.Placement;

namespace Alignment.Left
{
	/// <summary>
	/// 左对齐.
	/// </summary>
	internal class LeftAlignBehavior : PrimaryItemAlignmentBase
	{
        public static void RunLeftAlignment()
        {
            // The selected item becomes the fixed reference, and only the remaining items are
            // moved.
            var op = new LeftAlignBehavior(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary());
            op.Execute4();
        }
        
		#region Construct

		/// <summary>
		/// Creates a new LeftAlignBehavior instance.
		/// </summary>
		public LeftAlignBehavior(DesignItem primaryItem, ICollection<DesignItem> changedItems)
            : base(primaryItem, changedItems)
		{
		}

		#endregion

		#region Overrides & event handlers

		protected override Vector ComputeOffset(Rect newRect, Rect rectToAlign)
		{
			// Example: a primary X of 10 and an item X of 40 give (-30, 0), which moves the item
			// 30 units left; Y is never changed.
			return new Vector(newRect.X - rectToAlign.X, 0);
		}

		/// <summary>
		/// Gets the description of the command.
		/// </summary>
		protected override string GetTitleKey()
		{
			return "${res:左对齐}";
		}

		#endregion
	}
}
