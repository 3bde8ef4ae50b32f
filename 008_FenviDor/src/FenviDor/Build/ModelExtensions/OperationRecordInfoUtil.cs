using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Build.ModelExtensions {
    /// <summary>
    /// Static text lookups for operation-log entries. Each widget kind has a WidgeName (short tag
    /// plus component id), an ActionName and an InfoName. Enum values without a listed text return
    /// null, so callers must handle null.
    /// </summary>
    public class OperationRecordInfoUtil {

        /// <summary>
        /// Tag and id are separated by one space, e.g. component 12 gives "SW 12".
        /// </summary>
        public static string GetSwitchInfoWidgeName(int componentId) {
            return $"SW {componentId}";
        }
        #region 开关操作信息

        #region ActionName

        /// <summary>
        /// Values not listed fall to default and give null.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchBitFuncType switchBitFuncType) {
            switch (switchBitFuncType) {
                case SwitchBitFuncType.Set:
                    return "Set ON";
                case SwitchBitFuncType.Reset:
                    return "Set OFF";
                case SwitchBitFuncType.Invert:
                    return "Inverse";
                case SwitchBitFuncType.Toggle:
                    return "Reset";
                case SwitchBitFuncType.SingleTrigger:
                    return "On Pulse";
                case SwitchBitFuncType.InversePulse:
                    return "Off Pulse";
                default:
                    return null;
            }
        }

        public static string GetSwitchInfoActionName(SwitchWordFuncType switchWordFuncType) {
            switch (switchWordFuncType) {
                case SwitchWordFuncType.Add:
                    return "Add Value";
                case SwitchWordFuncType.Subtract:
                    return "Subtract Value";
                case SwitchWordFuncType.BitCaculate:
                    return "Set up figures By bit";
                case SwitchWordFuncType.Copy:
                    return "Set up constants";
                case SwitchWordFuncType.Logic:
                    return "Logic Operation";
                case SwitchWordFuncType.Increase:
                    return "Increase Value";
                case SwitchWordFuncType.Decrease:
                    return "Decrease Value";
                case SwitchWordFuncType.StringWrite:
                    return "Set up Character String";
                default:
                    return null;
            }
        }

        public static string GetSwitchInfoActionName(SwitchWindowFuncType switchWindowFuncType) {
            switch (switchWindowFuncType) {
                case SwitchWindowFuncType.SwitchWindow:
                    return "Switch window";
                case SwitchWindowFuncType.OpenPop:
                    return "Popup window";
                case SwitchWindowFuncType.Back:
                    return "Return to previous window";
                case SwitchWindowFuncType.ControlPop:
                    return "Control Popup window";
                case SwitchWindowFuncType.ClosePop:
                    return "Close Popup window";
                case SwitchWindowFuncType.ReturnMain:
                    return "Return to main window";
                default:
                    return null;
            }
        }

        public static string GetSwitchInfoActionName(SwitchKeyboardFuncType switchKeyboardFuncType) {
            switch (switchKeyboardFuncType) {
                case SwitchKeyboardFuncType.Back:
                    return "Oper Backspace";
                case SwitchKeyboardFuncType.Cancel:
                    return "Oper Cancel";
                case SwitchKeyboardFuncType.Clear:
                    return "Oper Clear";
                case SwitchKeyboardFuncType.Return:
                    return "Oper Return";
                case SwitchKeyboardFuncType.Cursor:
                    return "Move Cursor";
                case SwitchKeyboardFuncType.SelectText:
                    return "Select Text";
                case SwitchKeyboardFuncType.Text:
                    return "Oper Text";
                case SwitchKeyboardFuncType.Unicode:
                    return "Oper UNICODE key";
                case SwitchKeyboardFuncType.KeyboardMapping:
                    return "Oper Keyboard mapping";
                default:
                    return null;
            }
        }

        /// <summary>
        /// switchImportExportType is consulted only when the system type is ImportExportProject;
        /// for every other system type any value may be passed.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType) {
            switch (switchFKeySystemType) {
                case SwitchFKeySystemType.EventClear:
                    return "Clear Event";
                case SwitchFKeySystemType.RecipeClear:
                    return "Clear all recipe";
                case SwitchFKeySystemType.Print:
                    return "Print Screen to USB/SD ";
                case SwitchFKeySystemType.TouchPanelCalibration:
                    return "Jump to touch panel calibration";
                case SwitchFKeySystemType.HistoryClear:
                    return "Clear all history data";
                case SwitchFKeySystemType.RwClear:
                    return "Clear RW";
                case SwitchFKeySystemType.DataExportPdf:
                    return "Export PDF to USB/SD/HMI";
                case SwitchFKeySystemType.ImportExportProject:
                    // An import/export value not listed here yields null even though the outer
                    // type matched.
                    switch (switchImportExportType) {
                        case SwitchImportExportType.ExportProject:
                            return "Export Project from HMI";
                        case SwitchImportExportType.ImportProject:
                            return "Import Project to HMI";


                        case SwitchImportExportType.RecipeImport:
                            return "Import Recipe to HMI";


                        case SwitchImportExportType.RecipeExport:
                            return "Export Recipe from HMI";
                        case SwitchImportExportType.RwImport:
                            return "Import RW data to HMI";


                        case SwitchImportExportType.RwExport:
                            return "Export RW data from HMI";
                        default:
                            return null;
                    }


                default:
                    return null;
            }
        }

        public static string GetSwitchInfoActionName(SwitchFunctionType switchFunctionType) {
            switch (switchFunctionType) {
                case SwitchFunctionType.DataTransferStart:
                    return "Start DataTransfer";
                case SwitchFunctionType.RecipeTransferStart:
                    return "Start Recipe Transfer";
                case SwitchFunctionType.ScreenCapture:
                    return "Print Screen";
                case SwitchFunctionType.InvokeMacro:
                    return "Oper macro";
                default:
                    return null;
            }
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Texts here differ in case from each other ("bit" vs "Bit"); they are returned verbatim,
        /// so any change shows up in the log as written.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchBitFuncType switchBitFuncType) {
            switch (switchBitFuncType) {
                case SwitchBitFuncType.Set:
                    return "bit set ON";
                case SwitchBitFuncType.Reset:
                    return "bit set OFF";
                case SwitchBitFuncType.Invert:
                    return "Bit set inverse";
                case SwitchBitFuncType.Toggle:
                    return "Bit set Reset";
                case SwitchBitFuncType.SingleTrigger:
                    return "Bit set On pulse";
                case SwitchBitFuncType.InversePulse:
                    return "Bit set Off pulse";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dereferences usage without a check, so callers must pass a non-null instance. Only
        /// FuncType picks the branch; ConstSet and BitCaculate are read just for StringWrite and
        /// BitCaculate.
        /// </summary>
        public static string GetSwitchInfoInfoName(WordSwitchActionUsageData usage) {
            var funcType = usage.FuncType;
            switch (funcType) {
                case SwitchWordFuncType.Add:
                    // Texts ending in a space follow the same pattern as the StringWrite and
                    // BitCaculate branches below, where a value is appended after the space.
                    // Trimming it changes the returned string.
                    return "Word add ";
                case SwitchWordFuncType.Subtract:
                    return "Word subtract ";
                case SwitchWordFuncType.Increase:
                    return "Start Word add ";
                case SwitchWordFuncType.Decrease:
                    return "Start Word subtract ";
                case SwitchWordFuncType.Copy:
                case SwitchWordFuncType.Logic:
                    return "write ";
                case SwitchWordFuncType.StringWrite: {
                    var info = "write ";
                    var constSet = usage.ConstSet;
                    // The constant is appended only when the constant set holds a literal
                    // Constant. Any other variable type, a missing ConstSet or a null Constant
                    // leaves the text as "write ", e.g. constant 5 gives "write 5".
                    if (constSet != null && constSet.ConstSet.VariableType == VariableType.Constant)
                        info += constSet.ConstSet.Constant?.ToString();
                    return info;
                }
                // A missing BitCaculate gives null for the whole entry rather than a partial text.
                case SwitchWordFuncType.BitCaculate: {
                    var bit = usage.BitCaculate;
                    if (bit == null)
                        return null;
                    string info = null;
                    // Only the two modes below get a prefix. For any other mode info stays null,
                    // and null concatenates as empty, so the result is just the digit, e.g. "3";
                    // Src1Add2 with digit 3 gives "Add bit 3".
                    if (bit.BitwiseMode == SwitchBitwiseMode.Src1Add2)
                        info = "Add bit ";
                    else if (bit.BitwiseMode == SwitchBitwiseMode.Src1Subtract2)
                        info = "Subtract bit ";
                    return info + bit.BitwiseDigit;
                }
            }
            // Reached by any FuncType not listed above, which gets null like the default branches
            // elsewhere.
            return null;
        }

        /// <summary>
        /// winId is used only for ClosePop, e.g. 7 gives "close win 7". SwitchWindow is not listed,
        /// so it gets null here even though it has an action name.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchWindowFuncType switchWindowFuncType, int winId) {
            switch (switchWindowFuncType) {
                case SwitchWindowFuncType.OpenPop:
                    return "Popup win ";
                case SwitchWindowFuncType.Back:
                    return "Return to previous window ";
                case SwitchWindowFuncType.ControlPop:
                    return "Popup window move";
                case SwitchWindowFuncType.ClosePop:
                    return "close win " + winId;
                case SwitchWindowFuncType.ReturnMain:
                    return "Return to HOME ";
                default:
                    return null;
            }
        }

        /// <summary>
        /// key is used only for Unicode. Other keyboard types ignore it.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchKeyboardFuncType switchKeyboardFuncType, string key) {
            switch (switchKeyboardFuncType) {
                case SwitchKeyboardFuncType.Back:
                    return "Key Backspace";
                case SwitchKeyboardFuncType.Cancel:
                    return "Key Cancel";
                case SwitchKeyboardFuncType.Clear:
                    return "Key Clear";
                case SwitchKeyboardFuncType.Return:
                    return "Key Return";
                case SwitchKeyboardFuncType.Cursor:
                    return "Key Move Cursor";
                case SwitchKeyboardFuncType.SelectText:
                    return "Key Select text";
                case SwitchKeyboardFuncType.Text:
                    return "Key Text operation";
                case SwitchKeyboardFuncType.Unicode:
                    var info = "Key UNICODE ";
                    // A null or empty key leaves "Key UNICODE " with its trailing space. Otherwise
                    // the key is wrapped in two single quotes on each side, e.g. "A" gives "Key
                    // UNICODE ''A''".
                    if (!string.IsNullOrEmpty(key)) {
                        info += "''" + key + "''";

                    }
                    return info;
                case SwitchKeyboardFuncType.KeyboardMapping:
                    return "Key Mapping Keyboard";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same split as the action-name overload: the import/export type matters only under
        /// ImportExportProject, and the same six sub-cases map to the same texts, only listed in
        /// another order.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType) {
            switch (switchFKeySystemType) {
                case SwitchFKeySystemType.EventClear:
                    return "event clear";
                case SwitchFKeySystemType.RecipeClear:
                    return "recipe clear";
                case SwitchFKeySystemType.Print:
                    return "Print Screen to USB/SD";
                case SwitchFKeySystemType.TouchPanelCalibration:
                    return "Jump to touch panel calibration";
                case SwitchFKeySystemType.HistoryClear:
                    return "all history data clear";
                case SwitchFKeySystemType.RwClear:
                    return "RW clear";
                case SwitchFKeySystemType.DataExportPdf:
                    return "Export PDF to USB/SD/HMI ";
                case SwitchFKeySystemType.ImportExportProject:
                    switch (switchImportExportType) {
                        case SwitchImportExportType.ImportProject:
                            return "Import Project to HMI";
                        case SwitchImportExportType.ExportProject:
                            return "Export Project from HMI";
                        case SwitchImportExportType.RecipeExport:
                            return "Export Recipe from HMI";
                        case SwitchImportExportType.RecipeImport:
                            return "Import Recipe to HMI";
                        case SwitchImportExportType.RwExport:
                            return "Export RW data from HMI";
                        case SwitchImportExportType.RwImport:
                            return "Import RW data to HMI";
                        default:
                            return null;
                    }
                default:
                    return null;
            }
        }

        public static string GetSwitchInfoInfoName(SwitchFunctionType switchFunctionType) {
            switch (switchFunctionType) {
                case SwitchFunctionType.DataTransferStart:
                    return "Data Transfer start";
                case SwitchFunctionType.RecipeTransferStart:
                    return "Recipe Transfer start";
                case SwitchFunctionType.ScreenCapture:
                    return "Print Screen";
                case SwitchFunctionType.InvokeMacro:
                    return "Oper macro";
                default:
                    return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Only SwitchChangeType.Bit gives "TSB"; every other value gives "TSW", e.g. a word change
        /// on component 5 gives "TSW 5".
        /// </summary>
        public static string GetSwitchChangeInfoWidgeName(int componentId, SwitchChangeType switchChangeType) {
            return $"{(switchChangeType == SwitchChangeType.Bit ? "TSB" : "TSW")} {componentId}";
        }
        #region 开关改变

        #region ActionName

        public static string GetSwitchChangeInfoActionName(SwitchType switchType) {
            switch (switchType) {
                case SwitchType.Set:
                    return "Toggle Set ON";
                case SwitchType.Reset:
                    return "Toggle Set OFF";
                case SwitchType.Invert:
                    return "Toggle Inverse";
                case SwitchType.Toggle:
                    return "Toggle Reset";
                default:
                    return null;
            }
        }

        public static string GetSwitchChangeInfoActionName(SwitchWordType switchWordType) {
            switch (switchWordType) {
                case SwitchWordType.Add:
                    return "Toggle Add Value";
                case SwitchWordType.Subtract:
                    return "Toggle Subtract Value";
                default:
                    return null;
            }
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Invert and Toggle share one text, with a trailing space, unlike Set and Reset.
        /// </summary>
        public static string GetSwitchChangeInfoInfoName(SwitchType switchType) {
            switch (switchType) {
                case SwitchType.Set:
                    return "bit set ON";
                case SwitchType.Reset:
                    return "bit set OFF";
                case SwitchType.Invert:
                case SwitchType.Toggle:
                    return "bit set ";
                default:
                    return null;
            }
        }

        public static string GetSwitchChangeInfoInfoName(SwitchWordType switchWordType) {
            switch (switchWordType) {
                case SwitchWordType.Add:
                    return "Word add ";
                case SwitchWordType.Subtract:
                    return "Word subtract ";
                default:
                    return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Any attribute other than Numeric is treated as string input, e.g. "AE 3"; the two
        /// methods below split the same way.
        /// </summary>
        public static string GetNumericCharInfoWidgeName(int componentId, OperationAttrib operationAttrib) {
            return $"{(operationAttrib == OperationAttrib.Numeric ? "NE" : "AE")} {componentId}";
        }
        #region 数字字符输入操作

        #region ActionName

        public static string GetNumericCharInfoActionName(OperationAttrib operationAttrib) {
            return operationAttrib == OperationAttrib.Numeric ? "Set Numeric" : "Set String";
        }

        #endregion

        #region InfoName

        public static string GetNumericCharInfoInfoName(OperationAttrib operationAttrib) {
            return operationAttrib == OperationAttrib.Numeric ? "Numeric set" : "String set";
        }

        #endregion

        #endregion

        /// <summary>
        /// E.g. component 4 gives "OL 4".
        /// </summary>
        public static string GetSingleSelectorInfoWidgeName(int componentId) {
            return $"OL {componentId}";
        }
        #region 输出选择操作

        #region ActionName

        /// <summary>
        /// Alarm and event texts share one action name. Other root types return null.
        /// </summary>
        public static string GetSingleSelectorInfoActionName(DataSourceRootType dataSourceRootType) {
            switch (dataSourceRootType) {
                case DataSourceRootType.AlarmDynamicText:
                case DataSourceRootType.EventDynamicText:
                    return "Change Status";
                case DataSourceRootType.UserDynamicText:
                    return "Change User Name";
                case DataSourceRootType.Sample:
                    return "Change Sample file";
                case DataSourceRootType.TimeSwitch:
                    return "Change Alarm and Event Time";
                default:
                    return null;
            }
        }

        #endregion

        #region InfoName

        /// <summary>
        /// res is returned only for the alarm and event cases; the other cases return their own
        /// literals.
        /// </summary>
        public static string GetSingleSelectorInfoInfoName(DataSourceRootType dataSourceRootType) {
            var res = "Change ";

            switch (dataSourceRootType) {
                case DataSourceRootType.AlarmDynamicText:
                case DataSourceRootType.EventDynamicText:
                    return res;
                case DataSourceRootType.UserDynamicText:
                    return "Change User Name ";

                case DataSourceRootType.Sample:
                    return "Change file ";
                case DataSourceRootType.TimeSwitch:
                    return "Change time ";
                default:
                    return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// E.g. component 9 gives "SL 9".
        /// </summary>
        public static string GetSlidingInfoWidgeName(int componentId) {
            return $"SL {componentId}";
        }
        #region 滑动操作

        #region ActionName

        /// <summary>
        /// Takes no arguments and always returns the same text, whatever the slider's settings.
        /// </summary>
        public static string GetSlidingInfoActionName() {
            return "Slid setting value";
        }

        #endregion

        #region InfoName

        public static string GetSlidingInfoInfoName() {
            return "value ";
        }

        #endregion

        #endregion

        /// <summary>
        /// E.g. component 2 gives "RV 2".
        /// </summary>
        public static string GetRecipeDisplayInfoWidgeName(int componentId) {
            return $"RV {componentId}";
        }
        #region 配方改变记录

        #region AddressName

        /// <summary>
        /// Recipe records provide an address name instead of an action name; the text is fixed.
        /// </summary>
        public static string GetRecipeDisplayInfoAddressName() {
            return "recipe";
        }

        #endregion

        #region InfoName

        public static string GetRecipeDisplayInfoInfoName() {
            return "change record";
        }

        #endregion

        #endregion
    }
}
