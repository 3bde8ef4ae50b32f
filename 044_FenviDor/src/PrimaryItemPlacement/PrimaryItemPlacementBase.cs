/*
 * Adds a required primary item to the group placement and takes the design context from that item.
 */
namespace PrimaryItemPlacement
{
    using ICSharpCode.WpfDesign;
    using System.Collections.Generic;

    internal abstract class PrimaryItemPlacementBase : GroupPlacement.GroupPlacementBase
    {
        /// <summary>
        /// Stored as object and cast back in Context; the constructor ensures it is a non-null
        /// DesignItem.
        /// </summary>
        protected readonly object PrimaryItem;
        protected override DesignContext Context()
        {
            return ((DesignItem)PrimaryItem).Context;
        }

        protected PrimaryItemPlacementBase(DesignItem primaryItem, ICollection<DesignItem> itemsToMove) : base(itemsToMove)
        {
            if (primaryItem == null)
            {
                throw new System.ArgumentNullException("primaryItem");
            }
            PrimaryItem = primaryItem;
        }
    }
}
