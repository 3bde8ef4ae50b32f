/*
 * Bottom alignment uses the primary selected item's bounds as the target. Each other selected item
 * gets a vertical-only offset that puts its bottom edge level with the primary's. The bounds come
 * from the shared PrimaryItemAlignmentBase path.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using Alignment.Placement;
using App.Placement;

namespace Alignment.Bottom
{
	/// <summary>
	/// 下对齐.
	/// </summary>
	internal class BottomAlignBehavior : PrimaryItemAlignmentBase
	{
		public static void RunBottomAlignment()
		{
			var op = new BottomAlignBehavior(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary());
			op.Execute4();
		}
		
		#region Construct

		/// <summary>
		/// Creates a new BottomAlignBehavior instance.
		/// </summary>
		public BottomAlignBehavior(DesignItem primaryItem, ICollection<DesignItem> changedItems)
            : base(primaryItem, changedItems)
		{
		}

		#endregion

		#region Overrides & event handlers

		protected override Vector ComputeOffset(Rect newRect, Rect rectToAlign)
		{
			// Example: a primary bottom of 200 and an item bottom of 150 give (0, 50), which moves
			// the item down 50.
			return new Vector(0, newRect.Bottom - rectToAlign.Bottom);
		}

		/// <summary>
		/// Gets the description of the command.
		/// </summary>
		protected override string GetTitleKey()
		{
			return "${res:下对齐}";
		}

		#endregion
	}
}
