/*
 * Exports alarm and event items to an .xls workbook built with NPOI's HSSF model, alongside a
 * companion .cfg file written by AlertAndEventExportImportCfg. Export first runs VaildExport,
 * which blocks the export if any item is invalid and removes items bound to recipe devices from
 * the caller's list. It then asks for a target path, confirms any overwrite, and writes the .cfg
 * and the workbook under a wait dialog. ExportModules creates one sheet per module and hands each
 * to a writer. Each writer maps items to row objects for ExcelHelper.ExportExcel, then locks
 * columns and adds dropdown lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Controls;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.HMI.Window;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// Alert and Event  导出 excel帮助类
    /// </summary>
    public class AlertAndEventExportExcelHelper
    {
        /// <summary>
        /// 导出 excel
        /// </summary>
        /// <param name="modules"></param>
        /// <param name="items"></param>
        public static void Export([NotNull] IList<AlertAndEventExportModule> modules,[NotNull] IList<AlertAndEventItem> items)
        {
            // VaildExport removes recipe-device items from this same list, so items.Count used in
            // the success message afterwards counts only what was exported.
            int ignoreCount;
            // A false result means a dialog listing invalid items has already been shown, so
            // nothing is written.
            if (!VaildExport(items, out ignoreCount))
            {
                return;
            }

            // Proposes a default .xls path built around the "_AlarmAndEventLib_" token; the user
            // can change it in the dialog.
            var defaultName = FilePathHelper.GetDefaultExportPath("_AlarmAndEventLib_", ".xls");
            var saveDialog = FileDialogHelper.SaveFileDialog(defaultName, "*.xls", "xls files|*.xls", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            // ShowDialog returns a nullable bool, so both false and null (dialog dismissed) stop
            // the export here.
            var result = saveDialog.ShowDialog();
            if (result != true)
            {
                return;
            }

            // An empty file name skips the whole write and the success dialog without any message.
            if (!string.IsNullOrEmpty(saveDialog.FileName))
            {
                //判断文件是否存在 是否要覆盖
                var fileInfoList = new FileInfo(saveDialog.FileName).Directory
                        ?.GetFiles("*.xls", SearchOption.TopDirectoryOnly);
                // The match compares full paths, ignoring letter case, among the top-level .xls
                // files in the target folder, so an existing file whose name differs only in case
                // is also reported before FileMode.Create below overwrites it.
                if (fileInfoList != null && fileInfoList.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    // Declining the overwrite prompt returns before either the .cfg or the .xls
                    // file is touched.
                    if (!MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    {
                        return;
                    }
                }
                // The .cfg file is produced by a separate helper from the same item list, so both
                // files describe the same filtered items.
                var fileHelper = new AlertAndEventExportImportCfg();
                try
                {
                    // The wait dialog is disposed when this using block ends, including when an
                    // exception escapes to the catch blocks below.
                    using (var monitor = AsynchronousWaitDialog
                        .ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Exporting}")))
                    {
                        // Progress stays NaN for the whole write and is set to 1 only after the
                        // workbook has been saved and closed.
                        monitor.Progress = Double.NaN;

                        // The .cfg path comes from replacing ".xls" in the chosen name, e.g.
                        // "D:\proj\Alarm.xls" becomes "D:\proj\Alarm.cfg". String.Replace changes
                        // every occurrence, including any ".xls" inside a folder name. The .cfg is
                        // written before the workbook is built, so a later failure can leave a
                        // .cfg with no matching .xls.
                        fileHelper.Export(saveDialog.FileName.Replace(".xls", ".cfg"), items);
                        var workBook = new HSSFWorkbook();
                        // The whole workbook is built in memory before the file stream is opened,
                        // so an error while building sheets leaves any existing .xls unchanged.
                        ExportModules(modules, items, workBook);
                        //保存
                        using (FileStream fs = new FileStream(saveDialog.FileName, System.IO.FileMode.Create))
                        {
                            // The stream was opened with FileMode.Create, which truncates an
                            // existing file before the workbook bytes are written.
                            workBook.Write(fs);
                        }
                        workBook.Close();
                        monitor.Progress = 1;
                    }
                }
                catch (IOException)
                {
                    // IOException is caught ahead of the general handler, as C# requires, because
                    // it derives from Exception. It gets a fixed localized message instead of the
                    // raw exception text.
                    ShowErrorMessage(new List<string> { StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}")});
                    return;
                }
                catch (Exception ex)
                {
                    // Any other failure, including an Enum.Parse error from ExportModules, is
                    // shown with its own message and the success dialog is skipped.
                    ShowErrorMessage(new List<string> { ex.Message });
                    return;
                }
                var windowManager = IoC.Get<IWindowManager>();
                // The extra note line is added only when at least one item was dropped for
                // referencing a recipe device; otherwise an empty string is passed.
                var ignoreMessage = ignoreCount > 0 ? StringParser.Parse("${res:AddressLabel_Import_RecipeDevice}"):string.Empty;
                // The success text is formatted with the exported count and the ignored count. For
                // example, 10 items passed in with 2 removed gives 8 and 2. The chosen file name
                // is also passed to the dialog.
                var vm = new ImportExportMessageBoxViewModel(new List<string> { string.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), items.Count,ignoreCount),ignoreMessage}, saveDialog.FileName,false);
                windowManager.ShowDialog(vm
                , null, WindowManagerSettings.DefaultShowDialogSettings);
            }
        }

        /// <summary>
        /// 导出前的合法性检查
        /// </summary>
        /// <param name="items"></param>
        /// <param name="ignoreCount"></param>
        /// <returns></returns>
        public static bool VaildExport([NotNull] IList<AlertAndEventItem> items, out int ignoreCount)
        {
            // Collects every device of the current project whose type is Recipe; items writing to
            // any of these devices are excluded from the export.
            var recipeDevice = new List<IDeviceCoreInfo>(HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos()
                .Where(p => p.DeviceType == DeviceType.Recipe));
            // Holds the SN of each invalid item so they can be listed together in one dialog.
            List<int> wrongItemList = new List<int>();
            // ignoreCount counts removed items. It is set even when the method later returns
            // false, and the list has already been shortened by then.
            ignoreCount = 0;
            for (int i = 0; i < items.Count; i++)
            {
                // Invalid items are recorded but left in the list, and their addresses are not
                // checked.
                if (!items[i].IsValid)
                {
                    wrongItemList.Add(items[i].SN);
                    continue;
                }
                // Each valid item's addresses are checked against the recipe devices; one match is
                // enough to drop the item.
                var address = AddressValidHepler.GetItemAddress(items[i]);
                foreach (var writableAddress in address)
                {
                    if (recipeDevice.Any(p => p.Id == writableAddress.DeviceId))
                    {
                        // Removing in place shifts later items down one index. The i-- keeps the
                        // next item from being skipped. For example, with [A,B,C] and B removed at
                        // i=1, i drops to 0 and the loop's i++ brings it back to 1, which is now
                        // C.
                        items.RemoveAt(i);
                        ignoreCount ++;
                        i--;
                        // Stops checking the remaining addresses so an item is removed and counted
                        // only once.
                        break;
                    }
                }
            }

            // Any invalid item blocks the whole export; the dialog lists their SNs joined by
            // commas, e.g. "3,7".
            if (wrongItemList.Count > 0)
            {
                var windowManager = IoC.Get<IWindowManager>();
                var vm = new ImportExportMessageBoxViewModel(new List<string> { string.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportFailed}"), string.Join(",", wrongItemList))});
                windowManager.ShowDialog(vm
                    , null, WindowManagerSettings.DefaultShowDialogSettings);
                return false;
            }

            return true;
        }

        #region 导出模块

        /// <summary>
        /// Dispatches each requested module to its sheet writer in the order of the modules list,
        /// which sets the sheet order in the workbook.
        /// </summary>
        private static void ExportModules([NotNull]IList<AlertAndEventExportModule> modules, [NotNull]IList<AlertAndEventItem> items,HSSFWorkbook workBook)
        {
            foreach (var module in modules)
            {
                // ModuleName must match an AlertAndEventModuleType member name exactly (Enum.Parse
                // is case-sensitive by default). Otherwise Enum.Parse throws, and Export's general
                // catch reports it.
                var moduleType = (AlertAndEventModuleType)Enum.Parse(typeof(AlertAndEventModuleType), module.ModuleName);
                ISheet sheet = null;
                // Trigger conditions need three sheets with numbered names, so their writer
                // creates them itself; every other module type gets exactly one sheet here.
                if (moduleType != AlertAndEventModuleType.TriggerCondition)
                {
                    // Sheet name is DisplayName, an underscore, then ModuleName.
                    sheet = workBook.CreateSheet(module.DisplayName + "_" + module.ModuleName);
                }

                switch (moduleType)
                {
                    case AlertAndEventModuleType.Group:
                        ExportGroupModule(items, sheet);
                        break;
                    case AlertAndEventModuleType.TriggerCondition:
                        ExportTriggerConditionModule(items, workBook, module);
                        break;
                    case AlertAndEventModuleType.WordAndRecord:
                        ExportWordAndRecord(items, sheet);
                        break;
                    case AlertAndEventModuleType.Voice:
                        ExportVoiceModule(items, sheet);
                        break;
                    case AlertAndEventModuleType.Triggering:
                        ExportTriggeringModule(items, sheet);
                        break;
                    case AlertAndEventModuleType.Confirming:
                        ExportConfirmingModule(items, sheet);
                        break;
                    case AlertAndEventModuleType.Recovering:
                        ExportRecoveringModule(items, sheet);
                        break;
                    // A type with no case here still leaves the empty sheet created above in the
                    // workbook.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one row per item with its Id, group serial id and urgency level text.
        /// </summary>
        private static void ExportGroupModule(IList<AlertAndEventItem> items,  ISheet sheet)
        {
            ExcelHelper.ExportExcel<AlertAndEventGroupInfo>(items.Select(item => new AlertAndEventGroupInfo
            {
                Id = item.Id.ToString(),
                GroupId = item.GroupSerialId,
                UrgencyLevel = item.UrgencyLevelType.ToString()
            }).ToList(), sheet);

            // Column 0 gets the disabled style, and column 3 gets a dropdown of the UrgencyType
            // names.
            ExcelHelper.SetCellDisableStyle(sheet,0);
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(UrgencyType)), 3);
        }

        /// <summary>
        /// Writes up to three trigger conditions per item, each on its own sheet, with one row per
        /// item in the same order on every sheet.
        /// </summary>
        private static void ExportTriggerConditionModule(IList<AlertAndEventItem> items, HSSFWorkbook workBook, AlertAndEventExportModule module)
        {
            //需要创建3张表格
            for (int i = 1; i <= 3; i++)
            {
                // Sheet names carry the index on both parts, e.g. DisplayName2_ModuleName2 for the
                // second condition.
                ISheet sheet = workBook.CreateSheet(module.DisplayName + i + "_" + module.ModuleName + i);
                var exportDataList = new List<AlertAndEventTriggerConditionInfo>();
                //构建数据
                foreach (var item in items)
                {
                    var triggerData = new AlertAndEventTriggerConditionInfo();
                    triggerData.Sn = item.SN;
                    triggerData.Id = item.Id.ToString();
                    // Only condition i-1 goes on sheet i, so only the first three conditions of an
                    // item are written. An item with two conditions fills sheets 1 and 2 and gets
                    // an Sn/Id-only row on sheet 3.
                    if (item.TriggerConditionCollection.Count >= i)
                    {
                        var condition = item.TriggerConditionCollection[i - 1];
                        // A null LogicType is written as an empty cell rather than a name.
                        triggerData.Type = condition.LogicType == null
                            ? string.Empty
                            : condition.LogicType.ToString();
                        triggerData.ConditionMode = condition.ConditionModel.ToString();
                        // Bit conditions write the bit address and an ON/OFF state; every other
                        // ConditionModel value takes the word branch with its A and B operands.
                        if (condition.ConditionModel == AddressType.Bit)
                        {
                            triggerData.IsBitIndex = condition.BitAddressInfo.UseByteReference ? "Yes" : "No";
                            triggerData.Device = condition.BitAddressInfo.DeviceInfo.Name;
                            triggerData.RegisterName = condition.BitAddressInfo.RegName;
                            triggerData.Station = condition.BitAddressInfo.StationNO;
                            triggerData.MainAddress = condition.BitAddressInfo.MainAddress;
                            triggerData.SubAddress = condition.BitAddressInfo.SubAddress;
                            triggerData.BlockAddressIndex = condition.BitAddressInfo.SubAddressIndex;
                            triggerData.IndexAddressOffset = condition.BitAddressInfo.Offset;
                            triggerData.BitCondition = condition.IsConditionOn ? "ON" : "OFF";
                        }
                        else
                        {
                            triggerData.Device = condition.WordAddressInfo.DeviceInfo.Name;
                            triggerData.RegisterName = condition.WordAddressInfo.RegName;
                            triggerData.Station = condition.WordAddressInfo.StationNO;
                            triggerData.MainAddress = condition.WordAddressInfo.MainAddress;
                            triggerData.SubAddress = condition.WordAddressInfo.SubAddress;
                            triggerData.BlockAddressIndex = condition.WordAddressInfo.SubAddressIndex;
                            triggerData.IndexAddressOffset = condition.WordAddressInfo.Offset;
                            // Any A type other than Variable falls to the else branch below and
                            // writes ConstantA.
                            triggerData.IsConstantA = condition.ConditionValue.AValue.Type == NumberType.Constant
                                ? "Yes"
                                : "No";
                            if (condition.ConditionValue.AValue.Type == NumberType.Variable)
                            {
                                var addressInfo = condition.ConditionValue.AValue.Variable;
                                triggerData.ConditionADevice = addressInfo.DeviceInfo.Name;
                                triggerData.ConditionARegisterName = addressInfo.RegName;
                                triggerData.ConditionAStation = addressInfo.StationNO;
                                triggerData.ConditionAMainAddress = addressInfo.MainAddress;
                                triggerData.ConditionASubAddress = addressInfo.SubAddress;
                                triggerData.ConditionABlockAddressIndex = addressInfo.SubAddressIndex;
                                triggerData.ConditionAIndexAddressOffset = addressInfo.Offset;
                            }
                            else
                            {
                                triggerData.ConstantA = condition.ConditionValue.AValue.Constant;
                            }
                            triggerData.Logic = condition.ConditionValue.RelationshipAB.ToString();
                            // Operand B is filled only when a relationship is set; with
                            // RelationshipType.None the B columns stay empty.
                            if (condition.ConditionValue.RelationshipAB != RelationshipType.None)
                            {
                                triggerData.IsConstantB = condition.ConditionValue.BValue.Type ==
                                                          NumberType.Constant
                                    ? "Yes"
                                    : "No";
                                if (condition.ConditionValue.BValue.Type == NumberType.Variable)
                                {
                                    var addressInfo = condition.ConditionValue.BValue.Variable;
                                    triggerData.ConditionBDevice = addressInfo.DeviceInfo.Name;
                                    triggerData.ConditionBRegisterName = addressInfo.RegName;
                                    triggerData.ConditionBStation = addressInfo.StationNO;
                                    triggerData.ConditionBMainAddress = addressInfo.MainAddress;
                                    triggerData.ConditionBSubAddress = addressInfo.SubAddress;
                                    triggerData.ConditionBBlockAddressIndex = addressInfo.SubAddressIndex;
                                    triggerData.ConditionBIndexAddressOffset = addressInfo.Offset;
                                }
                                else
                                {
                                    triggerData.ConstantB = condition.ConditionValue.BValue.Constant;
                                }
                            }
                        }
                        // Rows with and without a condition at this index are both added, so each
                        // sheet has exactly items.Count rows.
                        exportDataList.Add(triggerData);
                    }
                    else
                    {
                        //补齐其他空数据
                        exportDataList.Add(triggerData);
                    }
                }
                ExcelHelper.ExportExcel<AlertAndEventTriggerConditionInfo>(exportDataList, sheet);
                // Column 2 gets the disabled style only on the first of the three sheets; the
                // other locked columns and dropdowns are the same on all three.
                if (i == 1)
                {
                    ExcelHelper.SetCellDisableStyle(sheet, 2);
                }
                // Columns 0, 6, 7, 15, 16, 25 and 26 get the disabled style on every
                // trigger-condition sheet.
                ExcelHelper.SetCellDisableStyle(sheet, 0);
                ExcelHelper.SetCellDisableStyle(sheet, 6);
                ExcelHelper.SetCellDisableStyle(sheet, 7);
                ExcelHelper.SetCellDisableStyle(sheet, 15);
                ExcelHelper.SetCellDisableStyle(sheet, 16);
                ExcelHelper.SetCellDisableStyle(sheet, 25);
                ExcelHelper.SetCellDisableStyle(sheet, 26);

                // Dropdowns list enum names: LogicType at column 2, AddressType at 3, StatusType
                // at 4, RelationshipType at 22, and ConfirmType at 5, 13 and 23.
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(LogicType)), 2);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(AddressType)), 3);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(StatusType)), 4);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 5);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 13);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(RelationshipType)), 22);
                ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 23);
            }
        }

        /// <summary>
        /// Writes buzzer and duration settings per item.
        /// </summary>
        private static void ExportVoiceModule(IList<AlertAndEventItem> items, ISheet sheet)
        {
            // IsOverTime is the inverse of IsSustain, so a sustained item is written as "No".
            ExcelHelper.ExportExcel<AlertAndEventVoiceInfo>(items.Select(item => new AlertAndEventVoiceInfo
            {
                Id = item.Id.ToString(),
                IsBuzzer = item.IsBuzzer ? "Yes" : "No",
                IsOverTime = !item.IsSustain ? "Yes" : "No",
                Duration = item.Duration
            }).ToList(), sheet);
            ExcelHelper.SetCellDisableStyle(sheet,0);
            // Columns 2 and 3 both get ConfirmType dropdowns, and column 0 is disabled.
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 2);
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 3);
        }

        /// <summary>
        /// Writes up to eight language texts, columns A to H, per item. They come either from the
        /// project text library or from the item's own label texts, depending on UsingType.
        /// </summary>
        private static void ExportWordAndRecord(IList<AlertAndEventItem> items, ISheet sheet)
        {
            var exportDataList = new List<AlertAndEventWordAndRecordInfo>();
            foreach (var alertAndEventItem in items)
            {
                var textData = new AlertAndEventWordAndRecordInfo
                {
                    Id = alertAndEventItem.Id.ToString()
                };
                //判断当文本库引用还是用户自定义
                if (alertAndEventItem.UsingType == TextUsingType.TextLib)
                {
                    //文本库
                    var list = HmiServices.ProjectService.CurrentProject.Services.TextLibService.GetLanguageTextsByTextItemGuid(alertAndEventItem.TextItemID, alertAndEventItem.TextItemStatusID)?.ToList();
                    // Positions past the end of the list become empty strings. For example, three
                    // texts fill A to C and leave D to H blank; texts beyond the eighth are not
                    // written.
                    textData.LanguageTextA = list != null && list.Count > 0 ? list[0] : string.Empty;
                    textData.LanguageTextB = list != null && list.Count > 1 ? list[1] : string.Empty;
                    textData.LanguageTextC = list != null && list.Count > 2 ? list[2] : string.Empty;
                    textData.LanguageTextD = list != null && list.Count > 3 ? list[3] : string.Empty;
                    textData.LanguageTextE = list != null && list.Count > 4 ? list[4] : string.Empty;
                    textData.LanguageTextF = list != null && list.Count > 5 ? list[5] : string.Empty;
                    textData.LanguageTextG = list != null && list.Count > 6 ? list[6] : string.Empty;
                    textData.LanguageTextH = list != null && list.Count > 7 ? list[7] : string.Empty;
                }
                else
                {
                    // Custom texts come from LableTextCollection by position with the same
                    // empty-string padding; a null collection yields eight empty cells.
                    textData.LanguageTextA = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 0
                        ? alertAndEventItem.LableTextCollection[0].Value
                        : string.Empty;
                    textData.LanguageTextB = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 1
                        ? alertAndEventItem.LableTextCollection[1].Value
                        : string.Empty;
                    textData.LanguageTextC = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 2
                        ? alertAndEventItem.LableTextCollection[2].Value
                        : string.Empty;
                    textData.LanguageTextD = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 3
                        ? alertAndEventItem.LableTextCollection[3].Value
                        : string.Empty;
                    textData.LanguageTextE = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 4
                        ? alertAndEventItem.LableTextCollection[4].Value
                        : string.Empty;
                    textData.LanguageTextF = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 5
                        ? alertAndEventItem.LableTextCollection[5].Value
                        : string.Empty;
                    textData.LanguageTextG = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 6
                        ? alertAndEventItem.LableTextCollection[6].Value
                        : string.Empty;
                    textData.LanguageTextH = alertAndEventItem.LableTextCollection != null && alertAndEventItem.LableTextCollection.Count > 7
                        ? alertAndEventItem.LableTextCollection[7].Value
                        : string.Empty;
                }
                exportDataList.Add(textData);
            }
            ExcelHelper.ExportExcel(exportDataList.ToList(), sheet);

            ExcelHelper.SetCellDisableStyle(sheet, 0);
        }

        /// <summary>
        /// Writes each item's BeforeAction. The Confirming and Recovering writers below do the same
        /// with AfterAction and RestoreAction, sharing ExportActionModule and SetActionSheetStyle,
        /// so all three sheets have the same layout.
        /// </summary>
        private static void ExportTriggeringModule(IList<AlertAndEventItem> items, ISheet sheet)
        {
            var list = new List<AlertAndEventActionInfo>();
            foreach (var alertAndEventItem in items)
            {
                var result = ExportActionModule(alertAndEventItem.BeforeAction);
                // Id is set after the shared row builder, which leaves it unset.
                result.Id = alertAndEventItem.Id.ToString();
                list.Add(result);
            }
            ExcelHelper.ExportExcel(list.ToList(), sheet);
            SetActionSheetStyle(sheet);
        }

        private static void ExportConfirmingModule(IList<AlertAndEventItem> items, ISheet sheet)
        {
            var list = new List<AlertAndEventActionInfo>();
            foreach (var alertAndEventItem in items)
            {
                var result = ExportActionModule(alertAndEventItem.AfterAction);
                result.Id = alertAndEventItem.Id.ToString();
                list.Add(result);
            }
            ExcelHelper.ExportExcel(list.ToList(), sheet);

            SetActionSheetStyle(sheet);
        }

        private static void ExportRecoveringModule(IList<AlertAndEventItem> items, ISheet sheet)
        {
            var list = new List<AlertAndEventActionInfo>();
            foreach (var alertAndEventItem in items)
            {
                var result = ExportActionModule(alertAndEventItem.RestoreAction);
                result.Id = alertAndEventItem.Id.ToString();
                list.Add(result);
            }
            ExcelHelper.ExportExcel(list.ToList(), sheet);
            SetActionSheetStyle(sheet);
        }

        /// <summary>
        /// Builds one action row. The macro and popup window cells are filled only when enabled.
        /// The bit and word sections are independent, so an action can fill both, either or
        /// neither.
        /// </summary>
        private static AlertAndEventActionInfo ExportActionModule(AlertAndEventAction action)
        {
            var result = new AlertAndEventActionInfo();
            // The macro is written by name from the project's macro service, not by MacroID.
            result.Macro = action.IsMacro ? HmiServices.ProjectService.CurrentProject.Services.MacroService.GetMacroName(action.MacroID) : string.Empty;
            // The popup window text is looked up by WindowId in the Basic window numbering
            // collection.
            result.PopupWindow = action.IsPopupWindow ? WindowsNumberCollection.Fetch(WindowType.Basic).Value(action.WindowId) : string.Empty;
            result.IsBitAddress = action.IsBitAddr ? "Yes" : "No";
            if (action.IsBitAddr)
            {
                // The bit address cells are filled only when IsBitAddr is set; otherwise they stay
                // empty while IsBitAddress reads "No".
                result.BitCondition = action.BitValue.ToString();
                result.IsBitIndex = action.BitAddress.UseByteReference ? "Yes" : "No";
                result.BitDevice = action.BitAddress.DeviceInfo.Name;
                result.BitRegisterName = action.BitAddress.RegName;
                result.BitStation = action.BitAddress.StationNO;
                result.BitMainAddress = action.BitAddress.MainAddress;
                result.BitSubAddress = action.BitAddress.SubAddress;
                result.BitBlockAddressIndex = action.BitAddress.SubAddressIndex;
                result.BitIndexAddressOffset = action.BitAddress.Offset;
            }
            result.IsWordAddress = action.IsWordAddr ? "Yes" : "No";
            if (action.IsWordAddr)
            {
                // The word value and word address are copied only when IsWordAddr is set.
                result.WordCondition = action.WordValue;
                result.WordDevice = action.WordAddress.DeviceInfo.Name;
                result.WordRegisterName = action.WordAddress.RegName;
                result.WordStation = action.WordAddress.StationNO;
                result.WordMainAddress = action.WordAddress.MainAddress;
                result.WordSubAddress = action.WordAddress.SubAddress;
                result.WordBlockAddressIndex = action.WordAddress.SubAddressIndex;
                result.WordIndexAddressOffset = action.WordAddress.Offset;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Used by all three action sheets. It disables columns 0, 2, 3, 6, 8, 9, 17 and 18, adds a
        /// StatusType dropdown at column 5, and adds ConfirmType dropdowns at columns 4, 7 and 15.
        /// </summary>
        private static void SetActionSheetStyle(ISheet sheet)
        {
            ExcelHelper.SetCellDisableStyle(sheet, 0);
            ExcelHelper.SetCellDisableStyle(sheet, 2);
            ExcelHelper.SetCellDisableStyle(sheet, 3);
            ExcelHelper.SetCellDisableStyle(sheet, 6);
            ExcelHelper.SetCellDisableStyle(sheet, 8);
            ExcelHelper.SetCellDisableStyle(sheet, 9);
            ExcelHelper.SetCellDisableStyle(sheet, 17);
            ExcelHelper.SetCellDisableStyle(sheet, 18);

            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 4);
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(StatusType)), 5);
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 7);
            ExcelHelper.SetCombox(sheet, Enum.GetNames(typeof(ConfirmType)), 15);
        }

        /// <summary>
        /// Shows the given messages in the shared import/export message box as a modal dialog.
        /// </summary>
        private static void ShowErrorMessage(List<string> errorMessageList)
        {
            var windowManager = IoC.Get<IWindowManager>();
            var vm = new ImportExportMessageBoxViewModel(errorMessageList);
            windowManager.ShowDialog(vm
                , null, WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
