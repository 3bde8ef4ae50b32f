/*
 * Root of the components tree. StartupNode returns its first child of that type, which
 * ComponentsBrowserModel adds first.
 */
using Torvoto.Core;
using FenviDor.Components;

namespace FenviDor.Components
{
    /// <summary>
    /// 组件浏览器的根节点。
    /// </summary>
    public class ComponentsNode : TreeNode
    {
        /// <summary>
        /// 开机启动窗体节点。
        /// </summary>
        public StartupNode StartupNode
        {
            get { return this.FirstChild<StartupNode>(); }
        }
    }
}
