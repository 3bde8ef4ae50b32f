/*
 * Turns HMI operation kinds into the short English labels used in operation records: switches,
 * toggle switches, numeric/character entry, single selectors, sliders and recipe views. Each
 * component family has a widget-name method, which puts a short prefix before the component id,
 * and action-name and info-name methods, which map an enum value to a fixed phrase. Callers pick
 * an overload by the enum type they hold. The methods are static and keep no state, so they can be
 * called in any order. Enum values a switch does not list produce null rather than an exception,
 * so callers must handle a null label.
 */
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Build.ModelExtensions {
    public class OperationRecordInfoUtil {

        /// <summary>
        /// Builds the switch widget label by putting the component id after the "SW" prefix, e.g.
        /// componentId 5 gives "SW 5". The id is not checked, so -3 gives "SW -3".
        /// </summary>
        public static string GetSwitchInfoWidgeName(int componentId) {
            return $"SW {componentId}";
        }
        #region 开关操作信息

        #region ActionName

        /// <summary>
        /// Maps each of the six listed bit functions to its action phrase. Any other
        /// SwitchBitFuncType value falls to default and returns null.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchBitFuncType switchBitFuncType) {
            switch (switchBitFuncType) {
                case SwitchBitFuncType.On:
                    return "Set ON";
                case SwitchBitFuncType.Off:
                    return "Set OFF";
                case SwitchBitFuncType.Switch:
                    return "Inverse";
                case SwitchBitFuncType.Reset:
                    return "Reset";
                case SwitchBitFuncType.OnPulse:
                    return "On Pulse";
                case SwitchBitFuncType.OffPulse:
                    return "Off Pulse";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers eight word functions. Unlike the info-name overload for word actions, this one
        /// needs only the enum, so no usage data is read here.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchWordFuncType switchWordFuncType) {
            switch (switchWordFuncType) {
                case SwitchWordFuncType.Add:
                    return "Add Value";
                case SwitchWordFuncType.Subtract:
                    return "Subtract Value";
                case SwitchWordFuncType.Bitwise:
                    return "Set up figures By bit";
                case SwitchWordFuncType.Constant:
                    return "Set up constants";
                case SwitchWordFuncType.Logic:
                    return "Logic Operation";
                case SwitchWordFuncType.Increase:
                    return "Increase Value";
                case SwitchWordFuncType.Decrease:
                    return "Decrease Value";
                case SwitchWordFuncType.ASCII:
                    return "Set up Character String";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike the window info-name overload below, SwitchWindowFuncType.Switch has a label here
        /// ("Switch window"). Unlisted values return null.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchWindowFuncType switchWindowFuncType) {
            switch (switchWindowFuncType) {
                case SwitchWindowFuncType.Switch:
                    return "Switch window";
                case SwitchWindowFuncType.Popup:
                    return "Popup window";
                case SwitchWindowFuncType.Return:
                    return "Return to previous window";
                case SwitchWindowFuncType.ControlBar:
                    return "Control Popup window";
                case SwitchWindowFuncType.Close:
                    return "Close Popup window";
                case SwitchWindowFuncType.BackHome:
                    return "Return to main window";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps nine keyboard functions to "Oper"/"Move"/"Select" phrases. The pressed key is not
        /// part of the action label, even for Unicode.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchKeyboardFuncType switchKeyboardFuncType) {
            switch (switchKeyboardFuncType) {
                case SwitchKeyboardFuncType.Backspace:
                    return "Oper Backspace";
                case SwitchKeyboardFuncType.Cancel:
                    return "Oper Cancel";
                case SwitchKeyboardFuncType.Clear:
                    return "Oper Clear";
                case SwitchKeyboardFuncType.Return:
                    return "Oper Return";
                case SwitchKeyboardFuncType.MoveCursor:
                    return "Move Cursor";
                case SwitchKeyboardFuncType.SelectText:
                    return "Select Text";
                case SwitchKeyboardFuncType.ManipulateText:
                    return "Oper Text";
                case SwitchKeyboardFuncType.Unicode:
                    return "Oper UNICODE key";
                case SwitchKeyboardFuncType.MapKeyboard:
                    return "Oper Keyboard mapping";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The second argument is read only when the first is ImportExportIsEnabled. For every
        /// other system type it is ignored, so any value may be passed.
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType) {
            switch (switchFKeySystemType) {
                case SwitchFKeySystemType.ClearEventsIsEnabled:
                    return "Clear Event";
                case SwitchFKeySystemType.ClearAllFormulaIsEnabled:
                    return "Clear all recipe";
                case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
                    return "Print Screen to USB/SD ";
                case SwitchFKeySystemType.TouchCalibrationIsEnabled:
                    return "Jump to touch panel calibration";
                case SwitchFKeySystemType.ClearAllHistoryDataIsEnabled:
                    return "Clear all history data";
                case SwitchFKeySystemType.ClearRwIsEnabled:
                    return "Clear RW";
                case SwitchFKeySystemType.DataExportPdf:
                    return "Export PDF to USB/SD/HMI";
                case SwitchFKeySystemType.ImportExportIsEnabled:
                    // Picks the direction (into or out of the HMI) and the content (project,
                    // recipe or RW data). An import/export value not listed here returns null from
                    // this inner switch.
                    switch (switchImportExportType) {
                        case SwitchImportExportType.HMIToProject:
                            return "Export Project from HMI";
                        case SwitchImportExportType.ProjectToHMI:
                            return "Import Project to HMI";


                        case SwitchImportExportType.FormulaToHMI:
                            return "Import Recipe to HMI";


                        case SwitchImportExportType.HMIToFormula:
                            return "Export Recipe from HMI";
                        case SwitchImportExportType.RWToHMI:
                            return "Import RW data to HMI";


                        case SwitchImportExportType.HMIToRW:
                            return "Export RW data from HMI";
                        default:
                            return null;
                    }


                // Reached for any SwitchFKeySystemType not listed above, including ones where
                // switchImportExportType would have matched.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers four switch function types. DataTransfer and FormulaTransfer read "Start ..."
        /// here, while the info-name overload words them as "... start".
        /// </summary>
        public static string GetSwitchInfoActionName(SwitchFunctionType switchFunctionType) {
            switch (switchFunctionType) {
                case SwitchFunctionType.DataTransfer:
                    return "Start DataTransfer";
                case SwitchFunctionType.FormulaTransfer:
                    return "Start Recipe Transfer";
                case SwitchFunctionType.Print:
                    return "Print Screen";
                case SwitchFunctionType.Macro:
                    return "Oper macro";
                default:
                    return null;
            }
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Covers the same six bit functions as the bit action-name overload but words them as "bit
        /// set ..." phrases. Unlisted values return null.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchBitFuncType switchBitFuncType) {
            switch (switchBitFuncType) {
                case SwitchBitFuncType.On:
                    return "bit set ON";
                case SwitchBitFuncType.Off:
                    return "bit set OFF";
                case SwitchBitFuncType.Switch:
                    return "Bit set inverse";
                case SwitchBitFuncType.Reset:
                    return "Bit set Reset";
                case SwitchBitFuncType.OnPulse:
                    return "Bit set On pulse";
                case SwitchBitFuncType.OffPulse:
                    return "Bit set Off pulse";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the word function from usage and, for ASCII and Bitwise, extra settings from it as
        /// well. usage is dereferenced without a null check, so passing null throws
        /// NullReferenceException. The add and subtract labels end with a trailing space; no value
        /// is appended to them here.
        /// </summary>
        public static string GetSwitchInfoInfoName(WordSwitchActionUsageData usage) {
            var funcType = usage.FuncType;
            switch (funcType) {
                case SwitchWordFuncType.Add:
                    return "Word add ";
                case SwitchWordFuncType.Subtract:
                    return "Word subtract ";
                case SwitchWordFuncType.Increase:
                    return "Start Word add ";
                case SwitchWordFuncType.Decrease:
                    return "Start Word subtract ";
                case SwitchWordFuncType.Constant:
                // Constant and Logic share the same "write " label, so a record does not tell
                // these two apart.
                case SwitchWordFuncType.Logic:
                    return "write ";
                // Appends the configured text only when ConstSet exists and its variable type is
                // Constant. For example, a constant "ABC" gives "write ABC". If Constant is null,
                // ?.ToString() yields null, and concatenating null leaves "write " unchanged.
                case SwitchWordFuncType.ASCII: {
                    var info = "write ";
                    var constSet = usage.ConstSet;
                    if (constSet != null && constSet.ConstSet.VariableType == VariableType.Constant)
                        info += constSet.ConstSet.Constant?.ToString();
                    return info;
                }
                // A missing BitCaculate yields null. Otherwise the mode picks the prefix and the
                // bit digit follows it, e.g. Add with digit 3 gives "Add bit 3".
                case SwitchWordFuncType.Bitwise: {
                    var bit = usage.BitCaculate;
                    if (bit == null)
                        return null;
                    string info = null;
                    // A mode that is neither Add nor Subtract leaves info null. Concatenating null
                    // with the digit then returns the digit's text alone, e.g. "3".
                    if (bit.BitwiseMode == SwitchBitwiseMode.Add)
                        info = "Add bit ";
                    else if (bit.BitwiseMode == SwitchBitwiseMode.Subtract)
                        info = "Subtract bit ";
                    return info + bit.BitwiseDigit;
                }
            }
            // The switch above has no default, so any word function not listed there ends here
            // with null.
            return null;
        }

        /// <summary>
        /// winId is used only for Close, e.g. Close with winId 12 gives "close win 12".
        /// SwitchWindowFuncType.Switch is not listed and returns null. Popup, Return and BackHome
        /// end with a trailing space but append nothing here.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchWindowFuncType switchWindowFuncType, int winId) {
            switch (switchWindowFuncType) {
                case SwitchWindowFuncType.Popup:
                    return "Popup win ";
                case SwitchWindowFuncType.Return:
                    return "Return to previous window ";
                case SwitchWindowFuncType.ControlBar:
                    return "Popup window move";
                case SwitchWindowFuncType.Close:
                    return "close win " + winId;
                case SwitchWindowFuncType.BackHome:
                    return "Return to HOME ";
                default:
                    return null;
            }
        }

        /// <summary>
        /// key is read only for Unicode. Every other case returns a fixed "Key ..." phrase whatever
        /// key holds.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchKeyboardFuncType switchKeyboardFuncType, string key) {
            switch (switchKeyboardFuncType) {
                case SwitchKeyboardFuncType.Backspace:
                    return "Key Backspace";
                case SwitchKeyboardFuncType.Cancel:
                    return "Key Cancel";
                case SwitchKeyboardFuncType.Clear:
                    return "Key Clear";
                case SwitchKeyboardFuncType.Return:
                    return "Key Return";
                case SwitchKeyboardFuncType.MoveCursor:
                    return "Key Move Cursor";
                case SwitchKeyboardFuncType.SelectText:
                    return "Key Select text";
                case SwitchKeyboardFuncType.ManipulateText:
                    return "Key Text operation";
                case SwitchKeyboardFuncType.Unicode:
                    // Wraps the key in two single quotes on each side, e.g. key "A" gives "Key
                    // UNICODE ''A''". A null or empty key leaves the label as "Key UNICODE " with
                    // its trailing space.
                    var info = "Key UNICODE ";
                    if (!string.IsNullOrEmpty(key)) {
                        info += "''" + key + "''";

                    }
                    return info;
                case SwitchKeyboardFuncType.MapKeyboard:
                    return "Key Mapping Keyboard";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Follows the same two-level rule as the system action-name overload, with
        /// switchImportExportType read only for ImportExportIsEnabled. The case order differs, but
        /// each listed value maps to a label here as well.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType) {
            switch (switchFKeySystemType) {
                case SwitchFKeySystemType.ClearEventsIsEnabled:
                    return "event clear";
                case SwitchFKeySystemType.ClearAllFormulaIsEnabled:
                    return "recipe clear";
                case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
                    return "Print Screen to USB/SD";
                case SwitchFKeySystemType.TouchCalibrationIsEnabled:
                    return "Jump to touch panel calibration";
                case SwitchFKeySystemType.ClearAllHistoryDataIsEnabled:
                    return "all history data clear";
                case SwitchFKeySystemType.ClearRwIsEnabled:
                    return "RW clear";
                case SwitchFKeySystemType.DataExportPdf:
                    return "Export PDF to USB/SD/HMI ";
                case SwitchFKeySystemType.ImportExportIsEnabled:
                    switch (switchImportExportType) {
                        case SwitchImportExportType.ProjectToHMI:
                            return "Import Project to HMI";
                        case SwitchImportExportType.HMIToProject:
                            return "Export Project from HMI";
                        case SwitchImportExportType.HMIToFormula:
                            return "Export Recipe from HMI";
                        case SwitchImportExportType.FormulaToHMI:
                            return "Import Recipe to HMI";
                        case SwitchImportExportType.HMIToRW:
                            return "Export RW data from HMI";
                        case SwitchImportExportType.RWToHMI:
                            return "Import RW data to HMI";
                        default:
                            return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Print and Macro give the same text as their action-name labels. The two transfer types
        /// use "... start" wording.
        /// </summary>
        public static string GetSwitchInfoInfoName(SwitchFunctionType switchFunctionType) {
            switch (switchFunctionType) {
                case SwitchFunctionType.DataTransfer:
                    return "Data Transfer start";
                case SwitchFunctionType.FormulaTransfer:
                    return "Recipe Transfer start";
                case SwitchFunctionType.Print:
                    return "Print Screen";
                case SwitchFunctionType.Macro:
                    return "Oper macro";
                default:
                    return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Uses "TSB" only for SwitchChangeType.Bit and "TSW" for every other value, e.g. Bit with
        /// componentId 7 gives "TSB 7". No value makes this return null.
        /// </summary>
        public static string GetSwitchChangeInfoWidgeName(int componentId, SwitchChangeType switchChangeType) {
            return $"{(switchChangeType == SwitchChangeType.Bit ? "TSB" : "TSW")} {componentId}";
        }
        #region 开关改变

        #region ActionName

        /// <summary>
        /// Maps the four toggle bit types to "Toggle ..." phrases. Any other SwitchType returns
        /// null.
        /// </summary>
        public static string GetSwitchChangeInfoActionName(SwitchType switchType) {
            switch (switchType) {
                case SwitchType.Open:
                    return "Toggle Set ON";
                case SwitchType.Close:
                    return "Toggle Set OFF";
                case SwitchType.Not:
                    return "Toggle Inverse";
                case SwitchType.Reset:
                    return "Toggle Reset";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only Add and Subtract word toggles have labels. Other SwitchWordType values return null.
        /// </summary>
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
        /// Not and Reset share the label "bit set " with a trailing space, so the info text alone
        /// cannot tell them apart.
        /// </summary>
        public static string GetSwitchChangeInfoInfoName(SwitchType switchType) {
            switch (switchType) {
                case SwitchType.Open:
                    return "bit set ON";
                case SwitchType.Close:
                    return "bit set OFF";
                case SwitchType.Not:
                case SwitchType.Reset:
                    return "bit set ";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives the same strings as the word-switch info labels for Add and Subtract, trailing
        /// spaces included.
        /// </summary>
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
        /// Any OperationAttrib other than NumericInput is labelled "AE", e.g. NumericInput with id
        /// 4 gives "NE 4".
        /// </summary>
        public static string GetNumericCharInfoWidgeName(int componentId, OperationAttrib operationAttrib) {
            return $"{(operationAttrib == OperationAttrib.NumericInput ? "NE" : "AE")} {componentId}";
        }
        #region 数字字符输入操作

        #region ActionName

        /// <summary>
        /// Uses the same two-way test as the widget name, so every non-numeric attribute counts as
        /// a string entry.
        /// </summary>
        public static string GetNumericCharInfoActionName(OperationAttrib operationAttrib) {
            return operationAttrib == OperationAttrib.NumericInput ? "Set Numeric" : "Set String";
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Same rule as the action name: NumericInput gives "Numeric set", and any other value
        /// gives "String set". No value returns null.
        /// </summary>
        public static string GetNumericCharInfoInfoName(OperationAttrib operationAttrib) {
            return operationAttrib == OperationAttrib.NumericInput ? "Numeric set" : "String set";
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the single-selector widget label with the "OL" prefix, e.g. componentId 2 gives
        /// "OL 2".
        /// </summary>
        public static string GetSingleSelectorInfoWidgeName(int componentId) {
            return $"OL {componentId}";
        }
        #region 输出选择操作

        #region ActionName

        /// <summary>
        /// ComponentSetting and 绑定字符文本 share "Change Status". Any other data source root returns
        /// null.
        /// </summary>
        public static string GetSingleSelectorInfoActionName(DataSourceRootType dataSourceRootType) {
            switch (dataSourceRootType) {
                case DataSourceRootType.ComponentSetting:
                case DataSourceRootType.绑定字符文本:
                    return "Change Status";
                case DataSourceRootType.UserName:
                    return "Change User Name";
                case DataSourceRootType.SamplingHistory:
                    return "Change Sample file";
                case DataSourceRootType.AlertAndEventTime:
                    return "Change Alarm and Event Time";
                default:
                    return null;
            }
        }

        #endregion

        #region InfoName

        /// <summary>
        /// res is returned only for the ComponentSetting and 绑定字符文本 cases. The other listed cases
        /// return their own literals, each ending with a trailing space.
        /// </summary>
        public static string GetSingleSelectorInfoInfoName(DataSourceRootType dataSourceRootType) {
            var res = "Change ";

            switch (dataSourceRootType) {
                case DataSourceRootType.ComponentSetting:
                case DataSourceRootType.绑定字符文本:
                    return res;
                case DataSourceRootType.UserName:
                    return "Change User Name ";

                case DataSourceRootType.SamplingHistory:
                    return "Change file ";
                case DataSourceRootType.AlertAndEventTime:
                    return "Change time ";
                default:
                    return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the slider widget label with the "SL" prefix, e.g. componentId 9 gives "SL 9".
        /// </summary>
        public static string GetSlidingInfoWidgeName(int componentId) {
            return $"SL {componentId}";
        }
        #region 滑动操作

        #region ActionName

        /// <summary>
        /// Takes no input, so every slider record gets the same action label.
        /// </summary>
        public static string GetSlidingInfoActionName() {
            return "Slid setting value";
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Returns "value " with a trailing space. Nothing is appended to it in this method.
        /// </summary>
        public static string GetSlidingInfoInfoName() {
            return "value ";
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the recipe-view widget label with the "RV" prefix, e.g. componentId 1 gives "RV
        /// 1".
        /// </summary>
        public static string GetRecipeDisplayInfoWidgeName(int componentId) {
            return $"RV {componentId}";
        }
        #region 配方改变记录

        #region AddressName

        /// <summary>
        /// Recipe views supply an address label instead of an action label, and it is the same for
        /// every component.
        /// </summary>
        public static string GetRecipeDisplayInfoAddressName() {
            return "recipe";
        }

        #endregion

        #region InfoName

        /// <summary>
        /// Returns the same fixed text for every recipe change, with no component data in it.
        /// </summary>
        public static string GetRecipeDisplayInfoInfoName() {
            return "change record";
        }

        #endregion

        #endregion
    }
}
