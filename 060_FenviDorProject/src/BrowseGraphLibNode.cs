/*
 * Tree entry that opens the HMI graph library view. The constructor sets a localized name and a
 * 16-pixel icon, and a double-click invokes "HMI.OpenHMIGraphLibView".
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class BrowseGraphLibNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BrowseGraphLibNode()
        {
            Name = string.Format("{0}", StringParser.Parse("${res:XML.MainMenu.StudioLibrary.BrowseGraphLib}"));
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.GraphLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            AppService.Invoke("HMI.OpenHMIGraphLibView");
        }
    }
}
