using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;

/// <summary>
/// Removes the items that belong to a group from a collection.
/// </summary>
internal class ItemRemover : ItemCollections.IItemCollectionHandler
{
    /// <summary>
    /// Removes the grouped items.
    /// </summary>
    /// <param name="items">The items.</param>
    public void ApplyToItems(ICollection<DesignItem> items)
    {
        // Matches are copied to a list first because removing from the collection while
        // enumerating its live query would invalidate the enumerator.
        foreach (DesignItem item in items.Where(x => GroupGraphicsCommands.GroupElementsCommand.IsInGroup(x)).ToList())
        {
            items.Remove(item);
        }
    }
}
