/*
 * Hosts an OPC UA node tree and passes its user events to callbacks supplied by the owner. The
 * three-argument constructor stores a server-change function, a node-selection action and an edit
 * action, and the event handlers invoke them, so these handlers need that constructor rather than
 * the parameterless one alone. ReloadList replaces the tree's model, and each mouse press clears
 * the selection before the tree handles the click.
 */
using Torvoto.Controls.TreeList;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using System;
using FenviDor.Models.HMI;
using FenviDor.DAL;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// OPCUANodeTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class OPCUANodeTreeView : UserControl
    {
        Action<OPCUANodeTreeItem> SelectNode;

        Action EditNodeAction;

        Func<OPCUANodeEntityInfo> Function;

        public OPCUANodeTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// function runs when the server changes, action receives the selected node, and editNode
        /// runs on a double click.
        /// </summary>
        public OPCUANodeTreeView(Func<OPCUANodeEntityInfo> function, Action<OPCUANodeTreeItem> action,Action editNode) : this()
        {
            Function = function;
            EditNodeAction = editNode;
            SelectNode = action;
        }

        public void ReloadList(OPCUANodeEntityInfo info)
        {
            _tree.Model = info;
        }

        public void TreeList_MouseDoubleClick(object sender, SelectionChangedEventArgs e)
        {
            EditNodeAction.Invoke();
        }

        /// <summary>
        /// Runs Function only when the sender is a ComboBox with a selected item, and its returned
        /// OPCUANodeEntityInfo is discarded here.
        /// </summary>
        public void Server_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combobox = sender as ComboBox;
            if (combobox != null)
            {
                if (combobox.SelectedItem != null)
                {
                    Function.Invoke();
                }
            }
        }

        /// <summary>
        /// A selected node whose Tag is not an OPCUANodeTreeItem raises no callback, while an empty
        /// selection sends null to SelectNode.
        /// </summary>
        public void TreeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var treelist = sender as TreeList;
            if(treelist != null && treelist.SelectedItem != null)
            {
                var temp = treelist.SelectedItem as TreeNode;
                OPCUANodeTreeItem item = null;
                if (temp.Tag is OPCUANodeTreeItem)
                {
                    item = temp.Tag as OPCUANodeTreeItem;                      
                }
                if (item != null)
                {
                    SelectNode.Invoke(item);
                }
            }
            else
            {
                SelectNode.Invoke(default(OPCUANodeTreeItem));
            }
        }

        private void _tree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting -1 clears the selection, which can raise TreeList_SelectionChanged with no
            // item and so send null to SelectNode before the click selects a node.
            this._tree.SelectedIndex = -1;
        }
    }
}
