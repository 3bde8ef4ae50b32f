/*
 * Tree entry that opens the variable tag library manager of the current project when
 * double-clicked, and skips the call when no project is open.
 */
using System.Diagnostics;
using Torvoto.FsDataException;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using Torvoto.Core;

namespace FenviDor.Project
{
    using StringParser = ICSharpCode.Core.StringParser;

    /// <summary>
    /// 变量标签库结点
    /// </summary>
    public sealed class VariableTagLibraryNode : TreeNode
    {
        public VariableTagLibraryNode()
        {
            Name = "${res:FenviDor.HMI.DeviceTag.VariableLibrary}".Parse();
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.VariableTagLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            // A FsDuplicateDriverException raised while opening the manager is reported with the
            // original and duplicate driver names in a localized message. The current process is
            // then killed, which ends the application.
            try
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.OpenVariableTagLibManager();
                }
            }
            catch(FsDuplicateDriverException exception)
            {
                MessageService.ShowMessage("${res:SoftwareLoading_DuplicateDriver}".Parse().FormatWith(exception.OriginalDriver, exception.DuplicateDriver));
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
