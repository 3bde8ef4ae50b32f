/*
 * Tree entry that starts batch creation of graphs in the currently open project through that
 * project's graph library service.
 */
using Torvoto.Core;
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    /// <summary>
    /// 批量新建图元节点
    /// </summary>
    public class BatchAddGraphNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchAddGraphNode()
        {
            Name = string.Format("{0}", StringParser.Parse("${res:XML.MainMenu.StudioLibrary.BatchAddGraph}"));
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.AddGraph";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            // With no project open there is no service to call, so the double-click does nothing
            // beyond the base handling.
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                var svc = HmiServices.ProjectService.CurrentProject.Services.ProjectGraphLibraryService;
                svc.BatchAddGraphs();
            }
        }
    }
}
