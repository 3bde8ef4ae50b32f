/*
 * Carries the node that has just expanded to Expanded event handlers.
 */
using System;

namespace Torvoto.Core
{
    public class TreeNodeExpandedEventArgs : EventArgs
    {
        public TreeNode Node { get; private set; }

        public TreeNodeExpandedEventArgs(TreeNode treeNode)
        {
            Node = treeNode;
        }
    }
}
