using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    /// <summary>
    /// A list row bound to a TreeListNode. It turns the arrow keys and the numpad plus and minus
    /// keys into expand, collapse and focus moves within the owning tree.
    /// </summary>
    public class TreeListItem : ListViewItem, INotifyPropertyChanged
    {
        #region ListNode einrichten
        private TreeListNode _listNode;
        public TreeListNode ListNode
        {
            get { return _listNode; }
            internal set
            {
                _listNode = value;
                OnPropertyChanged("ListNode");
            }
        }
        #endregion

        public TreeListItem()
        {
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.KeyDown"/> routed event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A row without a node falls through to the default ListViewItem key handling.
            if (ListNode != null)
            {
                switch (e.Key)
                {
                    // Pressing Right once expands the node and keeps focus on this row. Pressing
                    // it again moves focus to the first child, if there is one.
                    case Key.Right:
                        {
                            // Right is marked handled even when there is no child to move to, so
                            // the base class never sees it.
                            e.Handled = true;
                            //Wenn der Knoten noch nicht ausgeklappt ist, dann soll er als erstes ausgeklappt werden.
                            if (!ListNode.IsExpanded)
                            {
                                ListNode.IsExpanded = true;
                                ChangeFocus(ListNode);
                            }
                            //Wenn der Knoten bereits ausgeklappt ist, dann soll in den ersten Knoten der Auflistung gewechselt werden, falls dieser nicht leer ist.
                            else if (ListNode.Children.Count > 0)
                            {
                                ChangeFocus(ListNode.Children[0]);
                            }
                            break;
                        }
                    // Left collapses a node that is both expanded and expandable. Otherwise it
                    // moves focus to the parent.
                    case Key.Left:
                        {
                            e.Handled = true;
                            //Wenn der Knoten bereits ausgeklappt ist, dann soll er als erstes eingeklappt werden.
                            if (ListNode.IsExpanded && ListNode.IsExpandable)
                            {
                                ListNode.IsExpanded = false;
                                ChangeFocus(ListNode);
                            }
                            else
                            {
                                ChangeFocus(ListNode.Parent);
                            }
                            break;
                        }
                    // Numpad minus and plus set the state unconditionally and keep focus on this
                    // row.
                    case Key.Subtract:
                        {
                            e.Handled = true;
                            ListNode.IsExpanded = false;
                            ChangeFocus(ListNode);
                            break;
                        }
                    case Key.Add:
                        {
                            e.Handled = true;
                            ListNode.IsExpanded = true;
                            ChangeFocus(ListNode);
                            break;
                        }
                }
            }
            // Keys go on to ListViewItem only when none of the cases above claimed them.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Nothing happens when the node is not attached to a tree.
        /// </summary>
        private void ChangeFocus(TreeListNode listNode)
        {
            var tree = listNode.Tree;
            if (tree != null)
            {
                //Wenn der Listenknoten vorhanden ist, so soll der Fokus an die Liste weitergegeben werden.
                var treeListItem = tree.ItemContainerGenerator.ContainerFromItem(listNode) as TreeListItem;
                if (treeListItem != null)
                {
                    treeListItem.Focus();
                }
                    //Wenn der Listenknoten im Augenblick leider noch nicht vorhanden ist, so soll der Listenknoten im Pending-Fokus gelistet werden, damit er als nächstes in den Fokus gelangt.
                    //Dies kann passieren, wenn z.B. ein Knoten ausgeklappt ist und auf den ersten Unterknoten gewechselt werden will.
                else
                {
                    tree.PendingFocusListNode = listNode;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
