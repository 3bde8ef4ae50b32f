/*
 * Exports address labels to a .cfg library file and imports such a file back into a label list,
 * showing wait dialogs for progress and message dialogs for results. Export drops labels on recipe
 * devices, then writes the labels together with the open project's device descriptions. Import
 * uses those descriptions to map each label's device onto a device of the open project. Import
 * runs in a fixed order: it asks about name clashes, sorts the file's labels into failed,
 * dismissed and accepted, merges the accepted ones into a copy of the caller's list, and then
 * reports. ImportNew only picks a path, which LoadFromData then loads, while Import does both in
 * one call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using Microsoft.Win32;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    // The report dialog's answer (017); 019's enum of the same name and members in FenviDor.HMI.Controls would hide it.
    using EnumAddressLableMsgBoxResult = FenviDor.Hmi.ImportExport.EnumAddressLableMsgBoxResult;

    /// <summary>
    /// Holds no state of its own. Each public call opens its own dialogs and reads the open project
    /// through HmiServices, so calls do not depend on one another.
    /// </summary>
    public class AddressLabelImportExportCfg : IAddressLibImportExport
    {
        /// <summary>
        /// Returns without writing if the dialog is cancelled, gives an empty name, or the user
        /// declines to overwrite. Otherwise it writes the file and reports the exported count
        /// first, then one line for each nonzero ignored or failed count.
        /// </summary>
        public void Export(IEnumerable<AddressLabelInfo> addressLabels)
        {
            var defaultFileName = FilePathHelper.GetDefaultExportPath("_TagLib_", ".cfg");
            var saveDialog = FileDialogHelper.SaveFileDialog(defaultFileName, "*.cfg", "cfg files|*.cfg", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            var value = saveDialog.ShowDialog();
            if (!(value.HasValue && value.Value) || string.IsNullOrEmpty(saveDialog.FileName))
                return;

            // Only the chosen folder's top level is listed, and a full-path match in any letter
            // case triggers the overwrite question.
            var cfgFinfos = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.cfg",
                System.IO.SearchOption.TopDirectoryOnly);

            if (cfgFinfos != null && cfgFinfos.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)) &&
                !MessageService.AskQuestion("${res:FileFolder_FileExsit}".Parse(),
                    "${res:FenviDor.HMI.AudioConfigView_Tip}".Parse()))
                return;

            // The three counts always add up to the number of labels given, because each label is
            // either added, skipped as a recipe label, or counted as failed.
            var info = CreateAddressLabelInfo(addressLabels, out var nExported, out var nReduitFailed, out var nIgnored);
            SaveToCfgFile(saveDialog, info);

            var reporMsgList = new List<string>
            {
                "${res:AddressLabelLib_ExportSuccessCount}".Parse().FormatWith(nExported)
            };

            if (nIgnored > 0)
            {
                reporMsgList.Add("${res:AddressLabelLib_ExportIgnoreCount}".Parse().FormatWith(nIgnored));
            }

            if (nReduitFailed > 0)
            {
                reporMsgList.Add("${res:AddressLabelLib_ExportIgnoreCount}".Parse().FormatWith(nReduitFailed));
            }

            var windowMgr = IoC.Get<IWindowManager>();
            // Unlike the import report, this report is given the path of the file just written.
            var showMessageViewModel = new ImportExportMessageBoxViewModel(reporMsgList, saveDialog.FileName, true);
            windowMgr.ShowDialog(showMessageViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Builds the library object in memory only. Nothing is written here.
        /// </summary>
        private AddressLabelLibraryInfo CreateAddressLabelInfo(IEnumerable<IAddressLabel> addressLabels, out int nSuccessed, out int nFailed, out int nIgnored)
        {
            nSuccessed = 0;
            nFailed = 0;
            nIgnored = 0;
            var info = new AddressLabelLibraryInfo();
            using (var mon = AsynchronousWaitDialog.ShowWaitDialog("${res:Exporting}".Parse(), false))
            using (var subProgressMonitor = mon.CreateSubTask(1))
            {
                // Materialises the sequence once, so the loop can index it and use its length for
                // the progress fraction without enumerating it again.
                var addressLabelItems = addressLabels as IAddressLabel[] ?? addressLabels.ToArray();
                for (var nexportedCount = 0; nexportedCount < addressLabelItems.Length; nexportedCount++)
                {
                    try
                    {
                        // With no open project, or no device with that Id, device is null and the
                        // label is exported rather than ignored.
                        var device = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.Devices.FirstOrDefault(t => t.Id == addressLabelItems[nexportedCount].Address.DeviceId);

                        //导出时忽略配方类型的
                        if (device?.DeviceType == DeviceType.Recipe)
                        {
                            ++nIgnored;
                            continue;
                        }

                        info.AddressLabels.Add(AddressLabelInfo.FetchAsChild(addressLabelItems[nexportedCount]));
                        ++nSuccessed;
                    }
                    catch (Exception)
                    {
                        // An exception while looking up or converting one label counts it as
                        // failed, and the loop goes on with the next label.
                        ++nFailed;
                    }
                    // Progress runs from 1/n to 1. For 4 labels it reads 0.25, 0.5, 0.75 and 1. An
                    // empty input skips the loop, so there is no division by zero.
                    subProgressMonitor.Progress = (double)(nexportedCount + 1) / addressLabelItems.Length;
                }
            }
            return info;
        }

        /// <summary>
        /// Every device of the open project is described, not just those the labels use. Import
        /// needs these descriptions to resolve each label's DeviceId. Without an open project none
        /// are added here, and on import a label fails when its device has no description in the
        /// file.
        /// </summary>
        private void SaveToCfgFile(SaveFileDialog saveDialog, AddressLabelLibraryInfo info)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                foreach (var infos in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos())
                {
                    info.DeviceCoreInfos.Add(new DeviceCoreInfo(infos));
                }
            }

            info.SaveToFile(saveDialog.FileName);
        }

        /// <summary>
        /// Returns null when no existing file is chosen. Otherwise it loads the file against
        /// source.ToList(), a new list, so the caller's sequence is left unchanged and the merged
        /// list is returned instead.
        /// </summary>
        public IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var dialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
            var value = dialog.ShowDialog();
            if (!(value.HasValue && value.Value) || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return null;
            }

            return LoadFromFile(dialog.FileName, source.ToList(), IsMqttLabel);
        }

        /// <summary>
        /// Returns null when the user cancels at the clash question, when nothing is imported, or
        /// when any exception occurs. In each failure case a message is shown first.
        /// </summary>
        private IEnumerable<IAddressLabel> LoadFromFile(string filePath, List<AddressLabelInfo> source, bool IsMqttLabel = false)
        {
            try
            {
                var dto = filePath.LoadDto<AddressLabelLibraryInfoDto>();
                var failedList = new List<AddressLabelInfoDto>();
                var successedList = new List<AddressLabelInfoDto>();

                int dismissCount = 0, overrideCount = 0;
                var result = CategoryFailedAndSuccessedList(dto, failedList, successedList, source, ref dismissCount, ref overrideCount, IsMqttLabel);
                if (result == EnumAddressLableMsgBoxResult.Cancel)
                {
                    return null;
                }

                AddAddressLabelsFromSuccessList(successedList, source);
                // overrideCount grows together with successedList, so when anything was accepted,
                // dismissed labels are counted as imported too. Example: 10 labels with 2 failed,
                // 3 dismissed and 5 accepted give 10 − 2 = 8. With 0 accepted the count is 0.
                var importCount = overrideCount > 0 ? dto.AddressLabels.Count - failedList.Count : successedList.Count;
                // Several failed labels on the same device yield identical lines, and Distinct
                // collapses them into one.
                var reporMessages = GetImportReportMessage(importCount, dismissCount, failedList, dto.DeviceCoreInfos).Distinct().ToList();
                var windowMgr = IoC.Get<IWindowManager>();
                var showMessageViewModel = new ImportExportMessageBoxViewModel(reporMessages);
                windowMgr.ShowDialog(showMessageViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                return importCount == 0 ? null : source;
            }
            catch (FileFormatException)
            {
                Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
            catch (InvalidDataException e)
            {
                Torvoto.Presentation.Services.MessageService.Show(e.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
            catch (Exception)
            {
                // This also catches failures after merging, such as an unknown device type thrown
                // while building the report, so the import returns null and the merged copy is
                // dropped.
                Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
        }

        /// <summary>
        /// Fills failedList and successedList and counts dismissed and accepted labels. It also
        /// rewrites each label's MQTT flag, possibly its Id, and, for mapped labels, its DeviceId.
        /// Returns the answer to the clash question.
        /// </summary>
        private EnumAddressLableMsgBoxResult CategoryFailedAndSuccessedList(AddressLabelLibraryInfoDto dto, ICollection<AddressLabelInfoDto> failedList, List<AddressLabelInfoDto> successedList, List<AddressLabelInfo> source, ref int dismissCount, ref int overrideCount, bool IsMqttLabel = false)
        {
            // Without an open project, no label is sorted and both lists stay empty, so the caller
            // ends up returning null.
            if (HmiServices.ProjectService.CurrentProject == null) return 0;
            var curDeviceCoreInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList();
            // The clash check runs once before the loop, and may show a dialog. Its single answer
            // applies to every label in the file.
            var result = IsShowOverrideMsgBox(source, dto.AddressLabels, out var resLabels);
            foreach (var item in dto.AddressLabels)
            {
                // Every file label takes the caller's MQTT flag, which the Id check below also
                // uses.
                item.IsMqttLabel = IsMqttLabel;
                //重复ID处理
                if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.Labels.
                    FirstOrDefault(x => x.Id == item.Id && x.IsMqttLabel != IsMqttLabel) != null)
                {
                    // A new Guid is given only when a project label of the other MQTT kind holds
                    // the same Id. A match with a label of the same kind keeps the Id.
                    item.Id = Guid.NewGuid();
                }
                // A label's DeviceId refers to the file's own device descriptions. A label whose
                // device is not described there fails.
                var lastCoreInfo = dto.DeviceCoreInfos.FirstOrDefault(t => t.Id == item.AddressInfo.DeviceId);
                if (lastCoreInfo == null)
                {
                    failedList.Add(item);
                    continue;
                }
                // First looks for the same Id in the open project, then for the same DeviceId with
                // a matching type. Example: the file's device has Id A, DeviceId 3 and type COM;
                // the project has no A but has Id B with DeviceId 3 and type COM, so the label
                // moves to B.
                var curInfo = curDeviceCoreInfos.FirstOrDefault(t => t.Id == lastCoreInfo.Id) ?? curDeviceCoreInfos.Where(t => t.DeviceId == lastCoreInfo.DeviceId).FirstOrDefault(t => t.DeviceType == lastCoreInfo.DeviceType.FromDto());
                // Labels on recipe devices, and labels with no match, fail without being remapped.
                // They keep the file's DeviceId, so the report can still find their device in the
                // file.
                if (curInfo != null && lastCoreInfo.DeviceType != HMIWizard.DeviceTypeDto.Recipe)
                {
                    item.AddressInfo.DeviceId = curInfo.Id;

                    //判断当前需要导入的变量是否已经存在,如果存在就放弃
                    if (result == EnumAddressLableMsgBoxResult.Skip && !resLabels.
                        Any(t => t.Name.Equals(item.Name)))
                    {
                        ++dismissCount;
                    }
                    else
                    {
                        ++overrideCount;
                        successedList.Add(item);
                    }
                }

                else
                {
                    failedList.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Splits the file labels into clashing names and the rest. A clash needs the same
        /// case-sensitive name and an equal DeviceId; two null AddressInfo values also count as
        /// equal. DeviceIds are still the file's values here, because remapping comes later.
        /// </summary>
        private EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(List<AddressLabelInfo> srcLabels, List<AddressLabelInfoDto> tagLabels, out List<AddressLabelInfoDto> resLabels)
        {
            resLabels = new List<AddressLabelInfoDto>();
            var nameList = new List<string>();
            using (var mon = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibChecking}".Parse(), false))
            using (var subProgressMonitor = mon.CreateSubTask(1))
            {
                // An empty file list skips the loop, which avoids dividing by zero.
                var tagLabelArray = tagLabels.Count;
                for (var nLabelIndex = 0; nLabelIndex < tagLabelArray; nLabelIndex++)
                {
                    if (srcLabels.Any(t => t.Name.Equals(tagLabels[nLabelIndex].Name) &&
                    tagLabels[nLabelIndex].AddressInfo?.DeviceId == t.AddressInfo?.DeviceId))
                    {
                        nameList.Add(tagLabels[nLabelIndex].Name);
                    }
                    else
                    {
                        resLabels.Add(tagLabels[nLabelIndex]);
                    }

                    subProgressMonitor.Progress = (double)(nLabelIndex + 1) / tagLabelArray;
                }
            }

            // The dialog appears only if something clashes. Otherwise the enum's zero value is
            // returned without asking.
            if (nameList.Count > 0)
            {
                var UpdataMessages = GetImportReportMessage(nameList);
                var windowMgr = IoC.Get<IWindowManager>();
                var UpdataMsg = new ImportExportMessageBoxViewModel(UpdataMessages, true);
                windowMgr.ShowDialog(UpdataMsg, null, WindowManagerSettings.DefaultShowDialogSettings);
                return UpdataMsg.Result;
            }
            return 0;
        }

        private IEnumerable<string> GetImportReportMessage(int successedCount, int ignoreCount, ICollection<AddressLabelInfoDto> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
            // The ignored, success and failed texts are joined into a single report line, with no
            // separator added here.
            var value = "${res:AddressLabel_Import_IgnoreCount}".Parse().FormatWith(ignoreCount) +
                "${res:AddressLabel_Import_SuccessItems}".Parse().FormatWith(successedCount) +
                "${res:AddressLabel_Import_FailedItems}".Parse().FormatWith(failedList.Count);
            var message = new List<string>
            {
                value
            };
            var nRecipeNum = false;
            foreach (var failed in failedList)
            {
                // Failed labels on a device the file does not describe add no line.
                var deviceInfo = dtos.FirstOrDefault(t => t.Id == failed.AddressInfo.DeviceId);
                if (deviceInfo == null)
                {
                    continue;
                }

                // Recipe labels share one line, added once after the loop.
                if (deviceInfo.DeviceType == HMIWizard.DeviceTypeDto.Recipe)
                {
                    nRecipeNum = true;
                    continue;
                }
                // Names the device type and device name, one line per failed label. The caller
                // removes repeats.
                value = "${res:AddressLabel_Import_AddDevice}".Parse().FormatWith(GetDeviceTypeNameByDeviceType(deviceInfo.DeviceType.FromDto()), deviceInfo.Name);
                message.Add(value);
            }

            if (nRecipeNum)
            {
                message.Add("${res:AddressLabel_Import_RecipeDevice}".Parse());
            }

            return message;
        }

        /// <summary>
        /// Lists each clashing name on its own line, then ends with the override question.
        /// </summary>
        private List<string> GetImportReportMessage(IEnumerable<string> nameList)
        {
            var message = new List<string>();
            foreach (var name in nameList)
            {
                message.Add("${res:ImportTagName}".Parse().FormatWith(name));
            }

            message.Add("${res:ImportIsOverride}".Parse());
            return message;
        }

        /// <summary>
        /// Merges the accepted labels into source. A label with the same name and DeviceId is
        /// replaced, and anything else is appended.
        /// </summary>
        private void AddAddressLabelsFromSuccessList(IEnumerable<AddressLabelInfoDto> successedList, List<AddressLabelInfo> source)
        {
            using (var mon = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false))
            using (var subProgressMonitor = mon.CreateSubTask(1))
            {
                var successedArray = successedList as AddressLabelInfoDto[] ?? successedList.ToArray();
                for (var nlabelsCount = 0; nlabelsCount < successedArray.Length; nlabelsCount++)
                {
                    var labelItem = AddressLabelInfo.FetchAsChild(successedArray[nlabelsCount]);
                    // DeviceId is already remapped to the open project here. Find returns only the
                    // first match, and the replacement is appended at the end, so a replaced label
                    // moves to the end of the list.
                    var forceData = source.Find(o => o.Name.Equals(successedArray[nlabelsCount].Name) && o.AddressInfo?.DeviceId == successedArray[nlabelsCount].AddressInfo?.DeviceId);
                    if (forceData != null)
                    {
                        source.Remove(forceData);
                    }

                    source.Add(labelItem);

                    subProgressMonitor.Progress = (double)(nlabelsCount + 1) / successedArray.Length;
                }
            }
        }

        /// <summary>
        /// Maps each listed DeviceType to its localized name. Any other value throws
        /// InvalidCastException, which the import methods catch.
        /// </summary>
        private string GetDeviceTypeNameByDeviceType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.COM:
                    return "${res:DeviceType_COM}".Parse();
                case DeviceType.EthernetHMI:
                    return "${res:DeviceType_EthernetHMI}".Parse();
                case DeviceType.EthernetPLC:
                    return "${res:DeviceType_EthernetPLC}".Parse();
                case DeviceType.EthernetService:
                    return "${res:DeviceType_EthernetService}".Parse();
                case DeviceType.InternetPLC:
                    return "${res:DeviceType_InternetPLC}".Parse();
                case DeviceType.Recipe:
                    return "${res:DeviceType_Recipe}".Parse();
                case DeviceType.Local:
                    return "${res:DeviceType_Local}".Parse();
                case DeviceType.Printer:
                    return "${res:DeviceType_Printer}".Parse();
                case DeviceType.Keyboard:
                    return "${res:DeviceType_Keyboard}".Parse();
                default:
                    throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType.ToString());
            }
        }

        /// <summary>
        /// This format carries no RTU settings (those come with FL5 tags): nothing to import, as for SIEMENS.
        /// </summary>
        public AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
        {
            return null;
        }

        /// <summary>
        /// Only picks the file and returns its path. It returns an empty string, not null, when
        /// nothing is chosen or the file is missing.
        /// </summary>
        public string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var dialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
            var value = dialog.ShowDialog();
            if (!(value.HasValue && value.Value) || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return "";
            }

            return dialog.FileName;
        }

        /// <summary>
        /// Follows the same steps and rules as LoadFromFile, but takes the path from ImportNew and
        /// makes its own copy of source.
        /// </summary>
        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            try
            {
                var labels = source.ToList();
                var dto = fileName.LoadDto<AddressLabelLibraryInfoDto>();
                var failedList = new List<AddressLabelInfoDto>();
                var successedList = new List<AddressLabelInfoDto>();

                int dismissCount = 0, overrideCount = 0;
                var result = CategoryFailedAndSuccessedList(dto, failedList, successedList, labels, ref dismissCount, ref overrideCount, IsMqttLabel);
                if (result == EnumAddressLableMsgBoxResult.Cancel)
                {
                    return null;
                }

                AddAddressLabelsFromSuccessList(successedList, labels);
                var importCount = overrideCount > 0 ? dto.AddressLabels.Count - failedList.Count : successedList.Count;
                var reporMessages = GetImportReportMessage(importCount, dismissCount, failedList, dto.DeviceCoreInfos).Distinct().ToList();
                var windowMgr = IoC.Get<IWindowManager>();
                var showMessageViewModel = new ImportExportMessageBoxViewModel(reporMessages);
                windowMgr.ShowDialog(showMessageViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                return importCount == 0 ? null : labels;
            }
            catch (FileFormatException)
            {
                Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
            catch (InvalidDataException e)
            {
                Torvoto.Presentation.Services.MessageService.Show(e.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
            catch (Exception)
            {
                Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return null;
            }
        }
    }
}
