/*
 * Supports exporting alarm-and-event items. ValidExport first runs Vaild over the items and then
 * asks the user for a target file through a save dialog. Vaild rejects the whole export when any
 * item reports IsValid false. It also strips from the caller's list every item with an address on
 * a recipe device and counts those items in ignoreCount. The file extension follows FileType: xls
 * for Excel and cfg for anything else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Services;
using FenviDor.HMI.ImportExport;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.Hmi.ImportExport;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMI.Controls;
using Microsoft.Win32;
using Torvoto;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.View;
using NPOI.XSSF.UserModel;
using Caliburn.Micro;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.ImportExportNew
{
    public class AlarmAndEventExportHelper
    {
        public AlarmAndEventExportHelper(FileType fileType)
        {
            FileType = fileType;
        }


        /// <summary>
        /// A new array is built on each read, so a caller can change its copy without affecting
        /// others.
        /// </summary>
        public string[] DataTypeArray => new[]
        {
            "16-bit Unsigned", "16-bit Signed", "32-bit Unsigned", "32-bit Signed", "16-bit BCD", "32-bit BCD",
            "Single precison floating point number","Double precison floating point number"
        };


        //导出报警与事件的方式
        public FileType FileType { get; set; }

        /// <summary>
        /// Returns true only when validation passes and the user picks a file, including agreeing
        /// to overwrite an existing one; fileName then holds the chosen path. Because Vaild removes
        /// items, the list passed in may be shorter afterwards.
        /// </summary>
        public bool ValidExport(IList<AlertAndEventItem> items, out string fileName, out int ignoreCount)
        {
            fileName = string.Empty;
            ignoreCount = 0;
            if (!Vaild(items, out ignoreCount))
                return false;
            var fileType = FileType == FileType.Excel ? "xls" : "cfg";
            fileName = FilePathHelper.GetDefaultExportPath("_" + "AlarmAndEventLib" + "_", "." + fileType);

            var saveDialog = FileDialogHelper.SaveFileDialog(fileName, "*." + fileType, fileType + " files|*." + fileType, false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            if (saveDialog.ShowDialog() == true && !string.IsNullOrEmpty(saveDialog.FileName))
            {
                var fileNames = new FileInfo(saveDialog.FileName).Directory
                    ?.GetFiles("*." + fileType, SearchOption.TopDirectoryOnly);
                // The existing-file check compares full paths case-insensitively against the files
                // in the chosen directory; declining the overwrite question cancels the export.
                if (fileNames != null && fileNames.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                    if (!MessageService.AskQuestion("${res:FileFolder_FileExsit}".Parse(),
                        "${res:FenviDor.HMI.AudioConfigView_Tip}".Parse()))
                        return false;
                fileName = saveDialog.FileName;
                return true;
            }

            return false;
        }

        private bool Vaild([NotNull] IList<AlertAndEventItem> items,out int ignoreCount)
        {
            var deviceCoreInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos()
                .ToList();
            ignoreCount = 0;
            var inValidRowIndex = new List<int>();
            var index = -1;
            for (var i = 0; i < items.Count; i++)
            {
                index++;
                if (items[i].IsValid == false)
                {
                    inValidRowIndex.Add(index);
                    continue;
                }


                // An item is dropped as soon as any one of its addresses belongs to a recipe
                // device; i is stepped back so that the element moved into slot i is examined
                // next.
                foreach (var address in AddressValidHepler.GetItemAddress(items[i]))
                {
                    if (deviceCoreInfos.Any(p =>
                        p.Id == address.DeviceId && p.DeviceType == DeviceType.Recipe))
                    {
                        items.RemoveAt(i);
                        ignoreCount++;
                        i--;
                        break;
                    }
                    
                        
                }
                
            }

            // Invalid items only have their positions collected; the message lists them
            // comma-separated and the export stops.
            if (inValidRowIndex.Count > 0)
            {
                ShowErrorMessage(string.Format("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportFailed}".Parse(),
                    string.Join(",", inValidRowIndex)));
                return false;
            }

            return true;
        }


        public bool IsTagDevice(int deviceId)
        {
            // Comparing to true turns a missing current project into false instead of a null
            // result.
            return HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService.IsTagDevice(deviceId) ==
                   true;
        }


        /// <summary>
        /// Also used for success messages, since it simply shows the given text in a modal dialog.
        /// </summary>
        public void ShowErrorMessage(string msg)
        {
            var winmodel = IoC.Get<IWindowManager>();
            var model = new ImportExportMessageBoxViewModel(new List<string>() {msg});
            winmodel.ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
