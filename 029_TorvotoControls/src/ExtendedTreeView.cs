/*
 * Tree view that scrolls each newly selected item into view: the constructor handles the bubbling
 * TreeViewItem.SelectedEvent and calls BringIntoView on the item that originally raised it.
 */
using System.Windows;
using System.Windows.Controls;
namespace Torvoto.Controls
{
    public class ExtendedTreeView : TreeView
    {
        public ExtendedTreeView()
        {
            this.DefaultStyleKey = typeof(ExtendedTreeView);

            this.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(this.OnTreeViewItemSelected));
        }

        private void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.BringIntoView();
            }
        }
    }
}
