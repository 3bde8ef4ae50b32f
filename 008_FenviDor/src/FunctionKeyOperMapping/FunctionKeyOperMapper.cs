/*
 * Turns a function key's configured action into an Oper. The entry point, BuildOper, reads the
 * action's Function type and hands keyboard, print and system actions to their own builders; macro
 * actions go to OperationFactory. Each builder sets a base operation code in _flag. Where the
 * action has a sub-choice, the builder ORs a selector into the top byte of _flag and may fill _prm
 * or _prtPrm. The system builder also reads and writes static AddressMapper flags, so the order of
 * calls matters: one call can change what later calls see.
 */
using AddressMapping;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using Operations;

namespace FunctionKeyOperMapping
{
    internal static class FunctionKeyOperMapper
    {
        /// <summary>
        /// Extension entry point on object. The first cast requires a to be a
        /// SwitchActionBaseData&lt;FunctionKeySwitchActionData&gt;, and every branch except default
        /// casts a again to FunctionKeySwitchActionData, so a wrong runtime type throws
        /// InvalidCastException rather than giving an empty result.
        /// </summary>
        public static Oper BuildOper(this object a, object b)
        {
            var x = new Oper();
            switch (((SwitchActionBaseData<FunctionKeySwitchActionData>)a).Function)
            {
                case SwitchFunctionType.Keyboard:
                    return GetKeyboardFunction(a);
                case SwitchFunctionType.Macro:
                    // Macro actions carry no code of their own here: the Oper comes from
                    // OperationFactory, built from the macro's Macro value.
                    return OperationFactory.BuildGuidOperation(((FunctionKeySwitchActionData)a).MacroFunc.Macro);
                case SwitchFunctionType.Print:
                    return GetPrintInfo(a);
                case SwitchFunctionType.System:
                    return GetSystemFunction(a);
                default:
                    // A Function value not listed above gives a new Oper with its default _flag
                    // and parameters.
                    return x;
            }
        }

        /// <summary>
        /// Keyboard codes form a contiguous run from 769 (0x301) to 777 (0x309), one per
        /// SwitchKeyboardFuncType member handled below. A keyboard type outside these cases returns
        /// the Oper untouched.
        /// </summary>
        static Oper GetKeyboardFunction(this object a)
        {
            var x = new Oper();
            var keyboard = ((FunctionKeySwitchActionData)a).KeyboardFunc;
            switch (keyboard.KeyboardFuncType)
            {
                case SwitchKeyboardFuncType.Return:
                    // Return, Backspace, Clear and Cancel take no sub-choice, so the base code
                    // alone is the whole flag.
                    x._flag = 769;
                    break;
                case SwitchKeyboardFuncType.Backspace:
                    x._flag = 770;
                    break;
                case SwitchKeyboardFuncType.Clear:
                    x._flag = 771;
                    break;
                case SwitchKeyboardFuncType.Cancel:
                    x._flag = 772;
                    break;
                case SwitchKeyboardFuncType.Unicode:
                    x._flag = 773;
                    // Only the first character of Key is sent; an empty or null Key leaves the
                    // parameter unset.
                    if (!string.IsNullOrEmpty(keyboard.Key))
                        x._prm[0] = VarFactory.StringToVar(keyboard.Key[0].ToString(), true, false);
                    break;
                case SwitchKeyboardFuncType.MoveCursor:
                    // The direction selector goes in the top byte, so the base code survives the
                    // OR. For example, MoveLeft gives 774 | 0x03000000 = 0x03000306.
                    x._flag = 774;
                    var dir = keyboard.CursorDirection;
                    // A direction not listed leaves _flag at the bare 774, with no selector byte.
                    switch (dir)
                    {
                        case SwitchCursorDirection.MoveUp:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchCursorDirection.MoveDown:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchCursorDirection.MoveLeft:
                            x._flag |= 0x03000000;
                            break;
                        case SwitchCursorDirection.MoveRight:
                            x._flag |= 0x04000000;
                            break;
                        case SwitchCursorDirection.BOL:
                            x._flag |= 0x05000000;
                            break;
                        case SwitchCursorDirection.EOL:
                            x._flag |= 0x06000000;
                            break;
                        case SwitchCursorDirection.First:
                            x._flag |= 0x07000000;
                            break;
                        case SwitchCursorDirection.Last:
                            x._flag |= 0x08000000;
                            break;
                    }
                    break;
                case SwitchKeyboardFuncType.SelectText:
                    x._flag = 775;
                    var selType = keyboard.TextSelectionType;
                    // For example, End gives 775 | 0x02000000 = 0x02000307. Any other selection
                    // type falls to default and keeps the bare 775.
                    switch (selType)
                    {
                        case SwitchTextSelectionType.Begin:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchTextSelectionType.End:
                            x._flag |= 0x02000000;
                            break;
                        default:
                            break;
                    }
                    break;
                case SwitchKeyboardFuncType.ManipulateText:
                    x._flag = 776;
                    var forType = keyboard.TextManipulationType;
                    // For example, Paste gives 776 | 0x03000000 = 0x03000308. Unlisted values keep
                    // the bare 776.
                    switch (forType)
                    {
                        case SwitchTextManipulationType.Copy:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchTextManipulationType.Cut:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchTextManipulationType.Paste:
                            x._flag |= 0x03000000;
                            break;
                        case SwitchTextManipulationType.DeleteRow:
                            x._flag |= 0x04000000;
                            break;
                    }
                    break;
                case SwitchKeyboardFuncType.MapKeyboard:
                    x._flag = 777;
                    var mapType = keyboard.MapKeyboardFunction;
                    // For example, Return gives 777 | 0x06000000 = 0x06000309, while Cancel gives
                    // 0x05000309. Unlisted values keep the bare 777.
                    switch (mapType)
                    {
                        case SwitchMapKeyboardFunction.Forward:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchMapKeyboardFunction.Backward:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchMapKeyboardFunction.Upward:
                            x._flag |= 0x03000000;
                            break;
                        case SwitchMapKeyboardFunction.Downward:
                            x._flag |= 0x04000000;
                            break;
                        case SwitchMapKeyboardFunction.Cancel:
                            x._flag |= 0x05000000;
                            break;
                        case SwitchMapKeyboardFunction.Return:
                            x._flag |= 0x06000000;
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return x;
        }

        /// <summary>
        /// Builds the print operation. Orientation goes into _prtPrm, not into the top byte of
        /// _flag as with the keyboard and system codes.
        /// </summary>
        static Oper GetPrintInfo(this object a)
        {
            // 1537 is 0x601, outside the 0x3xx keyboard and 0x5xx system code ranges.
            var x = new Oper { _flag = 1537 };
            var px = ((FunctionKeySwitchActionData)a).Print.PrintOrientation;
            switch (px)
            {
                case SwitchPrintOrientation.Horizontal:
                    break;
                case SwitchPrintOrientation.Vertical:
                    // Vertical ORs bit 0x20 into _prtPrm, keeping any bits the new Oper already
                    // holds. Horizontal and unlisted orientations leave _prtPrm unchanged.
                    x._prtPrm |= 32;
                    break;
            }
            return x;
        }

        /// <summary>
        /// System codes run from 1281 (0x501) to 1288 (0x508). Before building the code, this
        /// method touches the shared static flags on AddressMapper.
        /// </summary>
        static Oper GetSystemFunction(this object a)
        {
            var x = new Oper();
            // This reset runs before the switch, so it applies to every system type, including the
            // early return for ClearEvents. Only the SpecifiedFile branch below sets
            // AllowOverwrite, and this method never clears it. Once a SpecifiedFile key has been
            // built, later calls leave UseFastPath as it is.
            if (!AddressMapper.AllowOverwrite)
            {
                AddressMapper.UseFastPath = false;
            }
            var system = ((FunctionKeySwitchActionData)a).SystemFunc;
            switch (system.SwitchFKeySystemType)
            {
                case SwitchFKeySystemType.ClearEventsIsEnabled:
                    // Returns the pair operation at once with code 1282, so nothing below applies
                    // to it.
                    return BuildOperPair(system.GroupBegin, system.GroupEnd);
                case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
                    // The ExtendedMemory selector is the top byte, as with the other choices. For
                    // example, USB2 gives 1284 | 0x02000000 = 0x02000504.
                    x._flag = 1284;
                    var memoryPath = system.ExtendedMemoryPath;
                    switch (memoryPath)
                    {
                        case SwitchExtendedMemoryType.USB1:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchExtendedMemoryType.USB2:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchExtendedMemoryType.SD:
                            x._flag |= 0x03000000;
                            break;
                        default:
                            break;
                    }
                    break;
                case SwitchFKeySystemType.ImportExportIsEnabled:
                    x._flag = 1283;
                    // For example, HMIToRW gives 1283 | 0x05000000 = 0x05000503. Unlisted
                    // import/export types keep the bare 1283.
                    switch (system.ImportExportType)
                    {
                        case SwitchImportExportType.ProjectToHMI:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchImportExportType.HMIToProject:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchImportExportType.FormulaToHMI:
                            x._flag |= 0x03000000;
                            break;
                        case SwitchImportExportType.HMIToFormula:
                            x._flag |= 0x04000000;
                            break;
                        case SwitchImportExportType.HMIToRW:
                            x._flag |= 0x05000000;
                            break;
                        case SwitchImportExportType.RWToHMI:
                            x._flag |= 0x06000000;
                            break;
                        default:
                            break;
                    }
                    break;
                case SwitchFKeySystemType.TouchCalibrationIsEnabled:
                    // Touch calibration and the three clear operations take no sub-choice and use
                    // the base code only.
                    x._flag = 1281;
                    break;
                case SwitchFKeySystemType.ClearAllFormulaIsEnabled:
                    x._flag = 1285;
                    break;
                case SwitchFKeySystemType.ClearRwIsEnabled:
                    x._flag = 1286;
                    break;
                case SwitchFKeySystemType.ClearAllHistoryDataIsEnabled:
                    x._flag = 1287;
                    break;
                case SwitchFKeySystemType.SpecifiedFileIsEnabled:
                    x._flag = 1288;
                    // For example, HMI gives 1288 | 0x04000000 = 0x04000508. Unlisted paths keep
                    // the bare 1288, but the static flags below are still set.
                    switch (system.SpecifiedFilePath)
                    {
                        case SwitchSpecifiedFileType.USB1:
                            x._flag |= 0x01000000;
                            break;
                        case SwitchSpecifiedFileType.USB2:
                            x._flag |= 0x02000000;
                            break;
                        case SwitchSpecifiedFileType.SD:
                            x._flag |= 0x03000000;
                            break;
                        case SwitchSpecifiedFileType.HMI:
                            x._flag |= 0x04000000;
                            break;
                    }
                    // Sets both shared flags after the code is built. Because AllowOverwrite is
                    // now true, the reset at the top of this method is skipped on later calls, and
                    // UseFastPath stays true.
                    AddressMapper.UseFastPath = true;
                    AddressMapper.AllowOverwrite = true;
                    break;
                default:
                    // Unlisted system types return a new Oper whose _flag was never set, though
                    // the UseFastPath reset above may already have run.
                    break;
            }
            return x;
        }

        /// <summary>
        /// Builds the group switch operation: code 1282 with the begin and end values, in that
        /// order, converted to Int variables, as the plain integers they are.
        /// </summary>
        public static Oper BuildOperPair(object a, object b)
        {
            var x = new Oper { _flag = 1282 };
            // Slot order is fixed: the first argument goes to slot 0 and the second to slot 1.
            // GetSystemFunction passes GroupBegin first and GroupEnd second.
            x._prm[0] = VarFactory.ObjectToVar(DataType.Int, a);
            x._prm[1] = VarFactory.ObjectToVar(DataType.Int, b);
            return x;
        }
    }
}
