/*
 * Sealed project-tree node for the watch address table with a localized caption; a double-click
 * opens the watch table manager of the loaded HMI project.
 */
using Torvoto.Core;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public sealed class WatchAddressTableNode : TreeNode
    {
        public WatchAddressTableNode()
        {
            Name = StringParser.Parse("${res:Global_Lib_WatchAddressTable}");
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.WatchAddressLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            // Without a loaded HMI project, the double-click does nothing beyond the base
            // handling.
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.OpenWatchTableManager();
            }
        }
    }
}
