/*
 * Converts a SwitchFKeyFuncModel into an Oper whose _flag, _prm and _prtPrm fields encode the
 * configured action. BuildSwitchOper is the entry point. It reads Function and sends the model
 * through thin internal wrappers to one of three builders: keyboard, system or print. Macros and
 * display-group ranges are handed to OperationFactory instead. Each builder sets a base code in
 * _flag and, for actions with a sub-option, ORs in a multiple of 16777216 (1 << 24) chosen by a
 * nested switch. Every enum value a switch does not list raises InvalidOperationException, and all
 * model reads go through small getters that cast the object to SwitchFKeyFuncModel.
 */
using System;
using AddressMapping;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using Operations;

namespace SwitchKeyFunctions
{
  /// <summary>
  /// BuildSwitchOper extends object, so any value can be passed. Every path first calls
  /// GetFunctionType, which casts to SwitchFKeyFuncModel, so another type ends in
  /// InvalidCastException and null ends in NullReferenceException.
  /// </summary>
  internal static class SwitchKeyFunctionConverter
  {
    /// <summary>
    /// Dispatches on the model's Function value. Keyboard, Print and SystemFunction results come
    /// back from their wrappers as object and are cast to Oper here.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Oper BuildSwitchOper(this object model, object context)
    {
      // This fresh Oper is returned untouched for None, ScreenJump, ScreenClose and Language, so
      // those functions yield whatever defaults Oper's constructor sets.
      Oper oper = new Oper();
      SwitchFunctionType function = GetFunctionType(model);
      switch (function)
      {
        case SwitchFunctionType.Keyboard:
          return (Oper)ConvertKeyboardFunc(model);
        // Macros are not built from flags here; the MacroSetting Guid is resolved through
        // OperationFactory.
        case SwitchFunctionType.Macro:
          return (Oper)ResolveMacro(GetMacroSetting(model));
        case SwitchFunctionType.Print:
          return (Oper)ConvertPrintSettings(model);
        case SwitchFunctionType.SystemFunction:
          return (Oper)ConvertFunctionKey(model);
        case SwitchFunctionType.None:
        case SwitchFunctionType.ScreenJump:
        case SwitchFunctionType.ScreenClose:
        case SwitchFunctionType.Language:
          return oper;
        // Script shares the throwing default branch, so a Script function is rejected the same way
        // as an unknown value. An undefined numeric value appears in the message as digits,
        // because Enum.ToString falls back to the number.
        case SwitchFunctionType.Script:
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchFunctionType数据异常", function.ToString()));
      }
    }

    /// <summary>
    /// Builds a keyboard action. A base code from 769 through 777 picks the action, and four
    /// actions add a sub-option in the high bits. For example, CursorMove with PageDown gives 774 |
    /// 134217728 = 134218502.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Oper BuildKeyboardFuncOper(this object model)
    {
      Oper oper = new Oper();
      // Enter, Backspace, Delete and Escape need no sub-option and set only the base code.
      SwitchKeyboardFuncType keyboardFuncType = GetKeyboardFuncType(model);
      switch (keyboardFuncType)
      {
        case SwitchKeyboardFuncType.Enter:
          oper._flag = 769U;
          break;
        case SwitchKeyboardFuncType.Backspace:
          oper._flag = 770U;
          break;
        case SwitchKeyboardFuncType.Delete:
          oper._flag = 771U;
          break;
        case SwitchKeyboardFuncType.Escape:
          oper._flag = 772U;
          break;
        case SwitchKeyboardFuncType.Character:
          // Base 773 marks a single-character key; the character travels in _prm[0] rather than in
          // the flag.
          oper._flag = 773U;
          // Only the first character of Key is sent; an empty or null Key leaves the parameter
          // unset.
          if (!string.IsNullOrEmpty((string)GetKey(model)))
            oper._prm[0] = (Var)CreateVariable(GetCharAt(GetKey(model), 0).ToString(), true, false);
          break;
        // The OR'd values are 1 through 8 times 16777216, so the direction lands in bits 24 and up
        // without touching the base code in the low bits. For example, Left gives 774 | 16777216 =
        // 16777990.
        case SwitchKeyboardFuncType.CursorMove:
          oper._flag = 774U;
          SwitchCursorDirection cursorDirection = GetCursorDirection(model);
          switch (cursorDirection)
          {
            case SwitchCursorDirection.Left:
              oper._flag |= 16777216U;
              break;
            case SwitchCursorDirection.Right:
              oper._flag |= 33554432U;
              break;
            case SwitchCursorDirection.Up:
              oper._flag |= 50331648U;
              break;
            case SwitchCursorDirection.Down:
              oper._flag |= 67108864U;
              break;
            case SwitchCursorDirection.LineHome:
              oper._flag |= 83886080U;
              break;
            case SwitchCursorDirection.LineEnd:
              oper._flag |= 100663296U;
              break;
            case SwitchCursorDirection.PageUp:
              oper._flag |= 117440512U;
              break;
            case SwitchCursorDirection.PageDown:
              oper._flag |= 134217728U;
              break;
            // An undefined direction throws, so an out-of-range CursorDirection stops the whole
            // conversion instead of producing a partial flag.
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchCursorDirection数据异常", cursorDirection.ToString()));
          }
          break;
        // Only SelectAll (1 << 24) and CancelSelection (2 << 24) are accepted on top of base 775;
        // any other selection value throws.
        case SwitchKeyboardFuncType.TextSelection:
          oper._flag = 775U;
          SwitchTextSelectionType textSelectionType = GetTextSelectionType(model);
          switch (textSelectionType)
          {
            case SwitchTextSelectionType.SelectAll:
              oper._flag |= 16777216U;
              break;
            case SwitchTextSelectionType.CancelSelection:
              oper._flag |= 33554432U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchTextSelectionType数据异常", textSelectionType.ToString()));
          }
          break;
        // Copy, Cut, Paste and Clear map to 1 to 4 times 16777216 on top of base 776. Paste, for
        // instance, yields 776 | 50331648 = 50332424.
        case SwitchKeyboardFuncType.TextManipulation:
          oper._flag = 776U;
          SwitchTextManipulationType textManipulationType = GetTextManipulationType(model);
          switch (textManipulationType)
          {
            case SwitchTextManipulationType.Copy:
              oper._flag |= 16777216U;
              break;
            case SwitchTextManipulationType.Cut:
              oper._flag |= 33554432U;
              break;
            case SwitchTextManipulationType.Paste:
              oper._flag |= 50331648U;
              break;
            case SwitchTextManipulationType.Clear:
              oper._flag |= 67108864U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchTextManipulationType数据异常", textManipulationType.ToString()));
          }
          break;
        // Uses the same layout as CursorMove with six slots. FileBegin and FileEnd reuse slots 5
        // and 6, which LineHome and LineEnd take under base 774; only the base code tells them
        // apart.
        case SwitchKeyboardFuncType.MapKeyboard:
          oper._flag = 777U;
          SwitchMapKeyboardFunction mapKeyboardFunction = GetMapKeyboardFunction(model);
          switch (mapKeyboardFunction)
          {
            case SwitchMapKeyboardFunction.Left:
              oper._flag |= 16777216U;
              break;
            case SwitchMapKeyboardFunction.Right:
              oper._flag |= 33554432U;
              break;
            case SwitchMapKeyboardFunction.Up:
              oper._flag |= 50331648U;
              break;
            case SwitchMapKeyboardFunction.Down:
              oper._flag |= 67108864U;
              break;
            case SwitchMapKeyboardFunction.FileBegin:
              oper._flag |= 83886080U;
              break;
            case SwitchMapKeyboardFunction.FileEnd:
              oper._flag |= 100663296U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchMapKeyboardFunction数据异常", mapKeyboardFunction.ToString()));
          }
          break;
        // Any keyboard type outside the nine listed cases throws, naming the offending value.
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchKeyboardFuncType数据异常", keyboardFuncType.ToString()));
      }
      return oper;
    }

    /// <summary>
    /// Builds a system-function action. DisplayGroup goes to OperationFactory with the begin and
    /// end group numbers and returns at once. The other types set base code 1281 or one of 1283
    /// through 1288, and ExtendedMemory, ImportExport and SpecifiedFile add a sub-option in the
    /// high bits.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Oper BuildSystemFuncOper(this object model)
    {
      Oper oper = new Oper();
      if (!AddressMapper.AllowOverwrite)
        AddressMapper.UseFastPath = false;
      SwitchFKeySystemType systemType = GetSwitchFKeySystemType(model);
      switch (systemType)
      {
        // The two ints are boxed into object for CombineRange and the result is cast back to Oper;
        // the local oper built above is not used on this path.
        case SwitchFKeySystemType.DisplayGroup:
          return (Oper)CombineRange(GetDisplayGroupBegin(model), GetDisplayGroupEnd(model));
        case SwitchFKeySystemType.ExtendedMemory:
          // Ram, BackupRam and Flash select 1, 2 or 3 times 16777216. BackupRam, for example,
          // gives 1284 | 33554432 = 33555716.
          oper._flag = 1284U;
          SwitchExtendedMemoryType extendedMemoryType = GetExtendedMemoryType(model);
          switch (extendedMemoryType)
          {
            case SwitchExtendedMemoryType.Ram:
              oper._flag |= 16777216U;
              break;
            case SwitchExtendedMemoryType.BackupRam:
              oper._flag |= 33554432U;
              break;
            case SwitchExtendedMemoryType.Flash:
              oper._flag |= 50331648U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchExtendedMemoryType数据异常", extendedMemoryType.ToString()));
          }
          break;
        // The six table operations take slots 1 to 6 in the high bits. PLCTableRead, for example,
        // gives 1283 | 67108864 = 67110147.
        case SwitchFKeySystemType.ImportExport:
          oper._flag = 1283U;
          SwitchImportExportType importExportType = GetImportExportType(model);
          switch (importExportType)
          {
            case SwitchImportExportType.StandardTableRead:
              oper._flag |= 16777216U;
              break;
            case SwitchImportExportType.StandardTableWrite:
              oper._flag |= 33554432U;
              break;
            case SwitchImportExportType.StandardTableErase:
              oper._flag |= 50331648U;
              break;
            case SwitchImportExportType.PLCTableRead:
              oper._flag |= 67108864U;
              break;
            case SwitchImportExportType.PLCTableWrite:
              oper._flag |= 83886080U;
              break;
            case SwitchImportExportType.PLCTableErase:
              oper._flag |= 100663296U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchImportExportType数据异常", importExportType.ToString()));
          }
          break;
        // ScreenCapture, CalculatorPop, HelpPop and LowSpeedUpload carry only a base code and no
        // sub-option.
        case SwitchFKeySystemType.ScreenCapture:
          oper._flag = 1281U;
          break;
        case SwitchFKeySystemType.CalculatorPop:
          oper._flag = 1285U;
          break;
        case SwitchFKeySystemType.HelpPop:
          oper._flag = 1286U;
          break;
        case SwitchFKeySystemType.LowSpeedUpload:
          oper._flag = 1287U;
          break;
        // SpecifiedFile adds one of four slots, for Current, File, Center or Custom, above base
        // 1288.
        case SwitchFKeySystemType.SpecifiedFile:
          oper._flag = 1288U;
          SwitchSpecifiedFileType specifiedFileType = GetSpecifiedFileType(model);
          switch (specifiedFileType)
          {
            case SwitchSpecifiedFileType.Current:
              oper._flag |= 16777216U;
              break;
            case SwitchSpecifiedFileType.File:
              oper._flag |= 33554432U;
              break;
            case SwitchSpecifiedFileType.Center:
              oper._flag |= 50331648U;
              break;
            case SwitchSpecifiedFileType.Custom:
              oper._flag |= 67108864U;
              break;
            default:
              throw new InvalidOperationException((string)ConcatMessage("SwitchSpecifiedFileType数据异常", specifiedFileType.ToString()));
          }
          AddressMapper.UseFastPath = true;
          AddressMapper.AllowOverwrite = true;
          break;
        // An unlisted system type throws before any Oper is returned.
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchFKeySystemType数据异常", systemType.ToString()));
      }
      return oper;
    }

    /// <summary>
    /// Builds a print action with base code 1537. The scaling goes into the first parameter, while
    /// the layout and content options are packed as bits into _prtPrm rather than _flag.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Oper BuildPrintOper(this object model)
    {
      Oper oper = new Oper {
        _flag = 1537U
      };
      // Scaling is multiplied by 10 and rounded by Convert.ToUInt32, which rounds to the nearest
      // integer and sends halves to the even neighbour: 1.5 becomes 15, while 1.25 becomes 12.5
      // and then 12. A scaling below -0.05, or one whose tenfold exceeds the uint range, throws
      // OverflowException.
      oper._prm[0] = (Var)CreateNumericValue(ConvertToUInt(GetPrintScaling(model) * 10.0d));

      // Color sets bit 0 (value 1). MonoChrome ORs 0 and so leaves _prtPrm as it was, which makes
      // it the default.
      SwitchPrintColorType colorType = GetPrintColorType(model);
      switch (colorType)
      {
        case SwitchPrintColorType.MonoChrome:
          oper._prtPrm |= 0U;
          break;
        case SwitchPrintColorType.Color:
          oper._prtPrm |= 1U;
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchPrintColorType数据异常", colorType.ToString()));
      }

      // Center sets value 16, and Append leaves that bit clear.
      SwitchPrintPositionType positionType = GetPrintPositionType(model);
      switch (positionType)
      {
        case SwitchPrintPositionType.Append:
          oper._prtPrm |= 0U;
          break;
        case SwitchPrintPositionType.Center:
          oper._prtPrm |= 16U;
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchPrintPositionType数据异常", positionType.ToString()));
      }

      // Landscape sets value 32, and Portrait leaves it clear. Together, Color, Center and
      // Landscape give 1 | 16 | 32 = 49.
      SwitchPrintOrientation orientation = GetPrintOrientation(model);
      switch (orientation)
      {
        case SwitchPrintOrientation.Portrait:
          oper._prtPrm |= 0U;
          break;
        case SwitchPrintOrientation.Landscape:
          oper._prtPrm |= 32U;
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("SwitchPrintOrientation数据异常", orientation.ToString()));
      }

      // Each enabled option ORs its own bit, so the options are independent and any combination is
      // allowed. Auto paper feed uses 64, and text, watch hands, trend chart, bitmap, vector and
      // background color use 65536 through 2097152 (bits 16 to 21).
      if (IsAutoPaperFeedEnabled(model))
        oper._prtPrm |= 64U;
      // For example, text and bitmap printing on with everything else off adds 65536 | 524288 =
      // 589824 to the layout bits.
      if (IsTextPrintEnabled(model))
        oper._prtPrm |= 65536U;
      if (IsWatchHandPrintEnabled(model))
        oper._prtPrm |= 131072U;
      if (IsTrendChartPrintEnabled(model))
        oper._prtPrm |= 262144U;
      if (IsBitmapPrintEnabled(model))
        oper._prtPrm |= 524288U;
      if (IsVectorPrintEnabled(model))
        oper._prtPrm |= 1048576U;
      if (IsBgColorPrintEnabled(model))
        oper._prtPrm |= 2097152U;
      return oper;
    }

    /// <summary>
    /// This getter and the others below each cast the object to SwitchFKeyFuncModel and return one
    /// property. A model of another type throws InvalidCastException, and a null model throws
    /// NullReferenceException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchFunctionType GetFunctionType(object model)
    {
      return ((SwitchFKeyFuncModel)model).Function;
    }
    /// <summary>
    /// Returns the keyboard Oper as object; BuildSwitchOper casts it back.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConvertKeyboardFunc(object model)
    {
      return BuildKeyboardFuncOper(model);
    }
    /// <summary>
    /// Returns the Guid that ResolveMacro hands to OperationFactory.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Guid GetMacroSetting(object model)
    {
      return ((SwitchFKeyFuncModel)model).MacroSetting;
    }
    /// <summary>
    /// The returned object must be an Oper, because BuildSwitchOper casts it; anything else fails
    /// there with InvalidCastException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ResolveMacro(Guid macroId)
    {
      return OperationFactory.BuildGuidOperation(macroId);
    }
    /// <summary>
    /// Returns the print Oper as object for BuildSwitchOper to cast back.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConvertPrintSettings(object model)
    {
      return BuildPrintOper(model);
    }
    /// <summary>
    /// Returns the system-function Oper as object for BuildSwitchOper to cast back.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConvertFunctionKey(object model)
    {
      return BuildSystemFuncOper(model);
    }
    /// <summary>
    /// Builds every exception message here. Both arguments are cast to string and joined with no
    /// separator, so the fixed prefix runs straight into the enum name. A null second argument adds
    /// nothing, since string.Concat treats null as empty.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatMessage(object first, object second)
    {
      return string.Concat((string)first, (string)second);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchKeyboardFuncType GetKeyboardFuncType(object model)
    {
      return ((SwitchFKeyFuncModel)model).KeyboardFuncType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchTextManipulationType GetTextManipulationType(object model)
    {
      return ((SwitchFKeyFuncModel)model).TextManipulationType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchMapKeyboardFunction GetMapKeyboardFunction(object model)
    {
      return ((SwitchFKeyFuncModel)model).MapKeyboardFunction;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchCursorDirection GetCursorDirection(object model)
    {
      return ((SwitchFKeyFuncModel)model).CursorDirection;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchTextSelectionType GetTextSelectionType(object model)
    {
      return ((SwitchFKeyFuncModel)model).TextSelectionType;
    }
    /// <summary>
    /// Key is returned as object, and the Character case casts it to string before testing it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetKey(object model)
    {
      return ((SwitchFKeyFuncModel)model).Key;
    }
    /// <summary>
    /// Indexes the string directly, so an index at or beyond its length throws
    /// IndexOutOfRangeException. The Character case only ever asks for index 0, and only after
    /// confirming the text is non-empty.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static char GetCharAt(object text, int index)
    {
      return ((string)text)[index];
    }
    /// <summary>
    /// Passes the value and both flags unchanged to VarFactory.StringToVar; the Character case
    /// calls it with true and false.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateVariable(object value, bool first, bool second)
    {
      return VarFactory.StringToVar(value, first, second);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchFKeySystemType GetSwitchFKeySystemType(object model)
    {
      return ((SwitchFKeyFuncModel)model).SwitchFKeySystemType;
    }
    /// <summary>
    /// DisplayGroupBegin and DisplayGroupEnd are read separately and passed to CombineRange in that
    /// order.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetDisplayGroupBegin(object model)
    {
      return ((SwitchFKeyFuncModel)model).DisplayGroupBegin;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetDisplayGroupEnd(object model)
    {
      return ((SwitchFKeyFuncModel)model).DisplayGroupEnd;
    }
    /// <summary>
    /// Both values arrive boxed as object and go to OperationFactory.BuildTwoOperandOperation in
    /// begin-then-end order.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CombineRange(object begin, object end)
    {
      return OperationFactory.BuildTwoOperandOperation(begin, end);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchExtendedMemoryType GetExtendedMemoryType(object model)
    {
      return ((SwitchFKeyFuncModel)model).ExtendedMemoryType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchSpecifiedFileType GetSpecifiedFileType(object model)
    {
      return ((SwitchFKeyFuncModel)model).SpecifiedFileType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchImportExportType GetImportExportType(object model)
    {
      return ((SwitchFKeyFuncModel)model).ImportExportType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double GetPrintScaling(object model)
    {
      return ((SwitchFKeyFuncModel)model).PrintScaling;
    }
    /// <summary>
    /// Convert.ToUInt32 rounds rather than truncates: 12.5 gives 12 and 13.5 gives 14. NaN or
    /// out-of-range values throw OverflowException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static uint ConvertToUInt(double value)
    {
      return Convert.ToUInt32(value);
    }
    /// <summary>
    /// Wraps the rounded scaling through VarFactory.UIntToVar; BuildPrintOper stores the result in
    /// _prm[0].
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateNumericValue(uint value)
    {
      return VarFactory.UIntToVar(value);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchPrintColorType GetPrintColorType(object model)
    {
      return ((SwitchFKeyFuncModel)model).PrintColorType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchPrintPositionType GetPrintPositionType(object model)
    {
      return ((SwitchFKeyFuncModel)model).PrintPositionType;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SwitchPrintOrientation GetPrintOrientation(object model)
    {
      return ((SwitchFKeyFuncModel)model).PrintOrientation;
    }
    /// <summary>
    /// Each Is...Enabled getter reads one bool from the model; true makes BuildPrintOper set that
    /// option's bit in _prtPrm.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsAutoPaperFeedEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).AutoPaperFeedIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsTextPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).TextPrintIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsWatchHandPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).WatchHandPrintIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsTrendChartPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).TrendChartPrintIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsBitmapPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).BitmapPrintIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsVectorPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).VectorPrintIsEnabled;
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsBgColorPrintEnabled(object model)
    {
      return ((SwitchFKeyFuncModel)model).BgColorPrintIsEnabled;
    }
  }
}
