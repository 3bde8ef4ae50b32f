/*
 * Builds the short English labels that go into operation records for interactive HMI parts: a
 * widget name made of a type prefix and the component ID, an action name, and an info or record
 * text. The parts covered are switches, toggle switches, numeric and string entry, single
 * selectors, sliders and recipe displays. Every method is static and keeps no state, so the calls
 * can come in any order and from any thread. Most methods map an enum value to a fixed string
 * through a switch and return null for values they do not list. A few info methods append extra
 * data from their arguments, such as a window ID, a key, a constant or a bit digit.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Build.ModelExtensions
{
    /// <summary>
    /// Holds only static methods and no fields. The regions group the methods by part kind, and
    /// each kind has a widget-name, action-name and info-name method. The same method name is
    /// overloaded on the enum type, so the compiler picks the mapping from the argument's static
    /// type.
    /// </summary>
    public class OperationRecordInfoUtil
    {
        #region 开关中部件Widget名称处理
        /// <summary>
        /// 获取开关中部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件I</param>
        public static String GetSwitchInfoWidgeName(int componentId)
        {
            // The widget name is the fixed prefix, one space, then the ID in its default integer
            // format. For example, componentId 12 gives "SW 12" and -3 gives "SW -3"; the ID is
            // not range-checked.
            return String.Format("{0} {1}", "SW", componentId);
        }
        #endregion
        #region 开关中的部件的Action名称处理
        /// <summary>
        /// 获取开关中的部件的Action名称
        /// </summary>
        /// <param name="switchBitFuncType">开关中的部件的操作方式</param>
        /// <returns></returns>
        public static String GetSwitchInfoActionName(SwitchBitFuncType switchBitFuncType)
        {
            // The result starts as null and this switch has no default branch, so any
            // SwitchBitFuncType value not listed below, including a value cast from an unlisted
            // integer, returns null.
            String result = null;
            switch (switchBitFuncType)
            {
                case SwitchBitFuncType.SetOn:
                    result = "Set ON";
                    break;
                case SwitchBitFuncType.SetOff:
                    result = "Set OFF";
                    break;
                case SwitchBitFuncType.Reset:
                    result = "Reset";
                    break;
                case SwitchBitFuncType.Inverse:
                    result = "Inverse";
                    break;
                case SwitchBitFuncType.OnPulse:
                    result = "On Pulse";
                    break;
                case SwitchBitFuncType.OffPulse:
                    result = "Off Pulse";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Maps word-switch operations to their action labels. The explicit default only restates
        /// the initial null, so a new enum member returns null until a case is added here.
        /// </summary>
        public static String GetSwitchInfoActionName(SwitchWordFuncType switchWordFuncType)
        {
            String result = null;
            switch (switchWordFuncType)
            {
                case SwitchWordFuncType.AddValue:
                    result = "Add Value";
                    break;
                case SwitchWordFuncType.SubtractValue:
                    result = "Subtract Value";
                    break;
                case SwitchWordFuncType.IncreaseValue:
                    result = "Increase Value";
                    break;
                case SwitchWordFuncType.DecreaseValue:
                    result = "Decrease Value";
                    break;
                case SwitchWordFuncType.SetUpConstants:
                    result = "Set up constants";
                    break;
                case SwitchWordFuncType.SetUpSymbol:
                    result = "Set up Character String";
                    break;
                case SwitchWordFuncType.SetUpFiguresByBit:
                    result = "Set up figures By bit";
                    break;
                case SwitchWordFuncType.LogicOperation:
                    result = "Logic Operation";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Maps window-switch operations to action labels. Each of the six listed members has its
        /// own text, and any other value returns null.
        /// </summary>
        public static String GetSwitchInfoActionName(SwitchWindowFuncType switchWindowFuncType)
        {
            String result = null;
            switch (switchWindowFuncType)
            {
                case SwitchWindowFuncType.SwitchWindow:
                    result = "Switch window";
                    break;
                case SwitchWindowFuncType.CloseWindow:
                    result = "Close Popup window";
                    break;
                case SwitchWindowFuncType.ReturnToHomeWindow:
                    result = "Return to main window";
                    break;
                case SwitchWindowFuncType.PopupWindow:
                    result = "Popup window";
                    break;
                case SwitchWindowFuncType.ControlWindow:
                    result = "Control Popup window";
                    break;
                case SwitchWindowFuncType.ReturnToPreviousWindow:
                    result = "Return to previous window";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 开关中部件用户键盘操作方式
        /// </summary>
        /// <param name="switchKeyboardFuncType">开关中部件用户键盘操作方式</param>
        public static String GetSwitchInfoActionName(SwitchKeyboardFuncType switchKeyboardFuncType)
        {
            // Covers the nine keyboard operations one to one, and anything else returns null. The
            // matching info overload below also takes the key text, but this action label never
            // includes it.
            String result = null;
            switch (switchKeyboardFuncType)
            {
                case SwitchKeyboardFuncType.OperUnicode:
                    result = "Oper UNICODE key";
                    break;
                case SwitchKeyboardFuncType.OperCancel:
                    result = "Oper Cancel";
                    break;
                case SwitchKeyboardFuncType.OperBackspace:
                    result = "Oper Backspace";
                    break;
                case SwitchKeyboardFuncType.OperReturn:
                    result = "Oper Return";
                    break;
                case SwitchKeyboardFuncType.OperText:
                    result = "Oper Text";
                    break;
                case SwitchKeyboardFuncType.MoveCursor:
                    result = "Move Cursor";
                    break;
                case SwitchKeyboardFuncType.OperClear:
                    result = "Oper Clear";
                    break;
                case SwitchKeyboardFuncType.SelectText:
                    result = "Select Text";
                    break;
                case SwitchKeyboardFuncType.OperKeyboardMapping:
                    result = "Oper Keyboard mapping";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// The second argument is read only when the first is ImportExport; for every other system
        /// type it is ignored and may hold any value. ImportExport paired with an unlisted
        /// import/export type returns null, just like an unlisted system type.
        /// </summary>
        public static String GetSwitchInfoActionName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType)
        {
            String result = null;
            switch (switchFKeySystemType)
            {
                case SwitchFKeySystemType.ClearEvent:
                    result = "Clear Event";
                    break;
                case SwitchFKeySystemType.PrintScreenToUsbSd:
                    // This label keeps a trailing space, unlike the matching info text, so the two
                    // strings for the same operation are not equal.
                    result = "Print Screen to USB/SD ";
                    break;
                case SwitchFKeySystemType.ImportExport:
                    // The inner switch picks the direction-specific label. Its break statements
                    // leave only the inner switch, and the break after it then leaves the outer
                    // one.
                    switch (switchImportExportType)
                    {
                        case SwitchImportExportType.ImportRecipeFromUsbSdAll:
                            result = "Import Recipe to HMI";
                            break;
                        case SwitchImportExportType.ImportRwDataToHmi:
                            result = "Import RW data to HMI";
                            break;
                        case SwitchImportExportType.ImportProject:
                            result = "Import Project to HMI";
                            break;
                        case SwitchImportExportType.ExportProject:
                            result = "Export Project from HMI";
                            break;
                        case SwitchImportExportType.ExportRecipeAll:
                            result = "Export Recipe from HMI";
                            break;
                        case SwitchImportExportType.ExportRwDataFromHmi:
                            result = "Export RW data from HMI";
                            break;
                        default:
                            result = null;
                            break;
                    }
                    break;
                case SwitchFKeySystemType.Calibration:
                    result = "Jump to touch panel calibration";
                    break;
                case SwitchFKeySystemType.ClearAllRecipe:
                    result = "Clear all recipe";
                    break;
                case SwitchFKeySystemType.ClearRw:
                    result = "Clear RW";
                    break;
                case SwitchFKeySystemType.Export:
                    result = "Export PDF to USB/SD/HMI";
                    break;
                case SwitchFKeySystemType.ClearAllHistoryData:
                    result = "Clear all history data";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps general function switches to action labels. The four listed types have text, and
        /// any other value returns null.
        /// </summary>
        public static String GetSwitchInfoActionName(SwitchFunctionType switchFunctionType)
        {
            String result = null;
            switch (switchFunctionType)
            {
                case SwitchFunctionType.OperMacro:
                    result = "Oper macro";
                    break;
                case SwitchFunctionType.PrintScreen:
                    result = "Print Screen";
                    break;
                case SwitchFunctionType.DataTransferStart:
                    result = "Start DataTransfer";
                    break;
                case SwitchFunctionType.RecipeTransferStart:
                    result = "Start Recipe Transfer";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        #endregion
        #region 开关中部件操作记录处理
        /// <summary>
        /// 开关中部件定位
        /// </summary>
        public static String GetSwitchInfoInfoName(SwitchBitFuncType switchBitFuncType)
        {
            // These info texts are separate from the action names above and differ in wording and
            // case, for example "bit set ON" versus "Set ON". The mapping is still one to one for
            // the six bit operations, and with no default any other value returns null.
            String result = null;
            switch (switchBitFuncType)
            {
                case SwitchBitFuncType.SetOn:
                    result = "bit set ON";
                    break;
                case SwitchBitFuncType.Reset:
                    result = "Bit set Reset";
                    break;
                case SwitchBitFuncType.Inverse:
                    result = "Bit set inverse";
                    break;
                case SwitchBitFuncType.OnPulse:
                    result = "Bit set On pulse";
                    break;
                case SwitchBitFuncType.OffPulse:
                    result = "Bit set Off pulse";
                    break;
                case SwitchBitFuncType.SetOff:
                    result = "bit set OFF";
                    break;

            }
            return result;
        }
        /// <summary>
        /// Unlike the other overloads, this one reads the whole usage object, so usage must not be
        /// null because FuncType is read before any check. The text depends on FuncType plus, for
        /// some types, data nested in ConstSet or BitCaculate. The word-based labels end in a
        /// space, which keeps anything concatenated after them separated.
        /// </summary>
        public static String GetSwitchInfoInfoName(WordSwitchActionUsageData usage)
        {
            String result = null;
            switch (usage.FuncType)
            {
                case SwitchWordFuncType.AddValue:
                    result = "Word add ";
                    break;
                case SwitchWordFuncType.SubtractValue:
                    result = "Word subtract ";
                    break;
                case SwitchWordFuncType.IncreaseValue:
                    result = "Start Word add ";
                    break;
                case SwitchWordFuncType.DecreaseValue:
                    result = "Start Word subtract ";
                    break;
                case SwitchWordFuncType.SetUpConstants:
                // SetUpConstants and LogicOperation fall through to the same label and append
                // nothing, whatever constant or operands the usage holds.
                case SwitchWordFuncType.LogicOperation:
                    result = "write ";
                    break;
                case SwitchWordFuncType.SetUpSymbol:
                    result = "write ";
                    // With no ConstSet the result is the bare "write " with its trailing space,
                    // not null.
                    if (usage.ConstSet == null) break;
                    // Only a constant source appends its value. For example, a constant of 12
                    // gives "write 12", and a null Constant becomes an empty string through the
                    // null-conditional, leaving "write ". Any other variable type also leaves
                    // "write ".
                    if (usage.ConstSet.ConstSet.VariableType == VariableType.Constant)
                    {
                        result = result + usage.ConstSet.ConstSet.Constant?.ToString();
                    }
                    break;
                case SwitchWordFuncType.SetUpFiguresByBit:
                    // Here result is still null, so a usage with no BitCaculate returns null. The
                    // SetUpSymbol case instead returns "write " when its data is missing.
                    if (usage.BitCaculate == null) break;
                    // Only Add and Subtract modes set a prefix. For any other mode result stays
                    // null, and the concatenation below then treats null as empty, so digit 3
                    // yields just "3".
                    if (usage.BitCaculate.BitwiseMode == SwitchBitwiseMode.Add)
                    {
                        result = "Add bit ";
                    }
                    else if (usage.BitCaculate.BitwiseMode == SwitchBitwiseMode.Subtract)
                    {
                        result = "Subtract bit ";
                    }
                    // Appends the digit in its default string form. For example, mode Add with
                    // BitwiseDigit 5 traces to "Add bit " + "5", giving "Add bit 5".
                    result = result + usage.BitCaculate.BitwiseDigit.ToString();
                    break;
            }

            return result;
        }
        /// <summary>
        /// 开关部件的画面切换方式
        /// </summary>
        /// <param name="switchWindowFuncType">开关部件的画面切换方式</param>
        /// <returns></returns>
        public static String GetSwitchInfoInfoName(SwitchWindowFuncType switchWindowFuncType, int winId)
        {
            // winId is used only for CloseWindow. For example, winId 7 gives "close win 7"; the
            // other cases ignore it. SwitchWindow has an action name above but no case here, so it
            // falls to the default and returns null.
            String result = null;
            switch (switchWindowFuncType)
            {
                case SwitchWindowFuncType.PopupWindow:
                    result = "Popup win ";
                    break;
                case SwitchWindowFuncType.CloseWindow:
                    result = "close win " + winId;
                    break;
                case SwitchWindowFuncType.ReturnToPreviousWindow:
                    result = "Return to previous window ";
                    break;
                case SwitchWindowFuncType.ReturnToHomeWindow:
                    result = "Return to HOME ";
                    break;
                case SwitchWindowFuncType.ControlWindow:
                    result = "Popup window move";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 开关中部件用户键盘操作方式
        /// </summary>
        /// <param name="switchKeyboardFuncType">开关中部件用户键盘操作方式</param>
        public static String GetSwitchInfoInfoName(SwitchKeyboardFuncType switchKeyboardFuncType, String key)
        {
            // Only OperUnicode uses the key argument. Every other keyboard operation returns a
            // fixed "Key ..." text regardless of key.
            String result = null;
            switch (switchKeyboardFuncType)
            {
                case SwitchKeyboardFuncType.OperUnicode:
                    result = "Key UNICODE ";
                    if (!String.IsNullOrEmpty(key))
                    {
                        // Wraps the key in two pairs of single quotes, so key "A" gives "Key
                        // UNICODE ''A''". A null or empty key skips this and leaves "Key UNICODE "
                        // with its trailing space.
                        result = result + "\'\'" + key + "\'\'";
                    }
                    break;
                case SwitchKeyboardFuncType.OperCancel:
                    result = "Key Cancel";
                    break;
                case SwitchKeyboardFuncType.OperBackspace:
                    result = "Key Backspace";
                    break;
                case SwitchKeyboardFuncType.OperReturn:
                    result = "Key Return";
                    break;
                case SwitchKeyboardFuncType.OperText:
                    result = "Key Text operation";
                    break;
                case SwitchKeyboardFuncType.MoveCursor:
                    result = "Key Move Cursor";
                    break;
                case SwitchKeyboardFuncType.OperClear:
                    result = "Key Clear";
                    break;
                case SwitchKeyboardFuncType.SelectText:
                    result = "Key Select text";
                    break;
                case SwitchKeyboardFuncType.OperKeyboardMapping:
                    result = "Key Mapping Keyboard";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 开关部件系统操作（F1－F13）的情形
        /// </summary>
        /// <param name="switchFKeySystemType">开关部件系统操作（F1－F13）的分类</param>
        /// <param name="switchImportExportType">导入导出操作的具体类型</param>
        /// <returns></returns>
        public static String GetSwitchInfoInfoName(SwitchFKeySystemType switchFKeySystemType, SwitchImportExportType switchImportExportType)
        {
            // Follows the same two-level selection as the action overload, with the import/export
            // type read only for ImportExport. Several texts differ from the action names, for
            // example "event clear" versus "Clear Event" and "recipe clear" versus "Clear all
            // recipe".
            String result = null;
            switch (switchFKeySystemType)
            {
                case SwitchFKeySystemType.ClearEvent:
                    result = "event clear";
                    break;
                case SwitchFKeySystemType.PrintScreenToUsbSd:
                    result = "Print Screen to USB/SD";
                    break;
                case SwitchFKeySystemType.ImportExport:
                    // The import/export labels here match the action-name overload word for word;
                    // only the order of the cases differs.
                    switch (switchImportExportType)
                    {
                        case SwitchImportExportType.ImportProject:
                            result = "Import Project to HMI";
                            break;
                        case SwitchImportExportType.ExportProject:
                            result = "Export Project from HMI";
                            break;
                        case SwitchImportExportType.ImportRecipeFromUsbSdAll:
                            result = "Import Recipe to HMI";
                            break;
                        case SwitchImportExportType.ExportRecipeAll:
                            result = "Export Recipe from HMI";
                            break;
                        case SwitchImportExportType.ExportRwDataFromHmi:
                            result = "Export RW data from HMI";
                            break;
                        case SwitchImportExportType.ImportRwDataToHmi:
                            result = "Import RW data to HMI";
                            break;
                        default:
                            result = null;
                            break;
                    }
                    break;
                case SwitchFKeySystemType.Calibration:
                    result = "Jump to touch panel calibration";
                    break;
                case SwitchFKeySystemType.ClearAllRecipe:
                    result = "recipe clear";
                    break;
                case SwitchFKeySystemType.ClearRw:
                    result = "RW clear";
                    break;
                case SwitchFKeySystemType.Export:
                    // This one keeps a trailing space, while the matching action name does not.
                    result = "Export PDF to USB/SD/HMI ";
                    break;
                case SwitchFKeySystemType.ClearAllHistoryData:
                    result = "all history data clear";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Maps function switches to info texts. Only the two transfer entries differ from their
        /// action names, putting "start" after the subject instead of before it.
        /// </summary>
        public static String GetSwitchInfoInfoName(SwitchFunctionType switchFunctionType)
        {
            String result = null;
            switch (switchFunctionType)
            {
                case SwitchFunctionType.OperMacro:
                    result = "Oper macro";
                    break;
                case SwitchFunctionType.PrintScreen:
                    result = "Print Screen";
                    break;
                case SwitchFunctionType.DataTransferStart:
                    result = "Data Transfer start";
                    break;
                case SwitchFunctionType.RecipeTransferStart:
                    result = "Recipe Transfer start";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        #endregion
        #region 切换开关部件Widget名称处理
        /// <summary>
        /// 获取切换开关部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件ID</param>
        public static String GetSwitchChangeInfoWidgeName(int componentId, SwitchChangeType switchChangeType)
        {
            // Only SwitchChangeType.TSB gives the "TSB" prefix; every other value, including
            // unlisted ones, gives "TSW". For example, ID 4 with TSB gives "TSB 4", and with any
            // other type it gives "TSW 4".
            return string.Format("{0} {1}", switchChangeType == SwitchChangeType.TSB ? "TSB" : "TSW", componentId);
        }
        #endregion
        #region 切换开关中的部件的Action名称处理
        /// <summary>
        /// 获取开关开关中的部件的Action名称
        /// </summary>
        /// <param name="SwitchType">开关开关中的部件的操作方式</param>
        /// <returns></returns>
        public static String GetSwitchChangeInfoActionName(SwitchType switchType)
        {
            // Same null-by-default pattern as the bit-switch mapping: the switch has no default
            // branch, so an unlisted SwitchType returns null.
            String result = null;
            switch (switchType)
            {
                case SwitchType.SetON:
                    result = "Toggle Set ON";
                    break;
                case SwitchType.SetOFF:
                    result = "Toggle Set OFF";
                    break;
                case SwitchType.Inverse:
                    result = "Toggle Inverse";
                    break;
                case SwitchType.Reset:
                    result = "Toggle Reset";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Only Add and Subtract have labels; any other SwitchWordType returns null.
        /// </summary>
        public static String GetSwitchChangeInfoActionName(SwitchWordType switchWordType)
        {
            if (switchWordType == SwitchWordType.Add)
            {
                return "Toggle Add Value";
            }
            else if (switchWordType == SwitchWordType.Subtract)
            {
                return "Toggle Subtract Value";
            }
            return null;
        }
        #endregion
        #region 切换开关中部件操作记录处理
        /// <summary>
        /// 开关开关中部件定位
        /// </summary>
        public static String GetSwitchChangeInfoInfoName(SwitchType switchType)
        {
            // Inverse and Reset both map to the same "bit set " text, so these info texts cannot
            // tell the two operations apart.
            String result = null;
            switch (switchType)
            {
                case SwitchType.SetON:
                    result = "bit set ON";
                    break;
                case SwitchType.SetOFF:
                    result = "bit set OFF";
                    break;
                case SwitchType.Inverse:
                    result = "bit set ";
                    break;
                case SwitchType.Reset:
                    result = "bit set ";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Returns null for any value other than Add or Subtract. The two labels end in a space,
        /// matching the word-switch info texts above.
        /// </summary>
        public static String GetSwitchChangeInfoInfoName(SwitchWordType switchWordType)
        {
            String result = null;
            if (switchWordType == SwitchWordType.Add)
            {
                result = "Word add ";
            }
            else if (switchWordType == SwitchWordType.Subtract)
            {
                result = "Word subtract ";
            }
            return result;
        }
        #endregion
        #region 数值显示部件Widget名称处理
        /// <summary>
        /// 获取开关数值显示部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件ID</param>
        public static String GetNumericCharInfoWidgeName(int componentId, OperationAttrib operationAttrib)
        {
            // Any value other than NUMERIC, including unlisted ones, is treated as the string form
            // "AE". For example, NUMERIC with ID 9 gives "NE 9", and anything else gives "AE 9".
            var param0 = operationAttrib == OperationAttrib.NUMERIC ? "NE" : "AE";
            return string.Format("{0} {1}", param0, componentId);
        }
        #endregion
        #region 数值显示部件的Action名称处理
        /// <summary>
        /// 获取数值显示部件的Action名称
        /// </summary>
        /// <param name="typeAttrib">数值显示部件类型</param>
        /// <returns></returns>
        public static String GetNumericCharInfoActionName(OperationAttrib operationAttrib)
        {
            // The same two-way split as the widget name: NUMERIC gives the numeric label, and
            // every other value falls to the string label, so this never returns null.
            if (operationAttrib == OperationAttrib.NUMERIC)
            {
                return "Set Numeric";
            }
            return "Set String";
        }
        #endregion
        #region 数值显示部件操作记录处理
        /// <summary>
        /// 数值显示部件定位
        /// </summary>
        public static String GetNumericCharInfoInfoName(OperationAttrib operationAttrib)
        {
            // Never returns null, because any value other than NUMERIC gives "String set".
            if (operationAttrib == OperationAttrib.NUMERIC)
            {
                return "Numeric set";
            }
            return "String set";
        }
        #endregion
        #region 单选部件Widget名称处理
        /// <summary>
        /// 获取开关单选部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件ID</param>
        public static String GetSingleSelectorInfoWidgeName(int componentId)
        {
            // Uses the fixed "OL" prefix, so componentId 2 gives "OL 2".
            return string.Format("{0} {1}", "OL", componentId);
        }
        #endregion
        #region 单选部件的Action名称处理
        /// <summary>
        /// 获取单选部件的Action名称
        /// </summary>
        /// <param name="dataSourceRootType">单选部件中的部件的操作方式</param>
        /// <returns></returns>
        public static String GetSingleSelectorInfoActionName(DataSourceRootType dataSourceRootType)
        {
            // State and Min share the label "Change Status". Any DataSourceRootType without a case
            // returns null because the switch has no default branch.
            String result = null;
            switch (dataSourceRootType)
            {
                case DataSourceRootType.State:
                    result = "Change Status";
                    break;
                case DataSourceRootType.StaSample:
                    result = "Change Sample file";
                    break;
                case DataSourceRootType.Min:
                    result = "Change Status";
                    break;
                case DataSourceRootType.User_Name:
                    result = "Change User Name";
                    break;
                case DataSourceRootType.AlmEvtTime:
                    result = "Change Alarm and Event Time";
                    break;
            }
            return result;
        }
        #endregion
        #region 单选部件操作记录处理
        /// <summary>
        /// 单选部件定位
        /// </summary>
        /// <param name="DataSourceRootType">单选部件类型</param>
        public static String GetSingleSelectorInfoInfoName(DataSourceRootType dataSourceRootType)
        {
            // State and Min share the same case through fall-through, which matches their shared
            // action name above. As with the action names, unlisted values return null, and every
            // listed text ends in a space.
            String result = null;
            switch (dataSourceRootType)
            {
                case DataSourceRootType.State:
                case DataSourceRootType.Min:
                    result = "Change ";
                    break;
                case DataSourceRootType.StaSample:
                    result = "Change file ";
                    break;
                case DataSourceRootType.User_Name:
                    result = "Change User Name ";
                    break;
                case DataSourceRootType.AlmEvtTime:
                    result = "Change time ";
                    break;
            }
            return result;
        }
        #endregion

        #region 滑动调节部件Widget名称处理
        /// <summary>
        /// 获取滑动调节部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件ID</param>
        public static String GetSlidingInfoWidgeName(int componentId)
        {
            // Uses the fixed "SL" prefix, so componentId 15 gives "SL 15".
            return string.Format("{0} {1}", "SL", componentId);
        }
        #endregion
        #region 滑动调节部件的Action名称处理
        /// <summary>
        /// 获取滑动调节部件的Action名称
        /// </summary>
        /// <returns></returns>
        public static String GetSlidingInfoActionName()
        {
            // The slider has a single action, so no argument is needed and the label never
            // changes.
            return "Slid setting value";
        }
        #endregion
        #region 滑动调节部件操作记录处理
        /// <summary>
        /// 滑动调节部件定位
        /// </summary>
        public static String GetSlidingInfoInfoName()
        {
            // Always returns the same text with a trailing space, which keeps anything
            // concatenated after it separated.
            return "value ";
        }
        #endregion
        #region 配方显示部件Widget名称处理
        /// <summary>
        /// 获取开关配方显示部件的Widge名称
        /// </summary>
        /// <param name="componentId">部件ID</param>
        public static String GetRecipeDisplayInfoWidgeName(int componentId)
        {
            // Uses the fixed "RV" prefix, so componentId 1 gives "RV 1".
            return string.Format("{0} {1}", "RV", componentId);
        }
        #endregion
        #region 配方显示部件操作记录处理
        /// <summary>
        /// 配方显示部件定位
        /// </summary>
        public static String GetRecipeDisplayInfoAddressName()
        {
            // Returns a fixed address text with no component or record data in it.
            return "recipe";
        }
        /// <summary>
        /// 配方显示部件堆栈值修改
        /// </summary>
        public static String GetRecipeDisplayInfoInfoName()
        {
            // Returns a fixed text for recipe record changes. Unlike the other part kinds, the
            // recipe display has no action-name method here.
            return "change record";
        }
        #endregion
    }
}
