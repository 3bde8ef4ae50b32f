using Torvoto.Core;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Kind of a register tree node. A leaf may turn into a branch, or back into a leaf, when it is
    /// expanded and its children are fetched.
    /// </summary>
    public enum SystemRegisterTreeNodeType
    {
        /// <summary>
        /// Branch node.
        /// </summary>
        Branch,

        /// <summary>
        /// Leaf node. When expanding a leaf node, the child nodes will be fetched
        /// and if more than one is returned, the leaf node will be converted to a 
        /// branch node. Otherwise it is converted back to a leaf node.
        /// </summary>
        Leaf
    }

    /// <summary>
    /// Tree node.
    /// </summary>
    public class SystemRegisterTreeNode : TreeNode
    {
        /// <summary>
        /// Get or set the node type.
        /// </summary>
        public SystemRegisterTreeNodeType NodeType { get; set; }
        /// <summary>
        /// 获取或设置描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 获取或设置控件变量信息
        /// </summary>
        public SystemRegisterInfo RegInfo { get; set; }
    }
}
