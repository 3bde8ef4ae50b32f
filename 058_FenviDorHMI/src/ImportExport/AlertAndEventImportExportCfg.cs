/*
 * Imports and exports alert-and-event items as cfg files picked in file dialogs, with a wait
 * dialog showing progress and a message box reporting counts afterwards. Export copies each item
 * into an export info object. In trigger conditions it turns label addresses into the addresses
 * they resolve to and fills label texts from the text library, then adds the current project's
 * device core infos before saving. Import reads that file back and matches each address's device
 * against the current project through those saved core infos. It keeps only items whose addresses
 * all resolve and none of which point at a recipe device, then rewrites their device ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Components.Text;
using FenviDor.Utility;
using Microsoft.Win32;
using AddressInfo = FenviDor.Models.HMI.AddressInfo;

namespace FenviDor.HMI.ImportExport
{
    public class AlertAndEventImportExportCfg
    {
        /// <summary>
        /// Returns null when the dialog is cancelled, gives no file name or names a file that does
        /// not exist. Otherwise it returns whatever LoadFromFile returns, which can also be null.
        /// </summary>
        public static IEnumerable<AlertAndEventItem> Import()
        {
            var dialog = OpenFileDialog();
            var result = dialog.ShowDialog();

            if (result != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return null;
            }

            return LoadFromFile(dialog.FileName);
        }

        private static OpenFileDialog OpenFileDialog()
        {
            return new OpenFileDialog
            {
                DefaultExt = "*.cfg",
                AddExtension = true,
                Filter = "cfg files|*.cfg",
                CheckPathExists = true,
            };
        }

        /// <summary>
        /// Sorts items into three outcomes: failed (some address has no matching project device),
        /// ignored (all resolve but one is a recipe device) and succeeded. Only succeeded items are
        /// returned. Null comes back when there is no current project or when any exception is
        /// caught, and in the no-project case no report dialog is shown.
        /// </summary>
        private static IEnumerable<AlertAndEventItem> LoadFromFile(string filePath)
        {
            var ignoreCounter = 0;
            var successedList = new List<AlertAndEventItem>();
            var failedList = new List<AlertAndEventItem>();
            var result = new List<AlertAndEventItem>();
            try
            {
                ExportAlertAndEventDto exportedDtos;
                List<IDeviceCoreInfo> projectInfos;
                // The wait dialog and its single subtask are disposed before the report box opens,
                // so the progress window is closed when the user sees the result.
                using (var progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false))
                {
                    using (var subTask = progressMonitor.CreateSubTask(1))
                    {
                        exportedDtos = DataContractSerializerHelper.LoadDto<ExportAlertAndEventDto>(filePath);
                        // The conversion is lazy (the helper uses yield), so the items are only
                        // built as the foreach below enumerates them.
                        var currentItems = GetItemInfoListByDto(exportedDtos.AlertAndEventItems);

                        if (HmiServices.ProjectService.CurrentProject == null)
                        {
                            return null;
                        }
                        // Project device infos are read once and reused for every address lookup
                        // and later for the report.
                        projectInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList();

                        int count = 0;
                        foreach (var alertAndEventItem in currentItems)
                        {
                            var addresses = GetItemAddresses(alertAndEventItem);
                            var addressArray = addresses as IWritableAddress[] ?? addresses.ToArray();
                            // Failure is checked before the recipe test. This guarantees that
                            // every address passed to HasRecipeAddress and SetAddressDeviceValue
                            // resolves to a non-null core info.
                            if (HasInvalidAddress(addressArray, projectInfos, exportedDtos.DeviceCoreInfos))
                            {
                                failedList.Add(alertAndEventItem);
                            }
                            else
                            {
                                if (HasRecipeAddress(addressArray, projectInfos, exportedDtos.DeviceCoreInfos))
                                {
                                    ignoreCounter++;
                                }
                                else
                                {
                                    SetAddressDeviceValue(addressArray, projectInfos, exportedDtos.DeviceCoreInfos);
                                    successedList.Add(alertAndEventItem);
                                }
                            }
                            count++;
                            // The first pass fills the first tenth of the bar. For example, with
                            // 10 items, progress after the 5th item is 0.1 * 5 / 10 = 0.05.
                            subTask.Progress = 0.1 * count / exportedDtos.AlertAndEventItems.Count;
                        }

                        count = 0;
                        foreach (var alertAndEventItem in successedList)
                        {
                            // Fresh actions are assigned again here, replacing the ones set during
                            // conversion, before the item is added to the result.
                            alertAndEventItem.AfterAction = AlertAndEventAction.CreateAsChild();
                            alertAndEventItem.BeforeAction = AlertAndEventAction.CreateAsChild();
                            alertAndEventItem.RestoreAction = AlertAndEventAction.CreateAsChild();
                            result.Add(alertAndEventItem);
                            count++;
                            // The second pass fills the remaining 0.9. With 4 successes, after the
                            // 2nd the bar is at 0.1 + 0.9 * 2 / 4 = 0.55. An empty success list
                            // skips the loop, so no division by zero happens.
                            subTask.Progress = 0.1 + 0.9 * count / successedList.Count;
                        }
                    }
                }

                // list distinct
                var msgList = GetImportReportMessage(successedList.Count, ignoreCounter, failedList, exportedDtos.DeviceCoreInfos, projectInfos).Distinct().ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var msgBox = new ImportExportMessageBoxViewModel(msgList);
                windowManager.ShowDialog(msgBox, settings: WindowManagerSettings.DefaultShowDialogSettings);
                return result;
            }
            catch (FileFormatException)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException invalidDataEx)
            {
                Torvoto.Presentation.Services.MessageService.Show(invalidDataEx.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (Exception)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }

        /// <summary>
        /// Callers must first rule out unresolved addresses. A null core info here would throw when
        /// its DeviceType is read.
        /// </summary>
        private static bool HasRecipeAddress(IEnumerable<IWritableAddress> addresses,
            List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos)
        {
            return addresses.Select(address => GetCurrentCoreInfo(projectInfos, exportedCoreInfos, address))
                .Any(deviceCore => deviceCore.DeviceType == DeviceType.Recipe);
        }

        /// <summary>
        /// Points each AddressInfo at the matching project device and gives it a new Guid as Id.
        /// Addresses that are not AddressInfo instances are left unchanged.
        /// </summary>
        private static void SetAddressDeviceValue(IEnumerable<IWritableAddress> addresses, List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos)
        {
            foreach (var address in addresses)
            {
                var coreInfo = GetCurrentCoreInfo(projectInfos, exportedCoreInfos, address);
                var addressInfo = address as AddressInfo;
                if (addressInfo != null)
                {
                    addressInfo.DeviceId = coreInfo.Id;
                    addressInfo.Id = Guid.NewGuid();
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any address fails to map to a project device. An empty address
        /// list gives false, so an item with no addresses counts as a success.
        /// </summary>
        private static bool HasInvalidAddress(IEnumerable<IWritableAddress> addresses, List<IDeviceCoreInfo> projectInfos, List<DeviceCoreInfoDto> exportedCoreInfos)
        {
            return addresses.Any(address => GetCurrentCoreInfo(projectInfos, exportedCoreInfos, address) == null);
        }

        /// <summary>
        /// Maps through two steps. First, the address's DeviceId is looked up as an Id in the
        /// file's core infos. Then that entry's DeviceId and converted DeviceType are matched in
        /// the project. For example, an address with DeviceId X finds the file entry whose Id is X,
        /// with DeviceId D and type COM, and resolves to the first project device with DeviceId D
        /// and type COM. Null results if either step finds nothing.
        /// </summary>
        private static IDeviceCoreInfo GetCurrentCoreInfo(List<IDeviceCoreInfo> projectInfos,
            List<DeviceCoreInfoDto> exportedCoreInfos, IWritableAddress address)
        {
            var lastCoreInfo = exportedCoreInfos.FirstOrDefault(t => t.Id == address.DeviceId);
            if (lastCoreInfo == null) return null;
            return projectInfos.Where(t => t.DeviceId == lastCoreInfo.DeviceId)
                .FirstOrDefault(t => t.DeviceType == lastCoreInfo.DeviceType.FromDto());
        }

        /// <summary>
        /// Every item gets three new empty child actions, so actions are never carried over from
        /// the file.
        /// </summary>
        private static IEnumerable<AlertAndEventItem> GetItemInfoListByDto(List<ExportAlertAndEventItemDto> alertAndEventItems)
        {
            var alertAndEventItemDtos = GetItemDtosByExportedDto(alertAndEventItems);
            var items = alertAndEventItemDtos.Select(AlertAndEventItem.FetchAsChild);
            foreach (var info in items)
            {
                info.AfterAction = AlertAndEventAction.CreateAsChild();
                info.BeforeAction = AlertAndEventAction.CreateAsChild();
                info.RestoreAction = AlertAndEventAction.CreateAsChild();

                yield return info;
            }
        }

        /// <summary>
        /// Copies the exported fields into a plain item DTO. LanguageSN and Version are always set
        /// to the fixed values below, whatever the file held.
        /// </summary>
        private static IEnumerable<AlertAndEventItemDto> GetItemDtosByExportedDto(IEnumerable<ExportAlertAndEventItemDto> alertAndEventItems)
        {
            return alertAndEventItems.Select(alertAndEventitem => new AlertAndEventItemDto()
            {
                SN = alertAndEventitem.SN,
                BackgroundColor = alertAndEventitem.BackgroundColor,
                GroupSerialId = alertAndEventitem.GroupSerialId,
                LableTextCollection = alertAndEventitem.LableTextCollection,
                TriggerConditionCollection = alertAndEventitem.TriggerConditionCollection,
                UrgencyLevelType = alertAndEventitem.UrgencyLevelType,
                UseBackground = alertAndEventitem.UseBackground,
                LanguageSN = 1,
                Version = 4
            });
        }

        /// <summary>
        /// The first message joins the ignored, succeeded and failed counts with a closing address
        /// line into a single string. Further lines describe each unresolved address of failed
        /// items.
        /// </summary>
        private static IEnumerable<string> GetImportReportMessage(int count, int ignoreCount, List<AlertAndEventItem> failedList, IEnumerable<DeviceCoreInfoDto> dtos, List<IDeviceCoreInfo> projectInfos)
        {
            var msgList = new List<string>();
            var importResult =
              StringParser.Parse("${res:AddressLabel_Import_IgnoreCount}").FormatWith(ignoreCount)
              + StringParser.Parse("${res:AddressLabel_Import_SuccessItems}").FormatWith(count)
              + StringParser.Parse("${res:AddressLabel_Import_FailedItems}").FormatWith(failedList.Count)
              + StringParser.Parse("${res:Supportstation_address}").FormatWith();
            msgList.Add(importResult);
            // The core infos are materialised once, because they are searched for every address of
            // every failed item.
            var exportedCoreInfos = dtos.ToList();
            foreach (var alertAndEventItem in failedList)
            {
                foreach (var address in GetItemAddresses(alertAndEventItem))
                {
                    // Only addresses that do not resolve are reported. An address with no device
                    // entry in the file has no device name to report and is skipped.
                    if (GetCurrentCoreInfo(projectInfos, exportedCoreInfos, address) != null) continue;
                    var deviceinfo = exportedCoreInfos.FirstOrDefault(t => t.Id == address.DeviceId);
                    if (deviceinfo == null) continue;
                    // For a recipe device the recipe line is added. Otherwise an add-device line
                    // naming the unmatched device is added.
                    msgList.Add(deviceinfo.DeviceType == DeviceTypeDto.Recipe ? StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}") : StringParser.Parse("${res:AddressLabel_Import_AddDevice}").FormatWith(GetDeviceTypeNameByDeviceType(deviceinfo.DeviceType.FromDto()), deviceinfo.Name));
                }
            }

            if (ignoreCount > 0)
            {
                // Ignored items were skipped for recipe addresses, so the recipe notice is added
                // once more. Any duplicate of a line added above is removed later by the caller's
                // Distinct.
                msgList.Add(StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}"));
            }

            return msgList;
        }

        /// <summary>
        /// Returns the localized display name for each listed device type. Any other value reaches
        /// the throw after the switch.
        /// </summary>
        private static string GetDeviceTypeNameByDeviceType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.COM:
                    return StringParser.Parse("${res:DeviceType_COM}");
                case DeviceType.EthernetHMI:
                    return StringParser.Parse("${res:DeviceType_EthernetHMI}");
                case DeviceType.EthernetPLC:
                    return StringParser.Parse("${res:DeviceType_EthernetPLC}");
                case DeviceType.EthernetService:
                    return StringParser.Parse("${res:DeviceType_EthernetService}");
                case DeviceType.InternetPLC:
                    return StringParser.Parse("${res:DeviceType_InternetPLC}");
                case DeviceType.Recipe:
                    return StringParser.Parse("${res:DeviceType_Recipe}");
                case DeviceType.Local:
                    return StringParser.Parse("${res:DeviceType_Local}");
                case DeviceType.Printer:
                    return StringParser.Parse("${res:DeviceType_Printer}");
                case DeviceType.Keyboard:
                    return StringParser.Parse("${res:DeviceType_Keyboard}");
                default:
                    break;
            }
            throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType);
        }

        /// <summary>
        /// Gives each item three new empty child actions and returns the items in input order as a
        /// new list.
        /// </summary>
        private static IEnumerable<AlertAndEventItem> AlertAndEventFromSuccessList(IEnumerable<AlertAndEventItem> successedList)
        {
            var alertAndEventItems = new List<AlertAndEventItem>();
            foreach (var alertAndEventItem in successedList)
            {
                alertAndEventItem.AfterAction = AlertAndEventAction.CreateAsChild();
                alertAndEventItem.BeforeAction = AlertAndEventAction.CreateAsChild();
                alertAndEventItem.RestoreAction = AlertAndEventAction.CreateAsChild();

                alertAndEventItems.Add(alertAndEventItem);
            }
            return alertAndEventItems;
        }

        /// <summary>
        /// Collects the addresses from every trigger condition through the condition address
        /// provider. When an address uses a reference, the referenced address is added right after
        /// it, so reference devices are checked and remapped too.
        /// </summary>
        static IEnumerable<IWritableAddress> GetItemAddresses(AlertAndEventItem info)
        {
            var result = new List<IWritableAddress>();
            foreach (var triggerCondition in info.TriggerConditionCollection)
            {
                foreach (var addressInfo in new GraphicsConditionAddressProvider(triggerCondition).GetAddresses())
                {
                    result.Add(addressInfo);
                    // The reference is cast to IWritableAddress, so a reference that does not
                    // implement it throws here.
                    if (addressInfo.UseAddressReference) result.Add((IWritableAddress)addressInfo.AddressReference);
                }
            }

            return result;
        }

        /// <summary>
        /// The default file name comes from the export path helper, but the dialog opens in the
        /// project directory.
        /// </summary>
        public static void Export(IEnumerable<AlertAndEventItem> items)
        {
            var defaultFilePath = FilePathHelper.GetDefaultExportPath("_AlertAndEventLib_", ".cfg");
            var saveDialog = FileDialogHelper.SaveFileDialog(defaultFilePath, "*.cfg", "cfg files|*.cfg", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            var result = saveDialog.ShowDialog();

            if (result != true || string.IsNullOrEmpty(saveDialog.FileName))
            {
                return;
            }

            var directoryInfo = new FileInfo(saveDialog.FileName).Directory;
            // The check compares full paths, ignoring case, against the cfg files already in the
            // chosen folder. isFileExit is null when the path has no directory, and then no
            // overwrite question is asked.
            var isFileExit = directoryInfo?.GetFiles("*.cfg", SearchOption.TopDirectoryOnly).Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase));
            // Declining the overwrite question ends the export before anything is built or
            // written.
            if (isFileExit == true && !FenviDor.Services.Fs.MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
            {
                return;
            }

            int successCount;
            int ignoreCount;
            // ignoreCount receives the number of items whose conversion threw, which are left out
            // of the file.
            var info = CreateAlertAndEventInfo(items, out successCount, out ignoreCount);

            SaveToCfgFile(saveDialog, info);

            var msgList = new List<string>
            {
                StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}").FormatWith(successCount),
            };
            if (ignoreCount > 0)
            {
                msgList.Add(StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(ignoreCount));
            }
            var windowManager = IoC.Get<IWindowManager>();
            // The file name and the true flag are passed along with the messages to the result
            // dialog. The import dialog is given only the messages.
            var msgBox = new ImportExportMessageBoxViewModel(msgList, saveDialog.FileName, true);
            windowManager.ShowDialog(msgBox, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Each item is converted inside its own try, so one failing item adds to nFailed without
        /// stopping the rest. Its partially built export item is never added.
        /// </summary>
        private static ExportAlertAndEventInfo CreateAlertAndEventInfo(IEnumerable<AlertAndEventItem> items, out int nSuccessed, out int nFailed)
        {
            nSuccessed = 0;
            nFailed = 0;
            var info = new ExportAlertAndEventInfo();
            using (var progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Exporting}"), false))
            {
                using (var subTask = progressMonitor.CreateSubTask(1))
                {
                    // The input is enumerated once into an array, so Length and indexing do not
                    // enumerate it again.
                    var alertAndEventItems = items as AlertAndEventItem[] ?? items.ToArray();
                    for (int index = 0; index < alertAndEventItems.Length; index++)
                    {
                        try
                        {
                            var item = new ExportAlertAndEventItemInfo
                            {
                                BackgroundColor = alertAndEventItems[index].BackgroundColor,
                                GroupSerialId = alertAndEventItems[index].GroupSerialId,
                                SN = alertAndEventItems[index].SN,
                                UrgencyLevelType = alertAndEventItems[index].UrgencyLevelType,
                                UseBackground = alertAndEventItems[index].UseBackground
                            };
                            SetExportedLableTexts(alertAndEventItems[index], item);
                            SetTriggerConditions(alertAndEventItems[index], item);

                            info.AlertAndEventItems.Add(item);
                            nSuccessed++;
                        }
                        catch (Exception)
                        {
                            nFailed++;
                        }

                        // Progress advances after every item, successful or not. Item 3 of 4 sets
                        // it to (2 + 1.0) / 4 = 0.75.
                        subTask.Progress = (index + 1.0) / alertAndEventItems.Length;
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// The project's device core infos are written with the items. Import later uses them as
        /// the exported lookup table when resolving addresses. With no current project the list
        /// gets no entries from here, and import then reports those items as failed.
        /// </summary>
        private static void SaveToCfgFile(SaveFileDialog saveDialog, ExportAlertAndEventInfo info)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                foreach (var coreInfo in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos())
                {
                    info.DeviceCoreInfos.Add(new DeviceCoreInfo(coreInfo));
                }
            }

            info.Save(saveDialog.FileName);
        }

        /// <summary>
        /// Modifies the item's own trigger condition objects and adds those same objects to the
        /// export item. Label addresses are replaced in the live conditions as well.
        /// </summary>
        private static void SetTriggerConditions(AlertAndEventItem alertandeventitem, ExportAlertAndEventItemInfo item)
        {
            foreach (var triggerCondition in alertandeventitem.TriggerConditionCollection)
            {
                if (triggerCondition.ConditionModel == AddressType.Bit)
                {
                    SetLabelAddressToNormalAddress(triggerCondition, triggerCondition.BitAddressInfo);
                }

                // For word conditions, the A value is converted too. The B value is converted only
                // when a relationship between A and B is set.
                if (triggerCondition.ConditionModel == AddressType.Word)
                {
                    SetLabelAddressToNormalAddress(triggerCondition, triggerCondition.WordAddressInfo);

                    SetNumberInfoVariable(triggerCondition.ConditionValue.AValue);
                    if (triggerCondition.ConditionValue.RelationshipAB != RelationshipType.None)
                    {
                        SetNumberInfoVariable(triggerCondition.ConditionValue.BValue);
                    }
                }

                item.TriggerConditions.Add(triggerCondition);
            }
        }

        /// <summary>
        /// The label is converted for the main address and, if it uses one, for its referenced
        /// address. The reference's AddressLabelIsVisible flag is copied from the source reference.
        /// The result is then loaded back into the condition for its current condition model.
        /// </summary>
        private static void SetLabelAddressToNormalAddress(GraphicsVisibilityConditionInfo triggerCondition, AddressInfo addressinfo)
        {
            var labelAddress = ConvertAddressLabelToAddressInfo(addressinfo);
            labelAddress.UseAddressReferenceIsVisible = true;
            labelAddress.AddressLabelIsVisible = true;

            if (addressinfo.UseAddressReference)
            {
                labelAddress.AddressReference = ConvertAddressLabelToAddressInfo(addressinfo.AddressReference);
                labelAddress.UseAddressReference = true;
                labelAddress.AddressReference.AddressLabelIsVisible = addressinfo.AddressReference.AddressLabelIsVisible;
            }

            triggerCondition.LoadAddressProperty(labelAddress, triggerCondition.ConditionModel);
        }

        /// <summary>
        /// Only variable number values carry an address. Other number types are left unchanged.
        /// </summary>
        private static void SetNumberInfoVariable(NumberInfo numberInfo)
        {
            if (numberInfo.Type == NumberType.Variable)
            {
                var addressinfo = ConvertAddressLabelToAddressInfo(numberInfo.Variable);
                addressinfo.UseAddressReferenceIsVisible = true;
                addressinfo.AddressLabelIsVisible = true;

                if (numberInfo.Variable.UseAddressReference)
                {
                    addressinfo.AddressReference = ConvertAddressLabelToAddressInfo(numberInfo.Variable.AddressReference);
                    addressinfo.UseAddressReference = true;
                    addressinfo.AddressReference.AddressLabelIsVisible = numberInfo.Variable.AddressReference.AddressLabelIsVisible;
                }
                numberInfo.LoadAddressProperty(addressinfo);
            }
        }

        /// <summary>
        /// A label address is replaced by a new child AddressInfo fetched from what the address
        /// label service returns for its label id. Non-label addresses, or any address when no
        /// project is open, come back as the same instance.
        /// </summary>
        private static AddressInfo ConvertAddressLabelToAddressInfo(AddressInfo addressInfo)
        {
            if (addressInfo.IsLabelAddress && HmiServices.ProjectService.CurrentProject != null)
            {
                return AddressInfo.FetchAsChild(HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByLableId(addressInfo.AddressLabelId));
            }
            return addressInfo;
        }

        /// <summary>
        /// For items using the text library, each label text whose Key equals index + 1 takes the
        /// library text at that index. With three library texts, key 2 gets texts[1], and a key of
        /// 0 or 4 keeps its own value.
        /// </summary>
        private static void SetExportedLableTexts(AlertAndEventItem alertandeventitem, ExportAlertAndEventItemInfo item)
        {
            foreach (var lableTextInfo in alertandeventitem.LableTextCollection)
            {
                if (alertandeventitem.UsingType == TextUsingType.TextLib && HmiServices.ProjectService.CurrentProject != null)
                {
                    // The library texts are fetched again for every label text in the collection,
                    // because the call sits inside the outer loop.
                    var texts = HmiServices.ProjectService.CurrentProject.Services.TextLibService.GetLanguageTextsByTextItemGuid(alertandeventitem.TextItemID, alertandeventitem.TextItemStatusID).ToList();
                    for (int languageKey = 0; languageKey < texts.Count; languageKey++)
                    {
                        if (lableTextInfo.Key == languageKey + 1)
                        {
                            lableTextInfo.Value = texts[languageKey];
                        }
                    }
                }
                // The same label text objects are added to the export item, so library values also
                // overwrite the source item's texts.
                item.LableTextCollection.Add(lableTextInfo);
            }
        }
    }
}
