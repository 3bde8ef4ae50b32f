/*
 * A project-tree entry whose label comes from a localized resource and whose double-click starts
 * creating a graph by invoking the "HMI.CreateGraph" application command.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    /// <summary>
    /// 新建图元节点
    /// </summary>
    public class AddGraphNode : TreeNode
    {
        public AddGraphNode()
        {
            Name = string.Format("{0}", StringParser.Parse("${res:XML.MainMenu.StudioLibrary.AddGraph}"));
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.AddGraph";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            AppService.Invoke("HMI.CreateGraph");
        }
    }
}
