/*
 * Turns a switch function-key model (SwitchFKeyFuncModel) into an Oper instruction.
 * BuildFunctionOper reads the model's Function and hands off to one builder per function type.
 * Keyboard, print and system functions are encoded into Oper fields by BuildKeyboardOper,
 * BuildPrintOper and BuildFKeySystemOper. Macros and display-group switches are passed to
 * InstructionBuilders.InstructionFactory instead. Every model read goes through a small accessor
 * that casts the object argument to SwitchFKeyFuncModel, so any other argument type fails with
 * InvalidCastException at the first read. BuildFKeySystemOper also reads and writes two static
 * fields on Converters3.BuildLog, so the state left there depends on the order of calls.
 */
using System;
using System.Linq;



using FenviDor.Build.Common.Structs;

using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;


namespace SwitchActions
{
    /// <summary>
    /// Static holder of extension methods whose entry point is BuildFunctionOper; each internal
    /// helper does one read, cast or forwarding call.
    /// </summary>
    static class SwitchActionBuilder
    {
        #region 按功能类型构造指令
        /// <summary>
        /// 构造功能操作数
        /// </summary>
        /// <returns>功能操作数</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Oper BuildFunctionOper(this object a, object b)
        {
            // This fresh Oper is returned unchanged for the four function types that build no
            // content here; this method sets none of its fields.
            Oper Va_GenerateFunctionOprd = new Oper();

            // The function type is read once to pick a builder; the default branch reads it again
            // only to put the value in the error message.
            switch (GetFunctionType(a))
            {
                case SwitchFunctionType.MapKeyboardFunction:
                    // ToKeyboardOper returns object, so the Oper built by BuildKeyboardOper is
                    // cast back here.
                    return (Oper)ToKeyboardOper(a);

                case SwitchFunctionType.Macro:
                    // A macro key carries only the Guid in MacroSetting; the factory builds the
                    // instruction, and this cast requires its result to be an Oper.
                    return (Oper)ResolveMacro(GetMacroSetting(a));

                case SwitchFunctionType.FunctionKeySwitch:
                    // FunctionKeySwitch goes to the print encoder, so its _flag is the fixed 0x601
                    // rather than a keyboard or system code.
                    return (Oper)ToPrintOper(a);

                case SwitchFunctionType.SystemManipulation:
                    // A system function may come back as a factory-built display-group instruction
                    // rather than an encoded Oper; see BuildFKeySystemOper.
                    return (Oper)ToFKeySystemOper(a);

                // These four values fall through to the empty Oper instead of throwing, unlike
                // enum values not named in this switch.
                case SwitchFunctionType.Undefined:
                case SwitchFunctionType.KeyboardOperation:
                case SwitchFunctionType.RemoteCommunication:
                case SwitchFunctionType.TimeManipulation:
                    return Va_GenerateFunctionOprd;

                default:
                    // Any other value, such as an integer cast into the enum, throws, with the
                    // value appended to the message.
                    throw new InvalidOperationException((string)ConcatMessage("SwitchFunctionType数据异常", GetFunctionType(a).ToString()));
            }
        }

        /// <summary>
        /// A null argument passes the cast and then throws NullReferenceException on the property
        /// read; the same holds for every accessor below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchFunctionType GetFunctionType(object a)
        {
            return ((SwitchFKeyFuncModel)a).Function;
        }

        /// <summary>
        /// Forwarding wrapper typed as object; the caller casts the result back to Oper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToKeyboardOper(object a)
        {
            return BuildKeyboardOper(a);
        }

        /// <summary>
        /// The Guid is passed unchanged to ResolveMacro, with no check for an empty value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetMacroSetting(object a)
        {
            return ((SwitchFKeyFuncModel)a).MacroSetting;
        }

        /// <summary>
        /// Forwards the macro Guid to the factory, which builds the instruction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveMacro(Guid a)
        {
            return InstructionBuilders.InstructionFactory.CreateGuidInstruction(a);
        }

        /// <summary>
        /// Forwarding wrapper for the print encoder; the result is cast back to Oper by
        /// BuildFunctionOper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToPrintOper(object a)
        {
            return BuildPrintOper(a);
        }

        /// <summary>
        /// Forwarding wrapper for the system encoder; its result may be the factory's instruction
        /// instead of a locally built Oper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToFKeySystemOper(object a)
        {
            return BuildFKeySystemOper(a);
        }

        /// <summary>
        /// string.Concat treats a null string as empty, so a null suffix yields the prefix alone;
        /// both arguments must be strings or null, or the casts throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatMessage(object a, object b)
        {
            return string.Concat((string)a, (string)b);
        }

        //键盘功能
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Oper BuildKeyboardOper(this object a)
        {
            // Encodes a keyboard function in _flag. The low bits hold a base code for each
            // SwitchKeyboardFuncType, from 0x301 to 0x309. For the four types with a sub-option, a
            // value from 1 to 8 in bits 24 to 27 is ORed over the base. For example, CursorMove
            // with Left gives 0x306 | 0x3000000 = 0x3000306. Homing, Irradiation, Decision and
            // SubsequentPage set only the base code.
            Oper Va_Operator = new Oper();

            // The outer switch sets the base code; each nested switch reads only its own model
            // field, so the fields that belong to other types are ignored.
            switch (GetKeyboardFuncType(a))
            {
                case SwitchKeyboardFuncType.Homing:
                    Va_Operator._flag = 0x301;
                    break;

                case SwitchKeyboardFuncType.Irradiation:
                    Va_Operator._flag = 0x302;
                    break;

                case SwitchKeyboardFuncType.Decision:
                    Va_Operator._flag = 0x303;
                    break;

                case SwitchKeyboardFuncType.SubsequentPage:
                    Va_Operator._flag = 0x304;
                    break;

                case SwitchKeyboardFuncType.PreviousTarget:
                    Va_Operator._flag = 0x305;
                    // PreviousTarget also puts the first character of Key, as text, through
                    // CreateVar into the first parameter slot, and drops the other characters. A
                    // null Key throws NullReferenceException, an empty one
                    // IndexOutOfRangeException and a non-string one InvalidCastException.
                    Va_Operator._prm[0] = (Var)CreateVar(GetCharAt(GetKey(a), 0).ToString(), true, false);
                    break;

                case SwitchKeyboardFuncType.CursorMove:
                    Va_Operator._flag = 0x306;
                    // Directions use sub-codes 1 to 8 in the top bits; Home, for instance, makes
                    // 0x5000306 and PageDown 0x8000306.
                    switch (GetCursorDirection(a))
                    {
                        case SwitchCursorDirection.Up:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchCursorDirection.Down:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case SwitchCursorDirection.Left:
                            Va_Operator._flag |= 0x3000000;
                            break;

                        case SwitchCursorDirection.Right:
                            Va_Operator._flag |= 0x4000000;
                            break;

                        case SwitchCursorDirection.Home:
                            Va_Operator._flag |= 0x5000000;
                            break;

                        case SwitchCursorDirection.End:
                            Va_Operator._flag |= 0x6000000;
                            break;

                        case SwitchCursorDirection.PageUp:
                            Va_Operator._flag |= 0x7000000;
                            break;

                        case SwitchCursorDirection.PageDown:
                            Va_Operator._flag |= 0x8000000;
                            break;

                        default:
                            // An unlisted direction throws after the base code was set, but the
                            // half-built Oper is never returned.
                            throw new InvalidOperationException((string)ConcatMessage("SwitchCursorDirection数据异常", GetCursorDirection(a).ToString()));
                    }
                    break;

                case SwitchKeyboardFuncType.TextSelection:
                    Va_Operator._flag = 0x307;
                    // Text selection has just two sub-codes: SelectAll gives 0x1000307 and
                    // CancelSelection 0x2000307.
                    switch (GetTextSelectionType(a))
                    {
                        case SwitchTextSelectionType.SelectAll:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchTextSelectionType.CancelSelection:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        default:
                            throw new InvalidOperationException((string)ConcatMessage("SwitchTextSelectionType数据异常", GetTextSelectionType(a).ToString()));
                    }
                    break;

                case SwitchKeyboardFuncType.TextManipulation:
                    Va_Operator._flag = 0x308;
                    // Text manipulation uses sub-codes 1 to 4 over 0x308; Backspace, for example,
                    // gives 0x4000308.
                    switch (GetTextManipulationType(a))
                    {
                        case SwitchTextManipulationType.Insert:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchTextManipulationType.Delete:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case SwitchTextManipulationType.CharacterString:
                            Va_Operator._flag |= 0x3000000;
                            break;

                        case SwitchTextManipulationType.Backspace:
                            Va_Operator._flag |= 0x4000000;
                            break;

                        default:
                            throw new InvalidOperationException((string)ConcatMessage("SwitchTextManipulationType数据异常", GetTextManipulationType(a).ToString()));
                    }
                    break;

                case SwitchKeyboardFuncType.MapKeyboard:
                    Va_Operator._flag = 0x309;
                    // Keyboard mapping has six sub-codes over 0x309; SendTheBinaryDirect gives
                    // 0x6000309. Unlike PreviousTarget, this case fills no parameter, even for the
                    // character and string variants.
                    switch (GetMapKeyboardFunction(a))
                    {
                        case SwitchMapKeyboardFunction.Character:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchMapKeyboardFunction.MacroShallBeExecuted:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case SwitchMapKeyboardFunction.TextString:
                            Va_Operator._flag |= 0x3000000;
                            break;

                        case SwitchMapKeyboardFunction.BinaryValueOfTheCharacter:
                            Va_Operator._flag |= 0x4000000;
                            break;

                        case SwitchMapKeyboardFunction.SendTheStringDirect:
                            Va_Operator._flag |= 0x5000000;
                            break;

                        case SwitchMapKeyboardFunction.SendTheBinaryDirect:
                            Va_Operator._flag |= 0x6000000;
                            break;

                        default:
                            // The message has the same prefix-plus-value form as the ConcatMessage
                            // calls but is built with the + operator.
                            throw new InvalidOperationException("SwitchMapKeyboardFunction数据异常" +
                                GetMapKeyboardFunction(a).ToString());
                    }
                    break;

                default:
                    throw new InvalidOperationException("SwitchKeyboardFuncType数据异常" + GetKeyboardFuncType(a).ToString());
            }

            // Reached only when the outer switch and any nested switch both matched.
            return Va_Operator;
        }


        /// <summary>
        /// Each accessor from here on reads one SwitchFKeyFuncModel property and does no
        /// validation; enum values are checked only by the switches that consume them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchKeyboardFuncType GetKeyboardFuncType(object a)
        {
            return ((SwitchFKeyFuncModel)a).KeyboardFuncType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchTextManipulationType GetTextManipulationType(object a)
        {
            return ((SwitchFKeyFuncModel)a).TextManipulationType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchMapKeyboardFunction GetMapKeyboardFunction(object a)
        {
            return ((SwitchFKeyFuncModel)a).MapKeyboardFunction;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchCursorDirection GetCursorDirection(object a)
        {
            return ((SwitchFKeyFuncModel)a).CursorDirection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchTextSelectionType GetTextSelectionType(object a)
        {
            return ((SwitchFKeyFuncModel)a).TextSelectionType;
        }


        /// <summary>
        /// Key is returned as object; GetCharAt casts it to string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKey(object a)
        {
            return ((SwitchFKeyFuncModel)a).Key;
        }

        /// <summary>
        /// Indexes the string directly, so an index past the end throws IndexOutOfRangeException;
        /// the only caller passes 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object a, int b)
        {
            return ((string)a)[b];
        }

        /// <summary>
        /// Passes the text and both flags unchanged to ValueConverter2.ToVarFromText; the caller
        /// casts the result to Var.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVar(object a, bool b, bool c)
        {
            return VarConversion.ValueConverter2.ToVarFromText(a, b, c);
        }

        //打印
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Oper BuildPrintOper(this object a)
        {
            // Print encoding always sets _flag to 0x601. Scaling goes into the first parameter
            // slot, and the other settings are bits ORed into _prtPrm. PrintScaling 1.5 becomes
            // 15. Rounding is half-to-even, so 1.25 gives 12.5 and then 12. A scaling of -0.1 or
            // lower gives a product of -1 or less, which throws OverflowException. As a bit
            // example, Colour, Fixed, Vertical, auto feed and text only give 0x1 | 0x10 | 0x20 |
            // 0x40 | 0x10000 = 0x10071.
            Oper Va_Operator = new Oper { _flag = 0x601 };

            // 缩放比例，单位0.1
            Va_Operator._prm[0] = (Var)ToVar(ToUInt32(GetPrintScaling(a) * 10d));

            // Mono ORs zero, so a clear bit 0 means mono; likewise a clear bit 4 means Continous
            // and a clear bit 5 means Horizontal below.
            switch (GetPrintColorType(a))
            {
                case (SwitchPrintColorType.Mono):
                    Va_Operator._prtPrm |= 0x0; break;          // 单色
                case (SwitchPrintColorType.Colour):
                    Va_Operator._prtPrm |= 0x1; break;          // 彩色

                default:
                    throw new InvalidOperationException
                        ((string)ConcatMessage("SwitchPrintColorType数据异常", GetPrintColorType(a).ToString()));
            }

            // 连续和固定
            switch (GetPrintPositionType(a))
            {
                case (SwitchPrintPositionType.Continous):				// Continous	连续
                    Va_Operator._prtPrm |= 0x0; break;

                case (SwitchPrintPositionType.Fixed):				// Fixed		固定
                    Va_Operator._prtPrm |= 0x10; break;

                default:
                    // Same message form as the other cases, built with + rather than
                    // ConcatMessage.
                    throw new InvalidOperationException
                        ("SwitchPrintPositionType数据异常" + GetPrintPositionType(a).ToString());
            }

            // Orientation is the last of the three enum fields that can throw; after it, only the
            // boolean flags remain.
            switch (GetPrintOrientation(a))
            {
                case (SwitchPrintOrientation.Horizontal):
                    Va_Operator._prtPrm |= 0x0; break;		//横向
                case (SwitchPrintOrientation.Vertical):
                    Va_Operator._prtPrm |= 0x20; break;		//纵向

                default:
                    throw new InvalidOperationException
                        ("SwitchPrintOrientation数据异常" + GetPrintOrientation(a).ToString());
            }

            // Each enabled flag sets its own bit independently. With none enabled, bit 6 and bits
            // 16 to 21 keep the Oper's initial value.
            if (IsAutoPaperFeedEnabled(a))
                Va_Operator._prtPrm |= 0x40;            // 自动送纸
            if (IsTextPrintEnabled(a))
                Va_Operator._prtPrm |= 0x10000;		// 文字
            if (IsWatchHandPrintEnabled(a))
                Va_Operator._prtPrm |= 0x20000;		// 指针
            if (IsTrendChartPrintEnabled(a))
                Va_Operator._prtPrm |= 0x40000;		// 趋势图
            if (IsBitmapPrintEnabled(a))
                Va_Operator._prtPrm |= 0x80000;		// 位图
            if (IsVectorPrintEnabled(a))
                Va_Operator._prtPrm |= 0x100000;		// 矢量图
            if (IsBgColorPrintEnabled(a))
                Va_Operator._prtPrm |= 0x200000;		// 背景色

            // Reached only when colour, position and orientation all matched.
            return Va_Operator;
        }

        //系统操作
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Oper BuildFKeySystemOper(this object a)
        {
            // Encodes a system function in _flag with base codes in the 0x501 to 0x508 range. For
            // three types, a sub-code in bits 24 to 27 is ORed over the base, as in
            // BuildKeyboardOper. Display instead returns the factory's two-operand instruction,
            // built from the group range. For example, ImportExport with Formatting gives
            // 0x4000503.
            Oper Va_Operator = new Oper();

            // This runs before the type switch on every call, including calls that later throw or
            // return the Display instruction: while TpXh5kBWAp is false, M03h4Qoklo is cleared.
            // Once a SpecifiedFileManipulation call has set TpXh5kBWAp, this method no longer
            // clears M03h4Qoklo.
            if (!Converters3.BuildLog.TpXh5kBWAp)
                Converters3.BuildLog.M03h4Qoklo = false;

            switch (GetSwitchFKeySystemType(a))
            {
                case (SwitchFKeySystemType.Display):	// 显示组切换
                    // The display-group case skips flag encoding entirely. Begin and end are
                    // passed to the factory in that order, and the cast requires the result to be
                    // an Oper.
                    return (Oper)CombineObjects(GetDisplayGroupBegin(a), GetDisplayGroupEnd(a));

                case SwitchFKeySystemType.ExternalMemory:	// 扩展存储器
                    Va_Operator._flag = 0x504;
                    // External memory sub-codes: UDisk gives 0x1000504, SDCard 0x2000504 and Auto
                    // 0x3000504.
                    switch (GetExtendedMemoryType(a))
                    {
                        case SwitchExtendedMemoryType.UDisk:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchExtendedMemoryType.SDCard:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case SwitchExtendedMemoryType.Auto:
                            Va_Operator._flag |= 0x3000000;
                            break;

                        default:
                            throw new InvalidOperationException((string)ConcatMessage("SwitchExtendedMemoryType数据异常",
                                GetExtendedMemoryType(a).ToString()));
                    }
                    break;

                case (SwitchFKeySystemType.ImportExport):	//导入&导出
                    // Six import/export sub-codes over 0x503; ExportOperation gives 0x1000503 and
                    // AccurateExport 0x6000503.
                    Va_Operator._flag = 0x503;
                    switch (GetImportExportType(a))
                    {
                        case SwitchImportExportType.ExportOperation:
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case SwitchImportExportType.AutoOperation:
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case SwitchImportExportType.DefaultOperation:
                            Va_Operator._flag |= 0x3000000;
                            break;

                        case SwitchImportExportType.Formatting:
                            Va_Operator._flag |= 0x4000000;
                            break;

                        case SwitchImportExportType.Instruction:
                            Va_Operator._flag |= 0x5000000;
                            break;

                        case SwitchImportExportType.AccurateExport:
                            Va_Operator._flag |= 0x6000000;
                            break;

                        default:
                            throw new InvalidOperationException((string)ConcatMessage("SwitchImportExportType数据异常",
                                GetImportExportType(a).ToString()));
                    }
                    break;

                case (SwitchFKeySystemType.ExternalManipulation):
                    // These four system types set only their base code and read no further model
                    // fields.
                    Va_Operator._flag = 0x501;
                    break;

                case SwitchFKeySystemType.NotifyFileOperate:
                    Va_Operator._flag = 0x505;
                    break;

                case SwitchFKeySystemType.Barcode:
                    Va_Operator._flag = 0x506;
                    break;

                case (SwitchFKeySystemType.Sampling):
                    Va_Operator._flag = 0x507;
                    break;

                case (SwitchFKeySystemType.SpecifiedFileManipulation):
                    Va_Operator._flag = 0x508;
                    // File-type sub-codes 1 to 4 over 0x508; RecipeFile, for instance, gives
                    // 0x4000508.
                    switch (GetSpecifiedFileType(a))
                    {
                        case (SwitchSpecifiedFileType.PictureTransmissionFile):
                            Va_Operator._flag |= 0x1000000;
                            break;

                        case (SwitchSpecifiedFileType.KeyboardTemplateFileName):
                            Va_Operator._flag |= 0x2000000;
                            break;

                        case (SwitchSpecifiedFileType.CoinImage):
                            Va_Operator._flag |= 0x3000000;
                            break;

                        case (SwitchSpecifiedFileType.RecipeFile):
                            Va_Operator._flag |= 0x4000000;
                            break;

                        default:
                            throw new InvalidOperationException((string)ConcatMessage("SwitchExtendedMemoryType数据异常",
                                GetExtendedMemoryType(a).ToString()));
                    }
                    // Both BuildLog fields are set only after the file sub-type matched, so a
                    // throw leaves them as the reset at the top left them. These are this method's
                    // only writes of true.
                    Converters3.BuildLog.M03h4Qoklo = true;
                    Converters3.BuildLog.TpXh5kBWAp = true;
                    break;


                default:
                    // Any SwitchFKeySystemType value not handled above throws.
                    throw new InvalidOperationException("SwitchFKeySystemType数据异常" +
                        GetSwitchFKeySystemType(a).ToString());
            }


            // Returned for every case except Display that did not throw.
            return Va_Operator;
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchFKeySystemType GetSwitchFKeySystemType(object a)
        {
            return ((SwitchFKeyFuncModel)a).SwitchFKeySystemType;
        }

        /// <summary>
        /// Begin and end are passed on without any range or order check here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDisplayGroupBegin(object a)
        {
            return ((SwitchFKeyFuncModel)a).DisplayGroupBegin;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDisplayGroupEnd(object a)
        {
            return ((SwitchFKeyFuncModel)a).DisplayGroupEnd;
        }


        /// <summary>
        /// Forwards both ints, boxed as objects, to CreateTwoOperandInstruction in the given order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombineObjects(object a, object b)
        {
            return InstructionBuilders.InstructionFactory.CreateTwoOperandInstruction(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchExtendedMemoryType GetExtendedMemoryType(object a)
        {
            return ((SwitchFKeyFuncModel)a).ExtendedMemoryType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchSpecifiedFileType GetSpecifiedFileType(object a)
        {
            return ((SwitchFKeyFuncModel)a).SpecifiedFileType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchImportExportType GetImportExportType(object a)
        {
            return ((SwitchFKeyFuncModel)a).ImportExportType;
        }


        /// <summary>
        /// The raw double; the multiplication by 10 happens in BuildPrintOper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetPrintScaling(object a)
        {
            return ((SwitchFKeyFuncModel)a).PrintScaling;
        }

        /// <summary>
        /// Convert.ToUInt32 rounds to the nearest integer with ties to even, and throws
        /// OverflowException for NaN or a result outside the UInt32 range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(double a)
        {
            return Convert.ToUInt32(a);
        }

        /// <summary>
        /// Forwards to ValueConverter2.ToVarFromUInt32; the caller casts the result to Var.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToVar(uint a)
        {
            return VarConversion.ValueConverter2.ToVarFromUInt32(a);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchPrintColorType GetPrintColorType(object a)
        {
            return ((SwitchFKeyFuncModel)a).PrintColorType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchPrintPositionType GetPrintPositionType(object a)
        {
            return ((SwitchFKeyFuncModel)a).PrintPositionType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchPrintOrientation GetPrintOrientation(object a)
        {
            return ((SwitchFKeyFuncModel)a).PrintOrientation;
        }

        /// <summary>
        /// This and the six accessors after it feed the independent _prtPrm bits: auto feed sets
        /// bit 6, and text, watch hand, trend chart, bitmap, vector and background colour set bits
        /// 16 to 21 in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAutoPaperFeedEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).AutoPaperFeedIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsTextPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).TextPrintIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsWatchHandPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).WatchHandPrintIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsTrendChartPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).TrendChartPrintIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBitmapPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).BitmapPrintIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsVectorPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).VectorPrintIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBgColorPrintEnabled(object a)
        {
            return ((SwitchFKeyFuncModel)a).BgColorPrintIsEnabled;
        }
        #endregion

    }

}
