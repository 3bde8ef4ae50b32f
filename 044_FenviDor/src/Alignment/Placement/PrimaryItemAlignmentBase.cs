/*
 * Base for alignments measured against one primary item. The sealed override receives placement
 * information, takes the bounds of its Item and of the primary item, and passes both to the
 * subclass's two-rectangle ComputeOffset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using OffsetPlacement;
using DesignLayout;

namespace Alignment.Placement
{
	/// <summary>
	/// Changes the position of elements.
	/// </summary>
	internal abstract class PrimaryItemAlignmentBase : OffsetPlacementBase
	{
		#region Fields

		private readonly DesignItem primaryItem;

		#region Properties
        /// <summary>
        /// The design context is taken from the primary item, not from the items being moved.
        /// </summary>
        protected override DesignContext Context()
        {
            return primaryItem.Context;
        }
		#endregion
		#endregion

		#region Overrides & event handlers
		protected abstract Vector ComputeOffset(Rect newRect, Rect rectToAlign);

		protected sealed override Vector ComputeOffset(PlacementInformation informationToAlign)
		{
			return ComputeOffset(LayoutExtensions.GetBounds(primaryItem), LayoutExtensions.GetBounds(informationToAlign.Item));
		}

		#endregion

		#region Construct

        protected PrimaryItemAlignmentBase(DesignItem primaryItem, ICollection<DesignItem> changedItems)
            : base(changedItems)
		{
			// A null primary item is rejected at construction, because both the offsets and the
			// context depend on it.
			if (primaryItem == null) {
				throw new ArgumentNullException("primaryItem");
			}
			this.primaryItem = primaryItem;
		}
		#endregion
	}
}
