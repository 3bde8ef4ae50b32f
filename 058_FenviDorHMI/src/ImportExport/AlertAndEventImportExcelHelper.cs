/*
 * Imports alert and event items in two stages: a configuration file chosen in a dialog supplies
 * candidate items, and an optional Excel workbook then updates existing items or adds candidates
 * sheet by sheet. Import drives the flow, and ImportExcel opens the workbook, checks sheet order
 * with ValidSheet, parses each recognized sheet into row models in ValidExcel, and applies them
 * through HandleExcel and the per-sheet Handle methods. Parsing and applying share instance state:
 * parsed rows per sheet, IDs of rows with bad cells, collected messages, and add and modify
 * counters. Rows are matched to items by the text of the item's Guid in column 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using Reversible;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.IO;
using Torvoto.Obdetor.Commons.Collections;
using IoC = Caliburn.Micro.IoC;
using IWindowManager = Caliburn.Micro.IWindowManager;

namespace FenviDor.HMI.ImportExport {
    public class AlertAndEventImportExcelHelper {
        /// <summary>
        /// Parsed rows keyed by the recognized sheet name ("Group", "Voice", "TriggerCondition1"
        /// and so on); ValidExcel fills it and HandleExcel walks it.
        /// </summary>
        private readonly Dictionary<string, List<IModuleBaseInfo>> _dicInfo = new Dictionary<string, List<IModuleBaseInfo>>();
        /// <summary>
        /// Column-0 IDs of rows that had an invalid cell in any sheet; FilterDicInfo drops these
        /// IDs from every sheet, so one bad cell excludes the whole item.
        /// </summary>
        private readonly IList<string> _errorRowList = new List<string>();
        /// <summary>
        /// Messages collected while importing; dialogs show them, and the list is cleared whenever
        /// the user chooses to skip the reported problems.
        /// </summary>
        private readonly List<string> _errorMessageList = new List<string>();
        /// <summary>
        /// Guids of items copied from the configuration file into the collection, recorded only
        /// while the first sheet is applied so each new item is counted once; ChangeId later gives
        /// them fresh Guids.
        /// </summary>
        private readonly List<Guid> _addItems = new List<Guid>();
        private IWorkbook _workbook;
        /// <summary>
        /// Target collection that existing rows update and new rows are added to.
        /// </summary>
        private AlertAndEventItemCollection _models;
        /// <summary>
        /// Items read from the configuration file; a spreadsheet row is accepted only if its ID
        /// matches one of these, and new items are taken from here.
        /// </summary>
        private IList<AlertAndEventItem> _cfgModels;
        /// <summary>
        /// True only while HandleExcel applies the first sheet it enumerates, so add and modify
        /// counts are taken from one sheet only.
        /// </summary>
        private bool _isFirstSheet = true;
        /// <summary>
        /// Sum of loaded, failed and ignored configuration entries; the error count in the final
        /// report is derived from it.
        /// </summary>
        private int _totalCount;
        private int _errorCount;
        private int _modifyCount;

        /// <summary>
        /// Returns true when items were imported, false when the dialog is cancelled, the
        /// configuration file fails, or the user declines to go on after errors.
        /// </summary>
        public bool Import([NotNull] AlertAndEventItemCollection models) {
            var view = new AlertAndEventImportViewModel {
                DisplayName = StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ImportAlertAndEvnet}")
            };
            var alertAndEventCfg = new AlertAndEventExportImportCfg();
            // Only a dialog result of true continues; a false or null result ends with false and
            // nothing imported.
            var result = IoC.Get<IWindowManager>().ShowDialog(view, null, WindowManagerSettings.GetNoResizeDialogSettings(550d, 150d, false, false));
            if (result == true) {
                var failedList = new List<IAddress>();
                IEnumerable<DeviceCoreInfoDto> il = null;
                _models = models;
                // Loads the candidate items and reports failed addresses, ignored entries and
                // failed entries through the out and ref arguments used in the messages below.
                _cfgModels = alertAndEventCfg.Import(view.CfgFilePath, out var isCfgFileError, failedList, out var ignoreCount, out var failedCount, ref il);
                // Import continues only when this flag comes back true; otherwise the else path
                // logs the configuration error message and returns false.
                if (isCfgFileError) {
                    // Example: 8 loaded, 1 failed, 1 ignored gives a total of 10, which
                    // ImportExcel later splits into added, modified and errors.
                    _totalCount = failedCount + ignoreCount + _cfgModels.Count;
                    if (view.IsImportExcel) {
                        // Any failed or ignored configuration entry first asks the user; choosing
                        // Skip clears the summary so it does not make ValidExcel report failure,
                        // and any other answer cancels.
                        if (failedList.Count > 0 || ignoreCount > 0) {
                            _errorMessageList.Add(String.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_CfgImportMessage}"), _cfgModels.Count, failedCount, ignoreCount));
                            _errorMessageList.AddRange(alertAndEventCfg.GetFailedMessage(failedList, il).ToList());
                            _errorMessageList.Add(alertAndEventCfg.GetIgnoreMessage(ignoreCount));
                            if (ShowConfirmMessage() == EnumAddressLableMsgBoxResult.Skip) {
                                _errorMessageList.Clear();
                                return ImportExcel(view.ExcelFilePath);
                            }
                            return false;
                        }
                        return ImportExcel(view.ExcelFilePath);
                    }
                    // Without Excel, the configuration items are applied directly through Handle
                    // and a report of the counts is shown.
                    var message = alertAndEventCfg.GetImportReportMessage(_cfgModels.Count, ignoreCount, failedCount, failedList, il).ToList();
                    alertAndEventCfg.Handle(_cfgModels, models);
                    _cfgModels.Clear();
                    var model = new ImportExportMessageBoxViewModel(message);
                    IoC.Get<IWindowManager>().ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings);
                    return true;
                }
                LogMessage(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_CfglError}"));
                var errMessageModel = new ImportExportMessageBoxViewModel(_errorMessageList);
                IoC.Get<IWindowManager>().ShowDialog(errMessageModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Opens the workbook and applies its sheets; returns false if the file cannot be read, the
        /// trigger condition sheets are out of order, or the user declines after validation errors.
        /// </summary>
        private bool ImportExcel(string fileName) {
            try {
                using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                    // Format is picked from the extension found in the name: "alarms.xlsx" opens
                    // as XSSF (OOXML); "alarms.xls" fails the first test and opens as HSSF (binary
                    // format).
                    if (fileName.IndexOf(".xlsx", StringComparison.Ordinal) > 0) {
                        _workbook = new XSSFWorkbook(fileStream);
                    } else if (fileName.IndexOf(".xls", StringComparison.Ordinal) > 0) {
                        _workbook = new HSSFWorkbook(fileStream);
                    }
                }
            } catch (IOException) {
                _errorMessageList.Add(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                ShowErrorMessage();
                return false;
            } catch (Exception e) {
                _errorMessageList.Add(e.Message);
                ShowErrorMessage();
                return false;
            }
            // Sheet order is checked before any parsing, and the list is cleared first so only the
            // sheet error message is shown.
            if (!ValidSheet()) {
                _errorMessageList.Clear();
                _errorMessageList.Add(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_SheetVaildError}"));
                ShowErrorMessage();
                return false;
            }
            // Cell errors collected during parsing are shown for confirmation; on Skip the rows
            // with bad cells are dropped by FilterDicInfo inside HandleExcel and the rest is still
            // applied.
            if (ValidExcel()) {
                HandleExcel();
            } else {
                if (ShowConfirmMessage() == EnumAddressLableMsgBoxResult.Skip) {
                    _errorMessageList.Clear();
                    HandleExcel();
                } else {
                    return false;
                }
            }
            // Rows neither added nor modified count as errors: a total of 10 with 6 added and 3
            // modified reports 1 error.
            _errorCount = _totalCount - _addItems.Count - _modifyCount;
            _errorMessageList.Add(String.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ImportSuccefully}"), _addItems.Count, _modifyCount, _errorCount));
            ShowErrorMessage();
            return true;
        }

        /// <summary>
        /// Parses every recognized sheet into row models and stores them in _dicInfo; returns false
        /// when any cell or ID error message was recorded.
        /// </summary>
        private bool ValidExcel() {
            var sheetList = GetSheetList();
            using (var context = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ValidExcel}"))) {
                var nowCount = 0;
                context.Progress = nowCount;
                foreach (var o in sheetList) {
                    // A sheet name of the form "prefix_Kind" is matched on the part after the
                    // first underscore, so "Alarm_Voice" is read as "Voice"; a name without an
                    // underscore is matched whole, and unrecognized names are skipped.
                    var sheetNameArr = o.SheetName.Split('_');
                    var sheetName = sheetNameArr.Length > 1 ? sheetNameArr[1] : o.SheetName;
                    switch (sheetName) {
                        case "Group":
                            var groupItems = GroupSheetToModuleInfo(o);
                            // Dictionary.Add throws on a key already present, so each kind of
                            // sheet may appear only once in the workbook.
                            _dicInfo.Add("Group", groupItems);
                            break;
                        case "TriggerCondition1":
                            // Only the first condition sheet passes true, making its logic type
                            // column mandatory; the second and third may leave it blank.
                            var condition1Items = TriggerConditionSheetToModuleInfo(o, true);
                            _dicInfo.Add("TriggerCondition1", condition1Items);
                            break;
                        case "TriggerCondition2":
                            var condition2Items = TriggerConditionSheetToModuleInfo(o);
                            _dicInfo.Add("TriggerCondition2", condition2Items);
                            break;
                        case "TriggerCondition3":
                            var condition3Items = TriggerConditionSheetToModuleInfo(o);
                            _dicInfo.Add("TriggerCondition3", condition3Items);
                            break;
                        case "WordAndRecord":
                            var wordAndRecordItems = WordAndRecordSheetToModuleInfo(o);
                            _dicInfo.Add("WordAndRecord", wordAndRecordItems);
                            break;
                        case "Voice":
                            var voiceItems = VoiceSheetToModuleInfo(o);
                            _dicInfo.Add("Voice", voiceItems);
                            break;
                        case "Triggering":
                            var triggeringItems = ActionSheetToModuleInfo(o);
                            _dicInfo.Add("Triggering", triggeringItems);
                            break;
                        case "Confirming":
                            var confirmingItems = ActionSheetToModuleInfo(o);
                            _dicInfo.Add("Confirming", confirmingItems);
                            break;
                        case "Recovering":
                            var recoveringItems = ActionSheetToModuleInfo(o);
                            _dicInfo.Add("Recovering", recoveringItems);
                            break;
                    }
                    nowCount++;
                    // Progress is a fraction of the sheet list: with 4 sheets it is 0.25 after the
                    // first and 1.0 after the last.
                    context.Progress = nowCount / (double)sheetList.Count;
                }
            }
            if (_errorMessageList.Count > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps only IDs present in every parsed sheet and not flagged as error rows, so all
        /// sheets end up describing the same set of items.
        /// </summary>
        private void FilterDicInfo() {
            var list = _dicInfo.Values.ToList();
            // When no sheet was parsed there is nothing to filter.
            if (list.Count == 0) {
                return;
            }
            // Starts from the first sheet's IDs and intersects with each further sheet: Group {a,
            // b, c} and Voice {a, c} leave {a, c}.
            var idList = list[0].Select(p => p.Id).ToList();
            for (var i = 1; i < list.Count; i++) {
                var listIndex = i;
                idList = idList.Where(t => list[listIndex].Any(p => p.Id == t)).ToList();
            }
            foreach (var key in _dicInfo.Keys) {
                for (var i = 0; i < _dicInfo[key].Count; i++) {
                    var t = _dicInfo[key][i];
                    if (!idList.Contains(t.Id)) {
                        // Stepping i back after removal re-examines the element that shifted into
                        // the current index.
                        _dicInfo[key].Remove(t);
                        i--;
                    }
                }
                // Error rows are removed from every sheet, not only the one where the bad cell was
                // found; an ID not present leaves FirstOrDefault null and the removal does
                // nothing.
                foreach (var id in _errorRowList) {
                    var moduleBaseInfo = _dicInfo[key].FirstOrDefault(p => p.Id == id);
                    _dicInfo[key].Remove(moduleBaseInfo);
                }
            }
        }

        /// <summary>
        /// Applies the filtered rows to the collection inside Transaction.SuppressRecording, then
        /// renames the newly added items.
        /// </summary>
        private void HandleExcel() {
            using (Transaction.SuppressRecording) {
                FilterDicInfo();
                _isFirstSheet = true;
                using (var context = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportExcel}"))) {
                    var nowCount = 0;
                    context.Progress = nowCount;
                    // The first sheet applied adds new items to the collection, so later sheets
                    // find them as existing entities and update them without counting them again.
                    foreach (var key in _dicInfo.Keys) {
                        var items = _dicInfo[key];
                        switch (key) {
                            case "Group":
                                HandleGroupModule(items);
                                break;
                            case "TriggerCondition1":
                                HandleTriggerConditionModule(items, 0);
                                break;
                            case "TriggerCondition2":
                                HandleTriggerConditionModule(items, 1);
                                break;
                            case "TriggerCondition3":
                                HandleTriggerConditionModule(items, 2);
                                break;
                            case "WordAndRecord":
                                HandleWordAndRecordModule(items);
                                break;
                            case "Voice":
                                HandleVoiceModule(items);
                                break;
                            case "Triggering":
                                HandleActionModule(items, key);
                                break;
                            case "Confirming":
                                HandleActionModule(items, key);
                                break;
                            case "Recovering":
                                HandleActionModule(items, key);
                                break;
                        }
                        nowCount++;
                        context.Progress = nowCount / (double)_dicInfo.Keys.Count;
                        _isFirstSheet = false;
                    }
                }
                // New items keep the Guid from the configuration file while sheets are applied so
                // every sheet can match them by ID; only afterwards do they get new Guids.
                ChangeId();
            }
        }

        /// <summary>
        ///     检查Excel Sheet是否合法
        /// </summary>
        /// <returns></returns>
        private bool ValidSheet() {
            // Condition sheets must appear in order 1, 2, 3 among the sheets: "TriggerCondition2"
            // before "TriggerCondition1", or without it, fails; other sheet names do not affect
            // the check.
            var sheetList = GetSheetList();
            var index = 1;
            foreach (var o in sheetList) {
                var sheetNameArr = o.SheetName.Split('_');
                var sheetName = sheetNameArr.Length > 1 ? sheetNameArr[1] : o.SheetName;
                switch (sheetName) {
                    case "TriggerCondition1":
                        if (index != 1) {
                            return false;
                        }
                        index++;
                        break;
                    case "TriggerCondition2":
                        if (index != 2) {
                            return false;
                        }
                        index++;
                        break;
                    case "TriggerCondition3":
                        if (index != 3) {
                            return false;
                        }
                        index++;
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns sheets whose last row index is above 0, that is with at least one row after the
        /// header row; empty and header-only sheets are left out.
        /// </summary>
        private List<ISheet> GetSheetList() {
            var list = new List<ISheet>();
            var sheetCount = _workbook.NumberOfSheets;
            for (var index = 0; index < sheetCount; ++index) {
                var sheetAt = _workbook.GetSheetAt(index);
                if (sheetAt.LastRowNum > 0) {
                    list.Add(sheetAt);
                }
            }
            return list;
        }

        /// <summary>
        /// Each data row needs a known ID in column 0; column 2 is the group number from 1 to 32
        /// and column 3 an UrgencyType name.
        /// </summary>
        private List<IModuleBaseInfo> GroupSheetToModuleInfo(ISheet sheet) {
            var list = new List<IModuleBaseInfo>();
            // Row FirstRowNum is the header, so parsing starts one row below; the same applies to
            // every sheet parser.
            for (var i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++) {
                var row = sheet.GetRow(i);
                if (row == null) {
                    continue;
                }
                // Blank IDs are skipped silently, unknown IDs are logged by ValidIdExist, and a
                // second row with the same ID in one sheet is logged and ignored.
                var model = new AlertAndEventGroupInfo() { Id = ValidIdExist(row) };
                if (String.IsNullOrEmpty(model.Id) || ValidIdRepeat(list, model.Id, row)) {
                    continue;
                }
                model.GroupId = CellToInt(row, 2, 1, 32);
                model.UrgencyLevel = CellToString(row, 3, Enum.GetNames(typeof(UrgencyType)));
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// Column 2 is the buzzer flag, column 3 the overtime flag, both ConfirmType names, and
        /// column 4 a duration of at least 1.
        /// </summary>
        private List<IModuleBaseInfo> VoiceSheetToModuleInfo(ISheet sheet) {
            var list = new List<IModuleBaseInfo>();
            for (var i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++) {
                var row = sheet.GetRow(i);
                if (row == null) {
                    continue;
                }
                var model = new AlertAndEventVoiceInfo() { Id = ValidIdExist(row) };
                if (String.IsNullOrEmpty(model.Id) || ValidIdRepeat(list, model.Id, row)) {
                    continue;
                }
                model.IsBuzzer = CellToString(row, 2, Enum.GetNames(typeof(ConfirmType)));
                model.IsOverTime = CellToString(row, 3, Enum.GetNames(typeof(ConfirmType)));
                model.Duration = CellToInt(row, 4, 1);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// Columns 2 to 9 hold up to eight label texts, read as raw text without validation; a
        /// missing cell gives an empty text.
        /// </summary>
        private List<IModuleBaseInfo> WordAndRecordSheetToModuleInfo(ISheet sheet) {
            var list = new List<IModuleBaseInfo>();
            for (var i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++) {
                var row = sheet.GetRow(i);
                if (row == null) {
                    continue;
                }
                var model = new AlertAndEventWordAndRecordInfo() { Id = ValidIdExist(row) };
                if (String.IsNullOrEmpty(model.Id) || ValidIdRepeat(list, model.Id, row)) {
                    continue;
                }
                model.LanguageTextA = CellToString(row, 2);
                model.LanguageTextB = CellToString(row, 3);
                model.LanguageTextC = CellToString(row, 4);
                model.LanguageTextD = CellToString(row, 5);
                model.LanguageTextE = CellToString(row, 6);
                model.LanguageTextF = CellToString(row, 7);
                model.LanguageTextG = CellToString(row, 8);
                model.LanguageTextH = CellToString(row, 9);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// Column 3 selects Bit or Word mode and columns 8 to 12 the address; Bit mode reads
        /// columns 4 and 5, Word mode reads operand A from 13 to 21, the relationship from 22 and
        /// operand B from 23 to 31.
        /// </summary>
        private List<IModuleBaseInfo> TriggerConditionSheetToModuleInfo(ISheet sheet, bool isFirstCondition = false) {
            List<IModuleBaseInfo> list = new List<IModuleBaseInfo>();
            for (var i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++) {
                var row = sheet.GetRow(i);
                if (row == null) {
                    continue;
                }
                var model = new AlertAndEventTriggerConditionInfo() { Id = ValidIdExist(row) };
                if (String.IsNullOrEmpty(model.Id) || ValidIdRepeat(list, model.Id, row)) {
                    continue;
                }
                if (!isFirstCondition) {
                    model.Type = CellToString(row, 2, Enum.GetNames(typeof(LogicType)), isCanNull: true);
                    //第二个、第三个条件类型可以为空
                    if (String.IsNullOrEmpty(model.Type)) {
                        list.Add(model);
                        continue;
                    }
                }
                model.ConditionMode = CellToString(row, 3, Enum.GetNames(typeof(AddressType)));
                // An invalid mode has already been logged and its row flagged, so the address
                // columns are not read.
                if (!String.IsNullOrEmpty(model.ConditionMode)) {
                    // Station must fit a byte (0 to 255) and the index offset a short (-32768 to
                    // 32767); out-of-range values are logged and flag the row.
                    model.Station = CellToInt(row, 8, 0, byte.MaxValue);
                    model.MainAddress = CellToUInt(row, 9);
                    model.SubAddress = CellToUInt(row, 10);
                    model.BlockAddressIndex = CellToUInt(row, 11);
                    model.IndexAddressOffset = CellToInt(row, 12, short.MinValue, short.MaxValue);
                    if (model.ConditionMode == AddressType.Bit.ToString()) {
                        model.BitCondition = CellToString(row, 4, Enum.GetNames(typeof(StatusType)));
                        model.IsBitIndex = CellToString(row, 5, Enum.GetNames(typeof(ConfirmType)));
                    } else if (model.ConditionMode == AddressType.Word.ToString()) {
                        model.IsConstantA = CellToString(row, 13, Enum.GetNames(typeof(ConfirmType)));
                        if (model.IsConstantA == ConfirmType.Yes.ToString()) {
                            model.ConstantA = CellToInt(row, 14, 0);
                        } else if (model.IsConstantA == ConfirmType.No.ToString()) {
                            model.ConditionAStation = CellToInt(row, 17, 0, byte.MaxValue);
                            model.ConditionAMainAddress = CellToUInt(row, 18);
                            model.ConditionASubAddress = CellToUInt(row, 19);
                            model.ConditionABlockAddressIndex = CellToUInt(row, 20);
                            model.ConditionAIndexAddressOffset = CellToInt(row, 21, short.MinValue, short.MaxValue);
                        }
                        model.Logic = CellToString(row, 22, Enum.GetNames(typeof(RelationshipType)));
                        // Operand B is read only for BetweenOf and OutOfBound, the relationships
                        // that compare against two values.
                        if (model.Logic == RelationshipType.BetweenOf.ToString() || model.Logic == RelationshipType.OutOfBound.ToString()) {
                            model.IsConstantB = CellToString(row, 23, Enum.GetNames(typeof(ConfirmType)));
                            if (model.IsConstantB == ConfirmType.Yes.ToString()) {
                                model.ConstantB = CellToInt(row, 24, 0);
                            } else if (model.IsConstantB == ConfirmType.No.ToString()) {
                                model.ConditionBStation = CellToInt(row, 27, 0, byte.MaxValue);
                                model.ConditionBMainAddress = CellToUInt(row, 28);
                                model.ConditionBSubAddress = CellToUInt(row, 29);
                                model.ConditionBBlockAddressIndex = CellToUInt(row, 30);
                                model.ConditionBIndexAddressOffset = CellToInt(row, 31, short.MinValue, short.MaxValue);
                            }
                        }
                    }
                }
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// Column 4 enables the bit action with its value, index flag and address in columns 5, 7
        /// and 10 to 14; column 15 enables the word action with its value and address in columns 16
        /// and 19 to 23.
        /// </summary>
        private List<IModuleBaseInfo> ActionSheetToModuleInfo(ISheet sheet) {
            List<IModuleBaseInfo> list = new List<IModuleBaseInfo>();
            for (var i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++) {
                var row = sheet.GetRow(i);
                if (row == null) {
                    continue;
                }
                var model = new AlertAndEventActionInfo() { Id = ValidIdExist(row) };
                if (String.IsNullOrEmpty(model.Id) || ValidIdRepeat(list, model.Id, row)) {
                    continue;
                }
                model.IsBitAddress = CellToString(row, 4, Enum.GetNames(typeof(ConfirmType)));
                if (model.IsBitAddress == ConfirmType.Yes.ToString()) {
                    model.BitCondition = CellToString(row, 5, Enum.GetNames(typeof(StatusType)));
                    model.IsBitIndex = CellToString(row, 7, Enum.GetNames(typeof(ConfirmType)));
                    model.BitStation = CellToInt(row, 10, 0, 255);
                    model.BitMainAddress = CellToUInt(row, 11);
                    model.BitSubAddress = CellToUInt(row, 12);
                    model.BitBlockAddressIndex = CellToUInt(row, 13);
                    model.BitIndexAddressOffset = CellToInt(row, 14, short.MinValue, short.MaxValue);
                }
                model.IsWordAddress = CellToString(row, 15, Enum.GetNames(typeof(ConfirmType)));
                if (model.IsWordAddress == ConfirmType.Yes.ToString()) {
                    model.WordCondition = CellToInt(row, 16, 0);
                    model.WordStation = CellToInt(row, 19, 0, 255);
                    model.WordMainAddress = CellToUInt(row, 20);
                    model.WordSubAddress = CellToUInt(row, 21);
                    model.WordBlockAddressIndex = CellToUInt(row, 22);
                    model.WordIndexAddressOffset = CellToInt(row, 23, short.MinValue, short.MaxValue);
                }
                list.Add(model);
            }
            return list;
        }
        
        /// <summary>
        /// For each row, updates the item with the same ID or adds the matching configuration item;
        /// First cannot fail here because ValidIdExist only accepted IDs found in _cfgModels.
        /// </summary>
        private void HandleGroupModule(List<IModuleBaseInfo> items) {
            foreach (var item in items) {
                var model = item as AlertAndEventGroupInfo;
                var entity = _models.FirstOrDefault(p => p.Id.ToString() == item.Id);
                if (entity != null) {
                    if (_isFirstSheet) {
                        _modifyCount++;
                    }
                    entity.GroupSerialId = model.GroupId;
                    // The urgency text is parsed as an UrgencyType name and its numeric value cast
                    // to UrgencyLevelType.
                    entity.UrgencyLevelType = (UrgencyLevelType)Enum.Parse(typeof(UrgencyType), model.UrgencyLevel);
                } else {
                    var data = _cfgModels.First(p => p.Id.ToString() == item.Id);
                    if (_isFirstSheet) {
                        _addItems.Add(data.Id);
                    }

                    data.GroupSerialId = model.GroupId;
                    data.UrgencyLevelType = (UrgencyLevelType)Enum.Parse(typeof(UrgencyType), model.UrgencyLevel);
                    _models.Add(data);
                }
            }
        }
        
        private void HandleVoiceModule(List<IModuleBaseInfo> items) {
            foreach (var item in items) {
                var model = item as AlertAndEventVoiceInfo;
                var entity = _models.FirstOrDefault(p => p.Id.ToString() == item.Id);
                if (entity != null) {
                    if (_isFirstSheet) {
                        _modifyCount++;
                    }
                    entity.IsBuzzer = model.IsBuzzer == "Yes";
                    // Sustain is the inverse of the overtime flag: "No" gives IsSustain true and
                    // "Yes" gives false.
                    entity.IsSustain = model.IsOverTime != "Yes";
                    entity.Duration = model.Duration;
                } else {
                    var data = _cfgModels.First(p => p.Id.ToString() == item.Id);
                    if (_isFirstSheet) {
                        _addItems.Add(data.Id);
                    }
                    data.IsBuzzer = model.IsBuzzer == "Yes";
                    data.IsSustain = model.IsOverTime != "Yes";
                    data.Duration = model.Duration;
                    _models.Add(data);
                }
            }
        }
        
        /// <summary>
        /// Writes the row's label texts into the item's label collection, for existing and newly
        /// added items alike.
        /// </summary>
        private void HandleWordAndRecordModule(List<IModuleBaseInfo> items) {
            foreach (var item in items) {
                var model = item as AlertAndEventWordAndRecordInfo;
                var entity = _models.FirstOrDefault(p => p.Id.ToString() == item.Id);
                if (entity != null) {
                    if (_isFirstSheet) {
                        _modifyCount++;
                    }
                    SetLableTextCollection(entity.LableTextCollection, model);
                } else {
                    var data = _cfgModels.First(p => p.Id.ToString() == item.Id);
                    if (_isFirstSheet) {
                        _addItems.Add(data.Id);
                    }
                    SetLableTextCollection(data.LableTextCollection, model);
                    _models.Add(data);
                }
            }
        }

        /// <summary>
        /// conditionIndex is 0, 1 or 2 for the three condition sheets and selects which entry of
        /// the item's condition collection the row describes.
        /// </summary>
        private void HandleTriggerConditionModule(List<IModuleBaseInfo> items, int conditionIndex) {
            foreach (var item in items) {
                var model = item as AlertAndEventTriggerConditionInfo;
                var entity = _models.FirstOrDefault(p => p.Id.ToString() == item.Id);
                if (entity != null) {
                    if (_isFirstSheet) {
                        _modifyCount++;
                    }
                    if (entity.TriggerConditionCollection.Count > conditionIndex) {
                        // A blank type on a later sheet drops this condition and all after it:
                        // with three conditions and a blank second sheet, Skip(1) removes the
                        // second and third.
                        if (conditionIndex != 0 && String.IsNullOrEmpty(model.Type)) {
                            var rem = entity.TriggerConditionCollection.Skip(conditionIndex).ToList();
                            entity.TriggerConditionCollection.RemoveRange(rem);
                        } else {
                            var data = entity.TriggerConditionCollection[conditionIndex];
                            SetTriggerConditionAddressInfo(data, model);
                        }
                    } else {
                        if (!String.IsNullOrEmpty(model.Type)) {
                            var data = GraphicsVisibilityConditionInfo.CreateAsChild();
                            if (model.ConditionMode == AddressType.Bit.ToString()) {
                                data.ConditionModel = AddressType.Word;
                                SetTriggerConditionAddressInfo(data, model);
                            } else {
                                data.ConditionModel = AddressType.Bit;
                                if (model.IsConstantA == ConfirmType.No.ToString()) {
                                    data.ConditionValue.AValue.Type = NumberType.Constant;
                                }
                                if (model.Logic != RelationshipType.None.ToString()) {
                                    if (model.IsConstantB == ConfirmType.No.ToString()) {
                                        data.ConditionValue.BValue.Type = NumberType.Constant;
                                    }
                                }
                                SetTriggerConditionAddressInfo(data, model);
                            }
                            entity.TriggerConditionCollection.Add(data);
                        }
                    }
                } else {
                    var data = _cfgModels.First(p => p.Id.ToString() == item.Id);
                    if (_isFirstSheet) {
                        _addItems.Add(data.Id);
                    }
                    // A new item gets the row written into its first condition.
                    SetTriggerConditionAddressInfo(data.TriggerConditionCollection[0], model);
                    _models.Add(data);
                }
            }
        }

        /// <summary>
        /// The sheet name picks the action: Triggering updates BeforeAction, Confirming
        /// AfterAction, Recovering RestoreAction.
        /// </summary>
        private void HandleActionModule(List<IModuleBaseInfo> items, string sheetName) {
            foreach (var item in items) {
                var model = item as AlertAndEventActionInfo;
                var entity = _models.FirstOrDefault(p => p.Id.ToString() == item.Id);
                if (entity != null) {
                    if (_isFirstSheet) {
                        _modifyCount++;
                    }
                    if (sheetName == "Triggering") {
                        SetActionAddressInfo(model, entity.BeforeAction);
                    }
                    if (sheetName == "Confirming") {
                        SetActionAddressInfo(model, entity.AfterAction);
                    }
                    if (sheetName == "Recovering") {
                        SetActionAddressInfo(model, entity.RestoreAction);
                    }
                } else {
                    var data = _cfgModels.First(p => p.Id.ToString() == item.Id);
                    if (_isFirstSheet) {
                        _addItems.Add(data.Id);
                    }
                    if (sheetName == "Triggering") {
                        SetActionAddressInfo(model, data.BeforeAction);
                    }
                    if (sheetName == "Confirming") {
                        SetActionAddressInfo(model, data.AfterAction);
                    }
                    if (sheetName == "Recovering") {
                        SetActionAddressInfo(model, data.RestoreAction);
                    }
                    _models.Add(data);
                }
            }
        }

        /// <summary>
        /// Writes texts A to H into as many entries as the collection has, and needs at least one
        /// entry; with 3 entries A, B and C are written and D to H are ignored.
        /// </summary>
        private void SetLableTextCollection(LableTextCollection items, AlertAndEventWordAndRecordInfo entity) {
            items[0].Value = entity.LanguageTextA;
            if (items.Count > 1) {
                items[1].Value = entity.LanguageTextB;
            }
            if (items.Count > 2) {
                items[2].Value = entity.LanguageTextC;
            }
            if (items.Count > 3) {
                items[3].Value = entity.LanguageTextD;
            }
            if (items.Count > 4) {
                items[4].Value = entity.LanguageTextE;
            }
            if (items.Count > 5) {
                items[5].Value = entity.LanguageTextF;
            }
            if (items.Count > 6) {
                items[6].Value = entity.LanguageTextG;
            }
            if (items.Count > 7) {
                items[7].Value = entity.LanguageTextH;
            }
        }

        /// <summary>
        /// Copies one parsed condition row into a condition object, switching its mode and
        /// re-initializing the address when the mode changes.
        /// </summary>
        private void SetTriggerConditionAddressInfo(GraphicsVisibilityConditionInfo info, AlertAndEventTriggerConditionInfo entity) {
            // The current project's device service initializes new local addresses below; it is
            // only needed when a mode or operand kind changes.
            var projectService = HmiServices.ProjectService.CurrentProject?.Services;
            info.LogicType = !String.IsNullOrEmpty(entity.Type) ?
                (LogicType)Enum.Parse(typeof(LogicType), entity.Type) : null;
            if (entity.ConditionMode == AddressType.Bit.ToString()) {
                if (info.ConditionModel != AddressType.Bit) {
                    info.ConditionModel = (AddressType)Enum.Parse(typeof(AddressType), entity.ConditionMode);
                    info.BitAddressInfo.InitLocalAddress(projectService.DeviceService, AddressType.Bit);
                }
                info.IsConditionOn = entity.BitCondition == StatusType.ON.ToString();
                // Label addresses keep their own settings; only plain addresses take station,
                // main, sub, block index and offset from the row, and each null part is left
                // unchanged.
                if (!info.BitAddressInfo.IsLabelAddress) {
                    info.BitAddressInfo.UseByteReference = entity.IsBitIndex == ConfirmType.Yes.ToString();
                    if (entity.Station != null) {
                        info.BitAddressInfo.StationNO = entity.Station.Value;
                    }
                    if (entity.MainAddress != null) {
                        info.BitAddressInfo.MainAddress = entity.MainAddress.Value;
                    }
                    if (entity.SubAddress != null) {
                        info.BitAddressInfo.SubAddress = entity.SubAddress.Value;
                    }
                    if (entity.BlockAddressIndex != null) {
                        info.BitAddressInfo.SubAddressIndex = entity.BlockAddressIndex.Value;
                    }
                    if (entity.IndexAddressOffset != null) {
                        info.BitAddressInfo.Offset = entity.IndexAddressOffset.Value;
                    }
                }
            } else {
                if (info.ConditionModel != AddressType.Word) {
                    info.ConditionModel = (AddressType)Enum.Parse(typeof(AddressType), entity.ConditionMode);
                    info.WordAddressInfo.InitLocalAddress(projectService.DeviceService, AddressType.Word);
                }
                if (!info.WordAddressInfo.IsLabelAddress) {
                    if (entity.Station != null) {
                        info.WordAddressInfo.StationNO = entity.Station.Value;
                    }
                    if (entity.MainAddress != null) {
                        info.WordAddressInfo.MainAddress = entity.MainAddress.Value;
                    }
                    if (entity.SubAddress != null) {
                        info.WordAddressInfo.SubAddress = entity.SubAddress.Value;
                    }
                    if (entity.BlockAddressIndex != null) {
                        info.WordAddressInfo.SubAddressIndex = entity.BlockAddressIndex.Value;
                    }
                    if (entity.IndexAddressOffset != null) {
                        info.WordAddressInfo.Offset = entity.IndexAddressOffset.Value;
                    }
                }

                if (entity.IsConstantA == ConfirmType.Yes.ToString()) {
                    info.ConditionValue.AValue.Type = NumberType.Constant;
                    if (entity.ConstantA != null) {
                        info.ConditionValue.AValue.Constant = entity.ConstantA.Value;
                    }
                } else {
                    // Operand A becomes a variable when the constant flag is not Yes; a fresh word
                    // address is created only if A was not already a variable, so an existing
                    // address is kept and updated.
                    if (info.ConditionValue.AValue.Type != NumberType.Variable) {
                        info.ConditionValue.AValue.Type = NumberType.Variable;
                        info.ConditionValue.AValue.Variable.InitLocalAddress(projectService.DeviceService, AddressType.Word);
                    }
                    var variable = info.ConditionValue.AValue.Variable;
                    if (!variable.IsLabelAddress) {
                        if (entity.ConditionAStation != null) {
                            variable.StationNO = entity.ConditionAStation.Value;
                        }
                        if (entity.ConditionAMainAddress != null) {
                            variable.MainAddress = entity.ConditionAMainAddress.Value;
                        }
                        if (entity.ConditionASubAddress != null) {
                            variable.SubAddress = entity.ConditionASubAddress.Value;
                        }
                        if (entity.ConditionABlockAddressIndex != null) {
                            variable.SubAddressIndex = entity.ConditionABlockAddressIndex.Value;
                        }
                        if (entity.ConditionAIndexAddressOffset != null) {
                            variable.Offset = entity.ConditionAIndexAddressOffset.Value;
                        }
                    }
                }
                info.ConditionValue.RelationshipAB = (RelationshipType)Enum.Parse(typeof(RelationshipType), entity.Logic);
                // With no relationship there is no operand B, so B keeps whatever it held before.
                if (info.ConditionValue.RelationshipAB == RelationshipType.None) {
                    return;
                }
                if (entity.IsConstantB == ConfirmType.Yes.ToString()) {
                    info.ConditionValue.BValue.Type = NumberType.Constant;
                    if (entity.ConstantB != null) {
                        info.ConditionValue.BValue.Constant = entity.ConstantB.Value;
                    }
                } else if (entity.IsConstantB == ConfirmType.No.ToString()) {
                    if (info.ConditionValue.BValue.Type != NumberType.Variable) {
                        info.ConditionValue.BValue.Type = NumberType.Variable;
                        info.ConditionValue.BValue.Variable.InitLocalAddress(projectService.DeviceService, AddressType.Word);
                    }
                    var variable = info.ConditionValue.BValue.Variable;
                    if (!variable.IsLabelAddress) {
                        if (entity.ConditionBStation != null) {
                            variable.StationNO = entity.ConditionBStation.Value;
                        }
                        if (entity.ConditionBMainAddress != null) {
                            variable.MainAddress = entity.ConditionBMainAddress.Value;
                        }
                        if (entity.ConditionBSubAddress != null) {
                            variable.SubAddress = entity.ConditionBSubAddress.Value;
                        }
                        if (entity.ConditionBBlockAddressIndex != null) {
                            variable.SubAddressIndex = entity.ConditionBBlockAddressIndex.Value;
                        }
                        if (entity.ConditionBIndexAddressOffset != null) {
                            variable.Offset = entity.ConditionBIndexAddressOffset.Value;
                        }
                    }
                } else {
                    info.ConditionValue.RelationshipAB = RelationshipType.None;
                }
            }
        }

        /// <summary>
        /// Turns the bit and word parts of an action on or off from the row's Yes flags, creating
        /// an address only when the part was off, so existing addresses are updated in place.
        /// </summary>
        private void SetActionAddressInfo(AlertAndEventActionInfo entity, AlertAndEventAction action) {
            if (entity.IsBitAddress == ConfirmType.Yes.ToString()) {
                if (!action.IsBitAddr) {
                    action.IsBitAddr = true;
                    action.BitAddress = CreateAddressInfo(AddressType.Bit);
                }
                // The bit value text is parsed by name as a SwitchType.
                action.BitValue = (SwitchType)Enum.Parse(typeof(SwitchType), entity.BitCondition);
                if (!action.BitAddress.IsLabelAddress) {
                    action.BitAddress.UseByteReference = entity.IsBitIndex == ConfirmType.Yes.ToString();
                    if (entity.BitStation != null) {
                        action.BitAddress.StationNO = entity.BitStation.Value;
                    }
                    if (entity.BitMainAddress != null) {
                        action.BitAddress.MainAddress = entity.BitMainAddress.Value;
                    }
                    if (entity.BitSubAddress != null) {
                        action.BitAddress.SubAddress = entity.BitSubAddress.Value;
                    }
                    if (entity.BitBlockAddressIndex != null) {
                        action.BitAddress.SubAddressIndex = entity.BitBlockAddressIndex.Value;
                    }
                    if (entity.BitIndexAddressOffset != null) {
                        action.BitAddress.Offset = entity.BitIndexAddressOffset.Value;
                    }
                }
            } else {
                action.IsBitAddr = false;
            }
            if (entity.IsWordAddress == ConfirmType.Yes.ToString()) {
                if (!action.IsWordAddr) {
                    action.IsWordAddr = entity.IsWordAddress == ConfirmType.Yes.ToString();
                    action.WordAddress = CreateAddressInfo(AddressType.Word);
                }
                if (entity.WordCondition != null) {
                    action.WordValue = entity.WordCondition.Value;
                }
                if (!action.WordAddress.IsLabelAddress) {
                    if (entity.WordStation != null) {
                        action.WordAddress.StationNO = entity.WordStation.Value;
                    }
                    if (entity.WordMainAddress != null) {
                        action.WordAddress.MainAddress = entity.WordMainAddress.Value;
                    }
                    if (entity.WordSubAddress != null) {
                        action.WordAddress.SubAddress = entity.WordSubAddress.Value;
                    }
                    if (entity.WordBlockAddressIndex != null) {
                        action.WordAddress.SubAddressIndex = entity.WordBlockAddressIndex.Value;
                    }
                    if (entity.WordIndexAddressOffset != null) {
                        action.WordAddress.Offset = entity.WordIndexAddressOffset.Value;
                    }
                }
            } else {
                action.IsWordAddr = false;
            }
        }

        /// <summary>
        /// Creates a child address initialized for the given type through the current project's
        /// device service.
        /// </summary>
        private AddressInfo CreateAddressInfo(AddressType addressType) {
            var projectService = HmiServices.ProjectService.CurrentProject?.Services;
            var model = AddressInfo.CreateAsChild();
            model.InitLocalAddress(projectService.DeviceService, addressType);
            return model;
        }
        
        /// <summary>
        /// Gives every item added from the configuration file a new Guid once all sheets have
        /// matched it by its original ID.
        /// </summary>
        private void ChangeId() {
            foreach (var id in _addItems) {
                _models.FirstOrDefault(p => p.Id == id).Id = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Returns the text in column 0 when it equals the Guid text of a configuration item; a
        /// missing or blank cell returns an empty string without any message, while an unknown ID
        /// is logged.
        /// </summary>
        private string ValidIdExist(IRow row) {
            var num = row.GetCell(0);
            if (num == null || string.IsNullOrEmpty(num.ToString())) {
                return string.Empty;
            }
            if (_cfgModels.All(p => p.Id.ToString() != num.ToString())) {
                LogErrorMessage(row.Sheet.SheetName, row.RowNum, 0);
                return string.Empty;
            }
            return num.ToString();
        }

        /// <summary>
        /// Reports an ID already seen in the same sheet; only the first row with that ID is kept.
        /// </summary>
        private bool ValidIdRepeat(List<IModuleBaseInfo> list, string id, IRow row) {
            if (list.Any(p => p.Id == id)) {
                LogErrorMessage(row.Sheet.SheetName, row.RowNum, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the cell as an int within min to max inclusive; a missing cell, non-integer text
        /// such as "3.5" or an out-of-range value is logged, flags the row and gives -1.
        /// </summary>
        private int CellToInt(IRow row, int index, int min, int max) {
            var cell = row.GetCell(index);
            var value = 0;
            if (cell == null || !int.TryParse(cell.ToString(), out value) || value < min || value > max) {
                LogErrorMessage(row.Sheet.SheetName, row.RowNum, index);
                LogErrorRow(row);
                // The -1 never reaches an item, because the row is flagged and FilterDicInfo
                // removes it before anything is applied.
                return -1;
            }
            return value;
        }

        /// <summary>
        /// Lower-bound-only form, for example a duration of at least 1 with no upper limit.
        /// </summary>
        private int CellToInt(IRow row, int index, int min = int.MinValue) {
            return CellToInt(row, index, min, int.MaxValue);
        }

        /// <summary>
        /// Accepts any integer text from 0 to uint.MaxValue; "-1", blank or missing cells are
        /// logged, flag the row and return 0.
        /// </summary>
        private uint CellToUInt(IRow row, int index) {
            var cell = row.GetCell(index);
            uint value;
            if (cell != null && uint.TryParse(cell.ToString(), out value)) {
                return value;
            }
            LogErrorMessage(row.Sheet.SheetName, row.RowNum, index);
            LogErrorRow(row);
            return 0;
        }

        /// <summary>
        /// 获取Cell Value,需通过strArray验证
        /// </summary>
        /// <param name="row"></param>
        /// <param name="index"></param>
        /// <param name="strArray">验证{所获取Cell Value}是否存在，如{Type}、{ConditionMode}……"/></param>
        /// <param name="isCanNull"></param>
        /// <returns>如果Cell Value无效返回 null</returns>
        private string CellToString(IRow row, int index, string[] strArray, bool isCanNull = false) {
            // Matches the cell text exactly against the allowed names; with isCanNull a missing or
            // blank cell returns an empty string without error, otherwise it is logged and the row
            // flagged.
            var cell = row.GetCell(index);
            if (isCanNull) {
                if (cell == null || string.IsNullOrEmpty(cell.ToString())) {
                    return string.Empty;
                }
            }
            if (cell != null && strArray != null && strArray.Contains(cell.ToString())) {
                return cell.ToString();
            }
            LogErrorMessage(row.Sheet.SheetName, row.RowNum, index);
            LogErrorRow(row);
            return string.Empty;
        }

        /// <summary>
        /// Returns raw cell text with no validation, or an empty string for a missing cell.
        /// </summary>
        private string CellToString(IRow row, int index) {
            var cell = row.GetCell(index);
            if (cell == null) {
                return string.Empty;
            }
            return cell.ToString();
        }

        /// <summary>
        /// Converts zero-based indexes to the one-based numbers shown in Excel: row index 4 and
        /// column 2 are reported as row 5, column 3.
        /// </summary>
        private void LogErrorMessage(string sheetName, int rowIndex, int columnIndex) {
            _errorMessageList.Add(string.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_CellError}"), sheetName, rowIndex + 1, columnIndex + 1));
        }

        /// <summary>
        /// Records the row's column-0 ID only once, even when several cells in the row are invalid.
        /// </summary>
        private void LogErrorRow(IRow row) {
            var id = row.GetCell(0).ToString();
            if (!_errorRowList.Contains(id)) {
                _errorRowList.Add(id);
            }
        }

        private void LogMessage(string message) {
            _errorMessageList.Add(message);
        }

        /// <summary>
        /// Shows every collected message in a modal dialog.
        /// </summary>
        private void ShowErrorMessage() {
            var model = new ImportExportMessageBoxViewModel(_errorMessageList);
            IoC.Get<IWindowManager>().ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Shows the collected messages modally and returns the user's choice; callers continue
        /// only on Skip.
        /// </summary>
        private EnumAddressLableMsgBoxResult ShowConfirmMessage() {
            var model = new ImportExportMessageBoxViewModel(_errorMessageList, true, false);
            IoC.Get<IWindowManager>().ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings);
            return model.Result;
        }
    }
}
