/*
 * Extends the core TreeNode with a branch-or-leaf kind, a description and a SystemRegisterInfo, so
 * that register entries can sit in a tree.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using Torvoto.Core;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Separates container nodes from end entries in the register tree.
    /// </summary>
    public enum SystemRegisterTreeNodeType
    {
        /// <summary>
        /// 目录
        /// </summary>
        Branch,
        /// <summary>
        /// 文件
        /// </summary>
        Leaf
    }

    public class SystemRegisterTreeNode:TreeNode
    {
        public SystemRegisterTreeNodeType NodeType { get; set; }

        public string Description { get; set; }

        public SystemRegisterInfo RegInfo { get; set; }
    }
}
