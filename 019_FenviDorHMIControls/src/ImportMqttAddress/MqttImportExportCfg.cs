/*
 * Exports MQTT address monitor points to a .cfg file and imports them back into a label list.
 * Export filters the labels, attaches the current project's device core infos and writes the file,
 * then reports counts in a dialog. Import loads the file as a DTO and asks about overwriting when
 * names repeat. It then remaps each entry's device id onto a device of the current project, sorts
 * entries into failed, dismissed and accepted, and merges the accepted ones into a copy of the
 * caller's list. All of this reads the shared HmiServices.ProjectService.CurrentProject, and
 * several steps show modal wait dialogs or message boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;

namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    public class MqttImportExportCfg
    {
        /// <summary>
        /// Runs the save dialog, an optional overwrite question, then the label filtering, the file
        /// write and the result dialog. Leaving either dialog without confirming ends the export
        /// before anything is written.
        /// </summary>
        public void Export(IEnumerable<MqttAddressMonitorPointInfoModel> addressLabels)
        {
            string defaultName = FilePathHelper.GetDefaultExportPath("_MqttLib_", ".cfg");
            SaveFileDialog saveDialog = FileDialogHelper.SaveFileDialog(defaultName, "*.cfg", "cfg files|*.cfg", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            bool? result = saveDialog.ShowDialog();
            if (result != true || string.IsNullOrEmpty(saveDialog.FileName)) return;

            // Existence is checked by listing the top-level *.cfg files in the target folder and
            // comparing full paths without regard to case.
            var directory = new FileInfo(saveDialog.FileName).Directory;
            var files = directory?.GetFiles("*.cfg", SearchOption.TopDirectoryOnly);
            if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
            {
                if (!MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"),
                    StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                {
                    return;
                }
            }
            // Labels must be filtered before SaveToCfgFile, because that method adds the device
            // infos and writes the file in one step.
            MqttAddressInfoLableInfo addressInfoLabelInfo = CreateAddressLabelInfo(addressLabels, out var nSuccessedCount, out var nFailedCount, out var nIgnoredCount);
            SaveToCfgFile(saveDialog, addressInfoLabelInfo);
            var msgInfos = new List<string>
            {
                $"{StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}").FormatWith(nSuccessedCount)}"
            };
            if (nFailedCount > 0)
            {
                msgInfos.Add($"{StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(nFailedCount)}");
            }
            if (nIgnoredCount > 0)
            {
                msgInfos.Add($"{StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(nIgnoredCount)}");
            }
            IoC.Get<IWindowManager>().ShowDialog(new ImportExportMessageBoxViewModel(msgInfos, saveDialog.FileName, true), null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Copies every device core info of the open project into the file beside the labels, so an
        /// import can later map each label's device id onto a device of the project it is loaded
        /// into. With no open project the file carries no device infos, and on import every label
        /// then fails the device lookup.
        /// </summary>
        private void SaveToCfgFile(Microsoft.Win32.SaveFileDialog saveDialog, MqttAddressInfoLableInfo info)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                foreach (var item in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos())
                {
                    info.DeviceCoreInfos.Add(new DeviceCoreInfo(item));
                }
            }
            info.SaveToFile(saveDialog.FileName);
        }

        /// <summary>
        /// Walks the labels once and sorts each into exported, ignored or failed. The three counts
        /// always add up to the number of labels. Labels whose device cannot be found in the
        /// current project are still exported, because a null device is not a recipe device.
        /// </summary>
        private MqttAddressInfoLableInfo CreateAddressLabelInfo(IEnumerable<MqttAddressMonitorPointInfoModel> addressLabels, out int nSuccessed, out int nFailed, out int nIgnored)
        {
            nSuccessed = 0;
            nFailed = 0;
            nIgnored = 0;
            var info = new MqttAddressInfoLableInfo();
            using (IProgressMonitor mainMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Exporting}"), false, false))
            using (IProgressMonitor monitor = mainMonitor.CreateSubTask(1d))
            {
                // The sequence is materialized once so it can be indexed and counted for the
                // progress value.
                var addressLabelItems = addressLabels.ToList();

                for (int i = 0; i < addressLabelItems.Count; i++)
                {
                    try
                    {
                        var device = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.Devices.FirstOrDefault(t => t.Id == addressLabelItems[i].VariableAddress.DeviceId);
                        if (device?.DeviceType == DeviceType.Recipe)
                        {
                            nIgnored++;
                            continue;
                        }
                        info.AddressLabels.Add(addressLabelItems[i]);
                        nSuccessed++;
                    }
                    catch (Exception)
                    {
                        // A label that throws, for example because it has no VariableAddress, is
                        // counted as failed and left out of the file. The loop then continues with
                        // the next label.
                        nFailed++;
                    }
                    // Progress runs from 1/n to 1; with 4 labels it reads 0.25, 0.5, 0.75, 1. An
                    // empty list skips the loop, so no division by zero occurs.
                    monitor.Progress = (double)(i + 1) / addressLabelItems.Count;
                }
            }
            return info;
        }


        /// <summary>
        /// Returns the merged list, or null when the user cancels, when no entry was imported, or
        /// when loading fails. The caller's source is not modified, because the merge works on a
        /// ToList copy.
        /// </summary>
        public IEnumerable<MqttAddressMonitorPointInfoModel> LoadFromData(string fileName, IEnumerable<MqttAddressMonitorPointInfoModel> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            try
            {
                var addressLabels = source.ToList();
                var dto = DataContractSerializerHelper.LoadDto<MqttAddressInfoLableInfoDto>(fileName);
                var failedList = new List<MqttAddressMonitorPointInfoDto>();
                var successedList = new List<MqttAddressMonitorPointInfoDto>();
                int dismissCount = 0, overrideCount = 0;
                // This step may show the overwrite question. It also rewrites the device ids of
                // the loaded DTO entries, which the merge below depends on.
                var msgBoxResult = CategoryFailedAndSuccessedList(dto, failedList, successedList, addressLabels, out dismissCount, out overrideCount, IsMqttLabel);

                if (msgBoxResult == EnumAddressLableMsgBoxResult.Cancel)
                {
                    return null;
                }

                AddAddressLabelsFromSuccessList(successedList, addressLabels);

                // Since overrideCount rises together with each successedList entry, a nonzero
                // value makes the count all file entries minus failed ones. With 10 entries, 2
                // failed, 3 dismissed and 5 accepted this gives 8. With no accepted entry it is 0.
                var successedCount = overrideCount > 0 ? dto.AddressLabels.Count - failedList.Count : successedList.Count;
                // Distinct merges the device lines of several failed labels that share one device
                // into a single line.
                var msgList = GetImportReportMessage(successedCount, dismissCount, failedList, dto.DeviceCoreInfos).Distinct().ToList();
                IoC.Get<IWindowManager>().ShowDialog(new ImportExportMessageBoxViewModel(msgList), null, WindowManagerSettings.DefaultShowDialogSettings);
                return successedCount == 0 ? null : addressLabels;
            }
            catch (FileFormatException)
            {
                // Each catch shows a message box and returns null, so a bad file never leaves a
                // partial result. This also covers the InvalidCastException that
                // GetDeviceTypeNameByDeviceType throws for an unlisted device type.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException exception)
            {
                Torvoto.Presentation.Services.MessageService.Show(exception.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (Exception)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }

        /// <summary>
        /// Builds one summary line, then one line for each failed entry whose device is named in
        /// the file. Failed recipe-device entries add no per-entry line and instead produce a
        /// single recipe notice at the end.
        /// </summary>
        private List<string> GetImportReportMessage(int successedCount,
        int ignoreCount, ICollection<MqttAddressMonitorPointInfoDto> failedList, IEnumerable<DeviceCoreInfoDto> dtos)
        {
            List<string> msgList = new List<string>();
            var msg = StringParser.Parse("${res:AddressLabel_Import_IgnoreCount}").FormatWith(ignoreCount) +
                StringParser.Parse("${res:AddressLabel_Import_SuccessItems}").FormatWith(successedCount) +
                StringParser.Parse("${res:AddressLabel_Import_FailedItems}").FormatWith(failedList.Count);
            msgList.Add(msg);
            var isIgnoreRecipe = false;
            foreach (var failed in failedList)
            {
                // Entries whose device is missing from the file's device list have no device to
                // name and are only counted in the failed total.
                DeviceCoreInfoDto device = dtos.FirstOrDefault(t => t.Id == failed.VariableAddress.DeviceId);
                if (device == null)
                {
                    continue;
                }
                if (device.DeviceType == DeviceTypeDto.Recipe)
                {
                    isIgnoreRecipe = true;
                    continue;
                }
                msg = $"{StringParser.Parse("${res:AddressLabel_Import_AddDevice}").FormatWith(GetDeviceTypeNameByDeviceType(device.DeviceType.FromDto()), device.Name.Trim())}";
                msgList.Add(msg);
            }
            if (isIgnoreRecipe)
            {
                msgList.Add(StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}"));
            }
            return msgList;
        }



        /// <summary>
        /// Maps a device type to its localized display name and throws for any type not listed.
        /// </summary>
        private string GetDeviceTypeNameByDeviceType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.COM: return StringParser.Parse("${res:DeviceType_COM}");
                case DeviceType.EthernetHMI: return StringParser.Parse("${res:DeviceType_EthernetHMI}");
                case DeviceType.EthernetPLC: return StringParser.Parse("${res:DeviceType_EthernetPLC}");
                case DeviceType.EthernetService: return StringParser.Parse("${res:DeviceType_EthernetService}");
                case DeviceType.InternetPLC: return StringParser.Parse("${res:DeviceType_InternetPLC}");
                case DeviceType.Recipe: return StringParser.Parse("${res:DeviceType_Recipe}");
                case DeviceType.Local: return StringParser.Parse("${res:DeviceType_Local}");
                case DeviceType.Printer: return StringParser.Parse("${res:DeviceType_Printer}");
                case DeviceType.Keyboard: return StringParser.Parse("${res:DeviceType_Keyboard}");
                default: throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType.ToString());
            }
        }
        /// <summary>
        /// Classifies every file entry against the devices of the current project. An entry fails
        /// when its device is absent from the file's device list, has no match in the project, or
        /// is a recipe device. A matched entry is dismissed when the user chose Skip and its name
        /// repeats; otherwise it is accepted. With no open project nothing is classified and
        /// Override is returned, so the import adds nothing.
        /// </summary>
        private EnumAddressLableMsgBoxResult CategoryFailedAndSuccessedList(MqttAddressInfoLableInfoDto dto,
            List<MqttAddressMonitorPointInfoDto> failedList, List<MqttAddressMonitorPointInfoDto> successedList, List<MqttAddressMonitorPointInfoModel> source, out int dismissCount, out int overrideCount, bool IsMqttLabel = false)
        {
            dismissCount = 0;
            overrideCount = 0;
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return EnumAddressLableMsgBoxResult.Override;
            }
            var coreInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList();
            List<MqttAddressMonitorPointInfoDto> srcLabels;
            // The repeat check runs before the loop, so it compares names and the device ids
            // exactly as stored in the file, not the remapped ones.
            var result = IsShowOverrideMsgBox(source, dto.AddressLabels, out srcLabels);
            foreach (var item in dto.AddressLabels)
            {
                var lastCoreInfo = dto.DeviceCoreInfos.FirstOrDefault(t => t.Id == item.VariableAddress.DeviceId);
                if (lastCoreInfo == null)
                {
                    failedList.Add(item);
                    continue;
                }
                // Matching first tries the same device Id. If the project has no such device, it
                // takes the first device with the same DeviceId and the same device type. A device
                // recreated in another project can therefore still be found.
                var curCoreInfo = coreInfos.FirstOrDefault(t => t.Id == lastCoreInfo.Id);
                if (curCoreInfo == null)
                {
                    curCoreInfo = coreInfos.Where(t => t.DeviceId == lastCoreInfo.DeviceId)
                         .FirstOrDefault(t => t.DeviceType == lastCoreInfo.DeviceType.FromDto());
                }
                if (curCoreInfo == null || lastCoreInfo.DeviceType == DeviceTypeDto.Recipe)
                {
                    failedList.Add(item);
                    continue;
                }
                // The entry is rebound to the project's device Id, so the merge and the imported
                // label refer to the device that exists here.
                item.VariableAddress.DeviceId = curCoreInfo.Id;
                // srcLabels holds only the non-repeating entries, so a name missing from it marks
                // a repeat. Under Skip that entry is dismissed and the existing label is kept.
                if (result == EnumAddressLableMsgBoxResult.Skip && !srcLabels.Any(t => t.Name.Trim().Equals(item.Name.Trim())))
                {
                    dismissCount++;
                    continue;
                }
                overrideCount++;
                successedList.Add(item);
            }
            return result;
        }



        /// <summary>
        /// Finds file entries whose trimmed name and device id equal an existing label's, and
        /// returns the rest in resLabels. If repeats exist, it lists them and returns the user's
        /// choice from the message box; otherwise it returns Override. Along the way it normalizes
        /// each entry in place.
        /// </summary>
        private EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(List<MqttAddressMonitorPointInfoModel> srcLabels, List<MqttAddressMonitorPointInfoDto> tagLabels, out List<MqttAddressMonitorPointInfoDto> resLabels)
        {
            resLabels = new List<MqttAddressMonitorPointInfoDto>();
            var repeat = new List<string>();
            var dismiss = new List<string>();
            using (IProgressMonitor mainMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false, false))
            using (IProgressMonitor monitor = mainMonitor.CreateSubTask(1d))
            {
                int total = tagLabels.Count;
                for (int i = 0; i < total; i++)
                {
                    if (srcLabels.Any(t =>
                    {
                        return t.Name.Trim().Equals(tagLabels[i].Name.Trim()) &&
                         tagLabels[i].VariableAddress?.DeviceId == t.VariableAddress?.DeviceId;
                    }))
                    {
                        repeat.Add(tagLabels[i].Name.Trim());
                    }
                    else
                    {
                        resLabels.Add(tagLabels[i]);
                    }
                    // Any access type other than read-only or write-only is reset to read-only
                    // before the entry can be imported.
                    if (tagLabels[i].ReadWriteType != EnDisplayAccess.ONLY_READ && tagLabels[i].ReadWriteType != EnDisplayAccess.ONLY_WRITE)
                    {
                        tagLabels[i].ReadWriteType = EnDisplayAccess.ONLY_READ;
                    }
                    // Display conversions other than DEC, HEX or BIN fall back to DEC.
                    if (tagLabels[i].Conversion != EnDisplayType.DEC && tagLabels[i].Conversion != EnDisplayType.HEX && tagLabels[i].Conversion != EnDisplayType.BIN)
                    {
                        tagLabels[i].Conversion = EnDisplayType.DEC;
                    }
                    monitor.Progress = (double)(i + 1) / total;
                }
            }
            if (repeat.Count > 0)
            {
                // The repeated names come first in the message, followed by the closing overwrite
                // question.
                var msgs = GetImportReportMessage(repeat);
                msgs.AddRange(dismiss);
                var msgBoxViewModel = new ImportExportMessageBoxViewModel(msgs, true);
                IoC.Get<IWindowManager>().ShowDialog(msgBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                return msgBoxViewModel.Result;
            }
            return EnumAddressLableMsgBoxResult.Override;
        }
        private List<string> GetImportReportMessage(IEnumerable<string> nameList)
        {
            var list = new List<string>();
            foreach (var name in nameList)
            {
                list.Add($"{StringParser.Parse("${res:ImportTagName}").FormatWith(name)}");
            }
            list.Add(StringParser.Parse("${res:ImportIsOverride}"));
            return list;
        }

        /// <summary>
        /// Merges the accepted entries into the copied list. An existing label with the same
        /// trimmed name and device id is removed first, so it is replaced rather than duplicated.
        /// The replacement is appended at the end, so overwritten labels change position in the
        /// list.
        /// </summary>
        private void AddAddressLabelsFromSuccessList(IEnumerable<MqttAddressMonitorPointInfoDto> successedList, List<MqttAddressMonitorPointInfoModel> source)
        {
            using (IProgressMonitor mainMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false, false))
            using (IProgressMonitor monitor = mainMonitor.CreateSubTask(1d))
            {
                var labelItems = successedList.ToList();
                for (int i = 0; i < labelItems.Count; i++)
                {
                    // Each DTO is turned into a new model instance, so the returned list holds no
                    // DTO objects.
                    var labelInfoItem = new MqttAddressMonitorPointInfoModel().GetMqttAddressMonitorPointInfoModel(labelItems[i]);

                    var old = source.Find(o => o.Name.Trim().Equals(labelItems[i].Name.Trim()) &&
                         o.VariableAddress?.DeviceId == labelItems[i].VariableAddress?.DeviceId);
                    if (old != null)
                    {
                        source.Remove(old);
                    }
                    source.Add(labelInfoItem);
                    monitor.Progress = (double)(i + 1) / labelItems.Count;
                }
            }
        }
    }
}
