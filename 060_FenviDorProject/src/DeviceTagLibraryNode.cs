/*
 * Tree entry that opens the device tag library manager of the current project when double-clicked,
 * and does nothing when no project is open.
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
    /// 设备标签库结点
    /// </summary>
    public sealed class DeviceTagLibraryNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceTagLibraryNode()
        {
            Name = "${res:FenviDor.HMI.DeviceTag.DeviceLibrary}".Parse();
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.StructTagLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            // If opening the manager raises FsDuplicateDriverException, the user sees the original
            // and duplicate driver names in a localized message. The current process is then
            // terminated, so the application closes instead of continuing.
            try
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.OpenDeviceTagLibManager();
                }
            }
            catch (FsDuplicateDriverException exception)//重复的驱动文件
            {
                MessageService.ShowMessage("${res:SoftwareLoading_DuplicateDriver}".Parse().FormatWith(exception.OriginalDriver, exception.DuplicateDriver));
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
