/*
 * Declares one action that is applied to a collection of design items.
 */
using System.Collections.Generic;
using ICSharpCode.WpfDesign;

namespace ItemCollections {
	internal interface IItemCollectionHandler
	{
		void ApplyToItems(ICollection<DesignItem> items);
	}
}
