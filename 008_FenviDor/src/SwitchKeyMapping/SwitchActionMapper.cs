/*
 * Turns a function key action record into one Oper build instruction. MapSwitchAction dispatches
 * on the function kind: keyboard, print and system actions go to private builders, and macros go
 * to the shared instruction factory. The keyboard and system builders assign a base code in the
 * low bits of _flag, and the Visit helpers or inline switches OR a variant code into the top byte.
 * System actions also read and write the static BuildLog specified-file flags, so the order in
 * which actions are mapped changes that shared state. Kinds without a case, such as screen jumps,
 * yield a default Oper.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Build.Common.Structs;

namespace SwitchKeyMapping
{
#pragma warning disable 1591 

	/// <summary>
	/// function key invoke to build
	/// </summary>
	internal static class SwitchActionMapper
	{

        /// <summary>
        /// build argument from function action data
        /// </summary>
        /// <param name="action">function key action data</param>
        /// <param name="context">not used</param>
        /// <returns></returns>
        public static Oper MapSwitchAction(this object action, object context)
        {
            // Because this is an extension on object, it can be called on any value, so the type
            // check happens only here. Any other type makes this cast throw.
            FunctionKeySwitchActionData funcData = (FunctionKeySwitchActionData)action;
            switch (funcData.Function)
            {
                case SwitchFunctionType.KeyboradFunc:
                    return  BuildKeyboardFun(funcData.KeyboardFunc);
                case SwitchFunctionType.MacroFunc:
                    // Macro actions are handed to the shared instruction factory with the macro
                    // reference, and its result is cast to Oper rather than built here.
                    return (Oper)InstructionBuilders.InstructionFactory.CreateGuidInstruction(funcData.MacroFunc.Macro);
                case SwitchFunctionType.PrintFunc:
                    return BuildPrintFunc(funcData.Print);
                case SwitchFunctionType.SystemFuncSeitc:
                    return BuildSystemFunc(funcData.SystemFunc);
                // Screen jumps have no builder and, like any unlisted kind, fall through to the
                // default operation returned below.
                case SwitchFunctionType.ScreenJumpFunc:
                default:
                    break;
            }
            // Every kind without a return above reaches this line, and the caller receives a
            // freshly constructed Oper with no flag set here.
            return new Oper();
        }

        /// <summary>
        /// build an operation holding a begin and an end value
        /// </summary>
        /// <param name="groupBegin">first value</param>
        /// <param name="groupEnd">second value</param>
        /// <returns></returns>
        public static Oper CreateOperPair(object groupBegin, object groupEnd)
        {
            // BuildSystemFunc uses this for the group display case. The fixed code 0x0502 marks
            // the pair, and both inputs are converted to Int variables in order: for example,
            // begin 3 and end 7 fill _prm[0] and _prm[1].
            Oper result = new Oper { _flag = 0x0502u };
            result._prm[0] = (Var)VarConversion.ValueConverter2.ConvertToVar(DataType.Int, groupBegin);
            result._prm[1] = (Var)VarConversion.ValueConverter2.ConvertToVar(DataType.Int, groupEnd);
            return result;
        }

        /// <summary>
        /// Each branch first assigns the base code for the keyboard kind, then the matching Visit
        /// helper ORs a variant into the top byte of _flag. The assignment must come before the
        /// helper call because the helpers only OR bits in, so assigning afterwards would wipe the
        /// variant. For example, CursorMoveFunc with Left gives 0x0306 | 0x02000000 = 0x02000306.
        /// </summary>
        private static Oper BuildKeyboardFun(KeyboardFuncActionData keyord)
        {
            Oper result = new Oper();
            switch (keyord.KeyboardFuncType)
            {
                case SwitchKeyboardFuncType.TextManipulationFunc:
                    result._flag = 0x0308u;
                    TextManipulationBuildVisit(keyord.TextManipulationType, ref result);
                    break;
                case SwitchKeyboardFuncType.MapFunc:
                    result._flag = 0x0309u;
                    MapFuncBuildVisit(keyord.MapKeyboardFunction, ref result);
                    break;
                case SwitchKeyboardFuncType.CursorMoveFunc:
                    result._flag = 0x0306u;
                    CursorMoveFuncBuildVisit(keyord.CursorDirection, ref result);
                    break;
                case SwitchKeyboardFuncType.TextSelectionFunc:
                    result._flag = 0x0307u;
                    TextSelectionFuncBuildVisit(keyord.TextSelectionType, ref result);
                    break;
                case SwitchKeyboardFuncType.CharKeyInpuyFunc:
                    result._flag = 0x0305u;
                    // Only the first character of Key is encoded; an empty or null Key leaves the
                    // parameter unset.
                    if (!string.IsNullOrEmpty(keyord.Key))
                        result._prm[0] = (Var)VarConversion.ValueConverter2.ToVarFromText(keyord.Key[0].ToString(), true, false);
                    break;
                case SwitchKeyboardFuncType.MouseClickFunc:
                    // Mouse click, non-mouse click, enter and cancel carry no variant or
                    // parameter; the base code alone identifies them.
                    result._flag = 0x0301u;
                    break;
                case SwitchKeyboardFuncType.NoneMouseClickFunc:
                     result._flag = 0x0302u;
                    break;
                case SwitchKeyboardFuncType.EnterFunc:
                    result._flag = 0x0303u;
                    break;
                case SwitchKeyboardFuncType.CancelFunc:
                    result._flag = 0x0304u;
                    break;
                // An unknown keyboard kind leaves the Oper as constructed, with no flag assigned.
                default:
                    break;
            }
            return result;
        }

        private static Oper BuildPrintFunc(PrintFuncActionData printData)
        {
            // The print operation has a single code. Orientation is recorded in _prtPrm instead of
            // in the top byte of _flag.
            Oper result = new Oper { _flag = 0x0601u };

            switch (printData.PrintOrientation)
            {
                case SwitchPrintOrientation.Horizontal:
                    // ORing zero leaves _prtPrm unchanged, so horizontal is simply the case where
                    // this method adds no bit.
                    result._prtPrm |= 0x00u;
                    break;
                case SwitchPrintOrientation.Verticai:
                    // Vertical adds bit 0x20 to whatever _prtPrm already holds on the new Oper.
                    result._prtPrm |= 0x20u;
                    break;
                default:
                    break;
            }
            return result;
        }



        /// <summary>
        /// FKeySystemFuncInvoke
        /// </summary>
        /// <param name="sysData">system action data</param>
        private static Oper BuildSystemFunc(SystemFuncActionData sysData)
        {
            Oper result = new Oper();
            // BuildLog is static state shared across calls. Until some SpecifiedFile action has
            // been mapped, each system action first clears SpecifiedFileUsed. Once the
            // SpecifiedFile case sets the latch, this reset is skipped and the flag stays true.
            // For example, mapping Stop, then SpecifiedFile, then Stop leaves SpecifiedFileUsed
            // false, then true, then true.
            if (!Converters3.BuildLog.SpecifiedFileLatched)
            {
                Converters3.BuildLog.SpecifiedFileUsed = false;
            }
            // Most cases set a base code. The multi-variant cases then OR a sub-code into the top
            // byte, which stays zero when the sub-type matches no case.
            switch (sysData.SwitchFKeySystemType)
            {
                case SwitchFKeySystemType.Finishi:
                    result._flag = 0x0501u;
                    break;
                case SwitchFKeySystemType.Stop:
                    result._flag = 0x0505u;
                    break;
                case SwitchFKeySystemType.ExecExit:
                    result._flag = 0x0506u;
                    break;
                case SwitchFKeySystemType.Return:
                    result._flag = 0x0507u;
                    break;
                case SwitchFKeySystemType.ExGrpDsp:
                    // Replaces result entirely with the two-parameter operation. Group display
                    // therefore gets code 0x0502 and the group range in _prm, rather than a code
                    // set here.
                    result = CreateOperPair(sysData.GroupBegin, sysData.GroupEnd);
                    break;
                case SwitchFKeySystemType.ExtendedMemory:
                    result._flag = 0x0504u;
                    // For example, AllExMem gives 0x0504 | 0x03000000 = 0x03000504.
                    switch (sysData.ExtendedMemoryPath)
                    {
                        case SwitchExtendedMemoryType.DataExMem:
                            result._flag |= 0x01000000u;
                            break;
                        case SwitchExtendedMemoryType.NormalExMem:
                            result._flag |= 0x02000000u;
                            break;
                        case SwitchExtendedMemoryType.AllExMem:
                            result._flag |= 0x03000000u;
                            break;
                        default :
                            break;
                    }
                    break;
                case SwitchFKeySystemType.ImportExport:
                    result._flag = 0x0503u;
                    // Sub-codes 1 to 6 in the top byte select the six import or export variants;
                    // for example, ExportTapeFile gives 0x04000503.
                    switch (sysData.ImportExportType)
                    {
                        case SwitchImportExportType.ImportAll:
                            result._flag |= 0x01000000u;
                            break;
                        case SwitchImportExportType.ExportAll:
                            result._flag |= 0x02000000u;
                            break;
                        case SwitchImportExportType.ImportTapeFile:
                            result._flag |= 0x03000000u;
                            break;
                        case SwitchImportExportType.ExportTapeFile:
                            result._flag |= 0x04000000u;
                            break;
                        case SwitchImportExportType.ImportMacroFile:
                            result._flag |= 0x05000000u;
                            break;
                        case SwitchImportExportType.ExportMacroFile:
                            result._flag |= 0x06000000u;
                            break;
                        default:
                            break;
                    }
                    break;
                case SwitchFKeySystemType.SpecifiedFile:
                    result._flag = 0x0508u;
                    switch (sysData.SpecifiedFilePath)
                    {
                        case SwitchSpecifiedFileType.Abb:
                            result._flag |= 0x01000000u;
                            break;
                        case SwitchSpecifiedFileType.Cmt:
                            result._flag |= 0x02000000u;
                            break;
                        case SwitchSpecifiedFileType.Macro:
                            result._flag |= 0x03000000u;
                            break;
                        case SwitchSpecifiedFileType.Tape:
                            result._flag |= 0x04000000u;
                            break;
                        default:
                            break;
                    }
                    // These are set even when the path type matched no case, so an unknown path
                    // still marks the specified file as used. Nothing in this class clears the
                    // latch again.
                    Converters3.BuildLog.SpecifiedFileUsed = true;
                    Converters3.BuildLog.SpecifiedFileLatched = true;
                    break;
                // An unknown system type returns the Oper as constructed, but the
                // SpecifiedFileUsed reset above has already happened.
                default:
                    break;
            }
            return result;
        }

        #region ///<Keyboard Build

        /// <summary>
        /// Maps the eight cursor directions to top-byte codes 1 through 8 on an Oper whose base
        /// code the caller has already set. The Oper is passed by ref so the ORed bits land in the
        /// caller's result. Any other direction adds nothing.
        /// </summary>
        private static void CursorMoveFuncBuildVisit(SwitchCursorDirection keyboard, ref Oper oper)
        {
            switch (keyboard)
            {
                case SwitchCursorDirection.Return:
                    oper._flag |= 0x01000000u;
                    break;
                case SwitchCursorDirection.Left:
                    oper._flag |= 0x02000000u;      
                    break;
                case SwitchCursorDirection.Right:
                    oper._flag |= 0x03000000u;
                    break;
                case SwitchCursorDirection.Up:
                    oper._flag |= 0x04000000u;
                    break;
                case SwitchCursorDirection.Down:
                    oper._flag |= 0x05000000u;
                    break;
                case SwitchCursorDirection.WordLeft:
                    oper._flag |= 0x06000000u;
                    break;
                case SwitchCursorDirection.WordRight:
                    oper._flag |= 0x07000000u;
                    break;
                case SwitchCursorDirection.Home:
                    oper._flag |= 0x08000000u;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Independent yields 1 and Linked yields 2 in the top byte. The early return keeps the two
        /// cases exclusive, and any other value leaves _flag at its base code 0x0307.
        /// </summary>
        private static void TextSelectionFuncBuildVisit(SwitchTextSelectionType keyboard, ref Oper oper)
        {
            if (keyboard == SwitchTextSelectionType.Independent)
            {
                oper._flag |= 0x01000000u;
                return;
            }
            if (keyboard == SwitchTextSelectionType.Linked)
            {
                oper._flag |= 0x02000000u;
            }
        }

        /// <summary>
        /// The six map functions become top-byte codes 1 through 6 ORed onto base 0x0309; for
        /// example, MapBreak gives 0x04000309.
        /// </summary>
        private static void MapFuncBuildVisit(SwitchMapKeyboardFunction keyboard, ref Oper oper)
        {
            switch (keyboard)
            {
                case SwitchMapKeyboardFunction.MapNone:
                    oper._flag |= 0x01000000u;
                    break;
                case SwitchMapKeyboardFunction.MapRepeat:
                    oper._flag |= 0x02000000u;
                    break;
                case SwitchMapKeyboardFunction.MapEmpty:
                    oper._flag |= 0x03000000u;
                    break;
                case SwitchMapKeyboardFunction.MapBreak:
                    oper._flag |= 0x04000000u;
                    break;
                case SwitchMapKeyboardFunction.MapAbort:
                    oper._flag |= 0x05000000u;
                    break;
                case SwitchMapKeyboardFunction.MapShow:
                    oper._flag |= 0x06000000u;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// The four text edits map to top-byte codes 1 through 4 on base 0x0308; for example,
        /// DeleteAfter gives 0x04000308. There is no default branch, so any other value leaves only
        /// the base code.
        /// </summary>
        private static void TextManipulationBuildVisit(SwitchTextManipulationType keyboard, ref Oper oper)
        {
            switch (keyboard)
            {
                case SwitchTextManipulationType.InsertBeforOnMetting:
                    oper._flag |= 0x01000000u;
                    break;
                case SwitchTextManipulationType.InsertBefore:
                    oper._flag |= 0x02000000u;
                    break;
                case SwitchTextManipulationType.DeleteBefor:
                    oper._flag |= 0x03000000u;
                    break;
                case SwitchTextManipulationType.DeleteAfter:
                    oper._flag |= 0x04000000u;
                    break;
            }
        }

        #endregion
	}
#pragma warning restore 1591 
}
