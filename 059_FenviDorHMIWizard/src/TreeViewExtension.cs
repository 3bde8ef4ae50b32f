/*
 * Adds an ExpandAll extension to TreeView. It walks the tree depth-first, sets IsExpanded on every
 * generated item that has children, and then visits that item's own children.
 */
using System.Windows.Controls;

namespace FenviDor.HMIWizard
{
    public static class TreeViewExtension
    {
        public static void ExpandAll(this TreeView treeView)
        {
            ExpandAllItems(treeView);
        }

        private static void ExpandAllItems(ItemsControl control)
        {
            if (control == null)
            {
                return;
            }

            foreach (var item in control.Items)
            {
                // ContainerFromItem returns null for items that have no generated container, so
                // those items are skipped together with their subtrees.
                var containerToItem = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (containerToItem != null && containerToItem.HasItems)
                {
                    containerToItem.IsExpanded = true;
                    ExpandAllItems(containerToItem);
                }
            }
        }
    }
}
