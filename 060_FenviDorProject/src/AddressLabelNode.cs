/*
 * Shows the address label library as a tree entry with a localized name and a 16×16 icon;
 * double-clicking it first runs the base tree-node behaviour and then invokes the
 * "OpenAddressLabelManager" command to open the manager.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    /// <summary>
    /// 地址标签节点
    /// </summary>
    public class AddressLabelNode : TreeNode
    {
        public AddressLabelNode()
        {
            Name = string.Format("{0}", StringParser.Parse("${res:FenviDor.Project.AddressLabelName}"));
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.AddressTagLib";
        }

        /// <summary>
        /// 触发双击动作
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("OpenAddressLabelManager");

        }
    }
}
