using System.ComponentModel;

namespace Torvoto.Core
{
    public class TreeNodeExpandingEventArgs : CancelEventArgs
    {
        public TreeNode Node { get; private set; }

        /// <summary>
        /// Node is the node about to expand; setting Cancel keeps it closed.
        /// </summary>
        public TreeNodeExpandingEventArgs(TreeNode treeNode)
        {
            Node = treeNode;
        }
    }
}
