/*
 * Exposes members of HMI model objects through static methods that take and return Object: read
 * and write addresses of numeric and character parts, raw address data, registers, variable tags,
 * keyboard, font and encoding settings, condition controls and formula data, plus a few string,
 * Guid and number helpers. Each method casts its arguments to one concrete type, then reads a
 * property, assigns one, or makes a single call. The compiler therefore checks none of these
 * types, and a caller that passes the wrong object gets an InvalidCastException at run time.
 * Setters change the instance they are given in place. The only outside state read is the static
 * HmiServices.ProjectService; nothing is kept between calls, and no method here needs another to
 * run first.
 */
using System;
using System.Linq;
using System.Xaml;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Address;
using BuildServices;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using TextLayoutExtensions;
using FenviDor.HMI.Formula;
namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this one-line body into its callers, and every
        /// method below carries the same attribute, so each call keeps its own frame. A null
        /// argument casts to null without error, and the property read that follows then throws
        /// NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean ReadWriteAddressDiffers(Object a)
        {
            return ((NumericCharNormalData)a).IsReadAndWriteAddressDifferent;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetNumericWriteAddress(Object a)
        {
            // Reads WriteAddress whatever ReadWriteAddressDiffers holds; this method does not look
            // at that flag.
            return ((NumericCharNormalData)a).WriteAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsFormulaAddress(Object a)
        {
            // GetRawAddress, GetRecipeId, GetRecipeAddress, IsLabelAddress and GetAddressUnionKey
            // cast to the same AddressData type, so a single instance answers all of them.
            return ((AddressData)a).IsFormula;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetRawAddress(Object a)
        {
            // Whatever Raw holds comes back as Object. SetMainAddress, SetRawDataType and
            // GetRawTagName accept an object only if it is an AddressRawData.
            return ((AddressData)a).Raw;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceId(Object a)
        {
            // Guid is a value type, so the caller gets a copy of the id. A null device throws
            // instead of yielding any id.
            return ((IDevice)a).Id;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetRecipeId(Object a)
        {
            return ((AddressData)a).RecipeId;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetRecipeAddress(Object a)
        {
            return ((AddressData)a).RecipeAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object SplitText(Object a, Object b)
        {
            // String.Split(char[]) keeps empty entries and splits on whitespace when the separator
            // array is null or empty; for example "a,,b" split on ',' gives three parts: "a", ""
            // and "b". A null text throws NullReferenceException.
            return ((String)a).Split((Char[])b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static UInt32 ParseUnsigned(Object a)
        {
            // Convert.ToUInt32(string) parses with the current culture and returns 0 for null.
            // "42" yields 42, "12x" throws FormatException, and "-1" or anything above 4294967295
            // throws OverflowException.
            return Convert.ToUInt32((String)a);
        }
        /// <summary>
        /// Assigning through the cast compiles only because AddressRawData is a reference type; an
        /// unboxed struct could not be modified. The new main address therefore lands on the
        /// caller's instance and is seen by every other holder of it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMainAddress(Object a, UInt32 b)
        {
            ((AddressRawData)a).MainAddress = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object InvokeLookup(Object a)
        {
            // Calls ProjectSettingsService() on the container on every call; nothing is cached
            // here.
            return ((HmiServiceContainer)a).ProjectSettingsService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static UInt32 GetRegisterId(Object a)
        {
            // RegisterId and AddressWidth are read from the same IRegister as two separate
            // property reads, with no range check in either.
            return ((IRegister)a).RegisterId;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static AddressWidthType GetAddressWidth(Object a)
        {
            return ((IRegister)a).AddressWidth;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ForwardToBinding(Object a, Object b, DataType c, Object f, Object g, Object i, Object o)
        {
            // Passes all seven arguments, in the same order, to
            // RegisterCompiler.BuildVarForDataType without casting them here. Any type checks on
            // a, b, f, g, i and o therefore happen inside that method; c is the only strongly
            // typed argument.
            return AddressCompiler.RegisterCompiler.BuildVarForDataType(a, b, c, f, g, i, o);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsLabelAddress(Object a)
        {
            // GetLabelAddress casts to IAddressLabel rather than AddressData, so this flag and the
            // label's address are read through different types.
            return ((AddressData)a).IsLabelAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetLabelAddress(Object a)
        {
            return ((FenviDor.Hmi.AddressLabel.IAddressLabel)a).Address;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetWritableTagName(Object a)
        {
            // TagName and DeviceId are read through IWritableAddress, while GetRawTagName reads a
            // TagName through AddressRawData. Each accepts only its own type.
            return ((IWritableAddress)a).TagName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetWritableDeviceId(Object a)
        {
            return ((IWritableAddress)a).DeviceId;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetRawTagName(Object a)
        {
            return ((AddressRawData)a).TagName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetProjectService()
        {
            // Reads the static HmiServices.ProjectService on each call. It is the only value in
            // this file that does not arrive as an argument. GetCurrentProject accepts it only if
            // it is an IHmiProjectService.
            return HmiServices.ProjectService;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetCurrentProject(Object a)
        {
            return ((FenviDor.Hmi.Project.IHmiProjectService)a).CurrentProject;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetProjectServices(Object a)
        {
            // Services comes back untyped. GetVariableTagLibrary, GetFontStyleLibrary and
            // GetFormulaService each cast their argument to FsServiceContainer to reach one
            // library service.
            return ((FenviDor.Hmi.Project.IHmiProject)a).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetVariableTagLibrary(Object a)
        {
            return ((FsServiceContainer)a).VariableTagLibraryService;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object FindVariableTag(Object a, Object b, Guid c)
        {
            // The name is cast from Object to String first, so a non-string throws
            // InvalidCastException before the service is reached. The device id c narrows the
            // lookup, and the result when nothing matches is whatever GetVariableTagByName
            // returns.
            return ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)a).GetVariableTagByName((String)b, c);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsArrayVariableTag(Object a)
        {
            // IsArray is read through VariableTagItemData, so a result from FindVariableTag is
            // accepted here only if it is that type.
            return ((FenviDor.Hmi.DeviceTag.VariableTagItemData)a).IsArray;
        }
        /// <summary>
        /// Stores b as AddressLength without any range check here, so zero or a negative value is
        /// written unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressLength3(Object a, Int32 b)
        {
            ((AddressData)a).AddressLength = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean CheckVariableTagDevice(Object a, Int32 b)
        {
            // Unlike FindVariableTag, this check identifies the device by an Int32 rather than a
            // Guid.
            return ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)a).IsVariableTagDevice(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsBlankText(Object a)
        {
            // Returns true for null, "" and whitespace-only text such as "  ". A non-string
            // argument throws InvalidCastException rather than returning false.
            return String.IsNullOrWhiteSpace((String)a);
        }
        /// <summary>
        /// Writes DataType onto the same AddressRawData that SetMainAddress and GetRawTagName use,
        /// so a raw address can be updated one field at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRawDataType(Object a, DataType b)
        {
            ((AddressRawData)a).DataType = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static KeyMode GetKeyMode(Object a)
        {
            return ((KeyboardConfigData)a).KeyMode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetBitControlAddress(Object a)
        {
            // Returns BitControlAddress whatever GetKeyMode reports; this method does not consult
            // the key mode.
            return ((KeyboardConfigData)a).BitControlAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFontData(Object a)
        {
            // Font settings are reached in steps: FontData here, then FontWithStyle through
            // NewFontWithPostionData, then the flag, font or style name through
            // NewFontWithFontStyleData. Each step accepts the previous result only if it is the
            // type that step casts to.
            return ((NumericCharModel)a).FontData;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFontWithStyle(Object a)
        {
            return ((NewFontWithPostionData)a).FontWithStyle;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean UsesFontStyle(Object a)
        {
            // GetStyleFont and GetFontStyleName read the same NewFontWithFontStyleData whatever
            // this flag holds; the flag changes nothing inside this file.
            return ((NewFontWithFontStyleData)a).UseFontStyle;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetStyleFont(Object a)
        {
            return ((NewFontWithFontStyleData)a).Font;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object CreateDefaultFont()
        {
            // Calls NewFontDto.Default() on every call and returns the result as Object; nothing
            // is cached here.
            return FenviDor.Font.NewFontDto.Default();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFontStyleLibrary(Object a)
        {
            return ((FsServiceContainer)a).FontStyleLibraryService;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFontStyleName(Object a)
        {
            return ((NewFontWithFontStyleData)a).FontStyleName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object FindFontByStyleName(Object a, Object b)
        {
            // The style name is cast to String before the lookup, so only a non-string argument
            // fails here; a blank or unknown name is handled entirely by
            // GetNewFontByFontStyleName.
            return ((FenviDor.Hmi.FontStyleLibrary.IFontStyleLibraryService)a).GetNewFontByFontStyleName((String)b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetCharCount(Object a)
        {
            return ((NumericCharCharSettingData)a).CharCount;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object InvokeBinaryTarget(Object a, Object b)
        {
            // Forwards both arguments unchanged to FontMapper.BuildTFont and returns its result
            // untyped.
            return FontRecords.FontMapper.BuildTFont(a, b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFontPosition(Object a)
        {
            return ((NewFontWithPostionData)a).FontPostion;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object InvokeUnaryTarget(Object a)
        {
            // GetTxtPrm is called as an ordinary static method on a NewFontPostionData.
            // GetFontPosition returns FontPostion as Object, and that value is accepted here only
            // if it is that type.
            return TextPartExtensions.GetTxtPrm((NewFontPostionData)a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsMonospacedFont(Object a)
        {
            return ((NewFontInfoToEditableFontInfoAdapter)a).IsMonospaced;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetIntegerValue(Object a)
        {
            // IntegerValue and DecimalValue are separate Int32 reads from one
            // NumericCharNormalData; nothing here combines them or checks their range.
            return ((NumericCharNormalData)a).IntegerValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetDecimalValue(Object a)
        {
            return ((NumericCharNormalData)a).DecimalValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ConcatText(Object a, Object b)
        {
            // String.Concat treats a null part as empty, so ("A", null) gives "A" and (null, null)
            // gives "". Only a non-string argument throws.
            return String.Concat((String)a, (String)b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean UsesInputOrder(Object a)
        {
            return ((NumericCharKeyBoardData)a).UseInputOrder;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetEnableConditionControl(Object a)
        {
            // EnableControlSettingsData, DisplaySettingsWithoutPositionData and
            // CommunicationSettingData each expose a ConditionControl. GetEffectiveType accepts
            // such a value only if it is a ConditionControlData.
            return ((EnableControlSettingsData)a).ConditionControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.ConditionControl.EffectiveType GetEffectiveType(Object a)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.ConditionControlData)a).EffectiveType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.ControlSettingsNew.InvalidOperationType GetInvalidOperationType(Object a)
        {
            return ((EnableControlSettingsData)a).InvalidOperationType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetCharEncoding(Object a)
        {
            // The encoding flags are read one per call. IsHighLowBitExchanged, IsUnicodeEncoding,
            // IsUtf8Encoding and IsGbHighLowBitExchanged each cast the object again, and no flag
            // is checked against another.
            return ((NumericCharCharSettingData)a).Encoding;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsHighLowBitExchanged(Object a)
        {
            return ((EncodingData)a).IsExchangedHighAndLowBit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsUnicodeEncoding(Object a)
        {
            return ((EncodingData)a).IsUnicode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsUtf8Encoding(Object a)
        {
            return ((EncodingData)a).IsUTF8;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean UsesSlidingScreen(Object a)
        {
            return ((BrowseModeData)a).UseSlidingScreen;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsGbHighLowBitExchanged(Object a)
        {
            return ((EncodingData)a).IsGbExchangedHighAndLowBit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetDisplayConditionControl(Object a)
        {
            return ((DisplaySettingsWithoutPositionData)a).ConditionControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetCommunicationConditionControl(Object a)
        {
            return ((CommunicationSettingData)a).ConditionControl;
        }
        /// <summary>
        /// Stores the visibility flag on the caller's AddressData; no other member of that object
        /// is touched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataTypeVisible(Object a, Boolean b)
        {
            ((AddressData)a).IsDataTypeVisibility = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFormulaService(Object a)
        {
            return ((FsServiceContainer)a).FormulaService;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ParseGuid(Object a)
        {
            // Guid.Parse accepts the usual textual forms, such as 32 hex digits with or without
            // hyphens, braces or parentheses. Null throws ArgumentNullException and any other text
            // throws FormatException.
            return Guid.Parse((String)a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object FindFormula(Object a, Guid b)
        {
            // The Guid is passed by value, so the result depends only on the id and on what
            // GetFormula returns for it.
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaService)a).GetFormula(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFormulaDataProperty(Object a)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaInfo)a).DataProperty;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object CreateAddressInfoChild()
        {
            // Returns a fresh AddressInfo from CreateAsChild on each call. SetInfoMainAddress,
            // SetInfoDataType and SetInfoWordCount can then fill it in place.
            return AddressInfo.CreateAsChild();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetPropertyDisContinNumber(Object a)
        {
            // FormulaDataPropertyInfo and FormulaDataInfo both have a DisContinNumber. This method
            // reads the property info, while GetDisContinNumber and SetDisContinNumber work on
            // FormulaDataInfo.
            return ((FormulaDataPropertyInfo)a).DisContinNumber;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetCommandOperationAddress(Object a)
        {
            return ((FormulaDataPropertyInfo)a).CommandOperationAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object CreateFormulaDataChild()
        {
            // Like CreateAddressInfoChild, this builds a new object on each call through
            // CreateAsChild, and the setters below can fill it.
            return FormulaDataInfo.CreateAsChild();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean IsDataGroupInfo(Object a)
        {
            return ((FormulaDataInfo)a).IsDataGroup;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetFormulaDataId(Object a)
        {
            return ((FormulaDataInfo)a).Id;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ConcatTextArray(Object a)
        {
            // String.Concat(string[]) joins the elements with no separator and treats null
            // elements as empty, so {"a", null, "b"} gives "ab". A null array throws
            // ArgumentNullException.
            return String.Concat((String[])a);
        }
        /// <summary>
        /// The key is cast to String before it is assigned, so a non-string b throws and nothing is
        /// written, while null is stored as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUnionKey(Object a, Object b)
        {
            ((FormulaDataInfo)a).UnionKey = (String)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetAddressNumber(Object a)
        {
            return ((FormulaDataInfo)a).AdressNum;
        }
        /// <summary>
        /// The getter and this setter use the member's own spelling, AdressNum. The value is
        /// written with no check, so zero or a negative number is stored as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressNumber(Object a, Int32 b)
        {
            ((FormulaDataInfo)a).AdressNum = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSerialNumber(Object a, Int32 b)
        {
            ((FormulaDataInfo)a).SerialNumber = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFormulaName(Object a)
        {
            return ((FormulaDataInfo)a).Name;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object FormatText(Object a, Object b)
        {
            // This call binds to the String.Format(string, object) overload, so b fills only {0},
            // even if b is an array. For example ("R{0}", 3) gives "R3"; a format that uses {1}
            // throws FormatException, and a null format throws ArgumentNullException.
            return String.Format((String)a, b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormulaName(Object a, Object b)
        {
            ((FormulaDataInfo)a).Name = (String)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetDisContinNumber(Object a)
        {
            return ((FormulaDataInfo)a).DisContinNumber;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDisContinNumber(Object a, Int32 b)
        {
            ((FormulaDataInfo)a).DisContinNumber = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetIndexAddress(Object a)
        {
            // IndexAddress comes back as Object, but SetIndexAddress casts its value to String, so
            // only text, or null, can be written back.
            return ((FormulaDataInfo)a).IndexAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIndexAddress(Object a, Object b)
        {
            ((FormulaDataInfo)a).IndexAddress = (String)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGroup(Object a, Boolean b)
        {
            ((FormulaDataInfo)a).IsDataGroup = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DataType GetFormulaDataType(Object a)
        {
            return ((FormulaDataInfo)a).DataType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 GetWordCountOf(FenviDor.Hmi.DataType a)
        {
            // Calls the DataTypeExtension.GetWordCount extension as an ordinary static method. Its
            // Int32 result is the type that SetInfoWordCount takes.
            return FenviDor.Hmi.DataTypeExtension.GetWordCount(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetFormulaAddress(Object a)
        {
            return ((FormulaDataInfo)a).Address;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetRegisterAbbreviation(Object a, UInt32 b)
        {
            // Passes the unsigned b to AddressInfo.GetRegAbbreviation and returns its result as
            // Object.
            return ((AddressInfo)a).GetRegAbbreviation(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressName(Object a, Object b)
        {
            ((FormulaDataInfo)a).AddressName = (String)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetUnionKey(Object a)
        {
            return ((FormulaDataInfo)a).UnionKey;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetAddressUnionKey(Object a)
        {
            return ((AddressData)a).UnionKey;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean AreTextEqual(Object a, Object b)
        {
            // The == operator on strings compares characters ordinally and case-sensitively. "D1"
            // and "d1" differ, two nulls are equal, and null never equals "".
            return (String)a == (String)b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static UInt32 GetMainAddressInfo(Object a)
        {
            return ((AddressInfo)a).MainAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static UInt32 NormalizeUnsigned(UInt32 a)
        {
            // Convert.ToUInt32(UInt32) returns its argument unchanged: 7 gives 7 and
            // UInt32.MaxValue gives UInt32.MaxValue, with no check or conversion.
            return Convert.ToUInt32(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInfoMainAddress(Object a, UInt32 b)
        {
            ((AddressInfo)a).MainAddress = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInfoDataType(Object a, DataType b)
        {
            ((AddressInfo)a).DataType = b;
        }
        /// <summary>
        /// The word count is set through the SetWordCount method rather than a property assignment,
        /// so whatever that method does with b applies here as well.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInfoWordCount(Object a, Int32 b)
        {
            ((AddressInfo)a).SetWordCount(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetInfoDeviceId(Object a)
        {
            return ((AddressInfo)a).DeviceId;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean AreGuidsDifferent(Guid a, Guid b)
        {
            // Compares the two Guids by value, so equal ids read from different objects give
            // false.
            return a != b;
        }
    }
}
