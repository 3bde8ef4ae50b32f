/*
 * Static forwarding helpers for address, numeric-character part, font and formula objects. Most
 * take their arguments as object, cast them to one concrete model, service or interface type, and
 * then read a property, assign one, or make a single call. A wrong argument type throws
 * InvalidCastException at the cast, and a null argument fails at the member access after the cast.
 * The class keeps no state of its own. The service getters form a chain: GetProjectService feeds
 * GetCurrentProject, whose result feeds GetProjectServices, whose container feeds the tag,
 * font-style and formula service getters. Every method carries NoInlining, so each stays a
 * separate call frame.
 */
namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        /// <summary>
        /// Sets the length through the SetAddressLength method. AssignAddressLength further down
        /// assigns the AddressLength property directly instead, so changing a caller from one to
        /// the other may change behaviour.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteAddressLength(object addressData, int length)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)addressData).SetAddressLength((int)(int)length);
        }
        /// <summary>
        /// Stores the occupied word count on the AddressData object as given, with no range check
        /// here, so a zero or negative value is passed through unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AssignOccupiedWord(object addressData, int occupiedWord)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)addressData).OccupiedWord = (int)(int)occupiedWord;
        }
        /// <summary>
        /// Reads a flag from the numeric-character normal data that a caller can test before
        /// deciding whether GetWriteAddress has anything separate to offer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsReadAndWriteAddressDifferent(object normalData)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)normalData).IsReadAndWriteAddressDifferent;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWriteAddress(object normalData)
        {
            // Returns the WriteAddress property as object. Nothing is validated or copied here, so
            // a null property arrives at the caller as null.
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)normalData).WriteAddress;
        }
        /// <summary>
        /// Reports the IsFormula flag of an AddressData object. The formula-related getters and
        /// setters further down operate on the objects involved in that case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFormulaAddress(object addressData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).IsFormula;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRawAddressData(object addressData)
        {
            // Exposes the AddressRawData held by an AddressData object. SetMainAddress,
            // GetRawTagName and AssignRawDataType expect this object as their first argument.
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).Raw;
        }
        /// <summary>
        /// Reads the Guid Id through the IDevice interface, so any implementation of that interface
        /// is accepted, not only one concrete class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetDeviceId(object device)
        {
            return ((FenviDor.Hmi.Device.IDevice)device).Id;
        }
        /// <summary>
        /// RecipeId and RecipeAddress (next method) are read separately from the same AddressData
        /// object, so a caller that needs both makes two calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetRecipeId(object addressData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).RecipeId;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecipeAddress(object addressData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).RecipeAddress;
        }
        /// <summary>
        /// Splits with string.Split(char[]). With separators ["," ] the text "a,b" gives ["a",
        /// "b"], and "a,,b" gives ["a", "", "b"] because empty entries are kept. A null separator
        /// array splits on white space, and null text fails at the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitString(object text, object separators)
        {
            return ((string)text).Split((char[])separators);
        }
        /// <summary>
        /// Convert.ToUInt32(string) turns "100" into 100 and turns null into 0. An empty or
        /// non-numeric string throws FormatException, and "-1" or anything above 4294967295 throws
        /// OverflowException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ParseUInt32(object text)
        {
            return global::System.Convert.ToUInt32((string)text);
        }
        /// <summary>
        /// Writes MainAddress on the raw data object, which is the object returned by
        /// GetRawAddressData, not the AddressData object itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMainAddress(object rawData, uint mainAddress)
        {
            ((FenviDor.Hmi.Models.Address.AddressRawData)rawData).MainAddress = (uint)(uint)mainAddress;
        }
        /// <summary>
        /// Despite its name, this returns the device tag service that the StudioServiceContainer
        /// supplies through GetDeviceTagService, with no wrapping or unwrapping.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWrappedValue(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetDeviceTagService();
        }
        /// <summary>
        /// Reads the register's numeric id. GetRegAbbreviation4 takes a uint of the same kind as
        /// its second argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetRegisterId(object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).RegisterId;
        }
        /// <summary>
        /// Returns the register's AddressWidthType unchanged. Converting it into a word or bit
        /// count is left to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.AddressWidthType GetAddressWidth(object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).AddressWidth;
        }
        /// <summary>
        /// Forwards all seven arguments to RegisterAddressBuilder.CreateVarForDataType in the same
        /// order. Only dataType is typed here; the other six pass through as object and are not
        /// checked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeTagOperation(object arg1, object arg2, FenviDor.Hmi.DataType dataType, object arg4, object arg5, object arg6, object arg7)
        {
            return VariableFactories.RegisterAddressBuilder.CreateVarForDataType(arg1, arg2, (FenviDor.Hmi.DataType)(FenviDor.Hmi.DataType)dataType, arg4, arg5, arg6, arg7);
        }
        /// <summary>
        /// Reads IsLabelAddress from AddressData. GetLabelAddress below reads Address from an
        /// IAddressLabel, a different object, so the caller must supply the label itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLabelAddressOf(object addressData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).IsLabelAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLabelAddress(object label)
        {
            return ((FenviDor.Hmi.AddressLabel.IAddressLabel)label).Address;
        }
        /// <summary>
        /// TagName from here and DeviceId from the next method together make up the two keys that
        /// FindVariableTagByName needs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWritableTagName(object writableAddress)
        {
            return ((FenviDor.Hmi.Address.IWritableAddress)writableAddress).TagName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetWritableDeviceId(object writableAddress)
        {
            return ((FenviDor.Hmi.Address.IWritableAddress)writableAddress).DeviceId;
        }
        /// <summary>
        /// Reads the tag name stored on the raw data object. This is separate from the name on an
        /// IWritableAddress read by GetWritableTagName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRawTagName(object rawData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressRawData)rawData).TagName;
        }
        /// <summary>
        /// Reads the static HmiServices.ProjectService, which is the start of the service chain. It
        /// takes no argument, so each call sees whatever that static property holds at that moment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectService()
        {
            return global::FenviDor.Hmi.Services.HmiServices.ProjectService;
        }
        /// <summary>
        /// Returns CurrentProject from the project service. If no project is loaded and this is
        /// null, GetProjectServices fails at its member access.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object projectService)
        {
            return ((FenviDor.Hmi.Project.IHmiProjectService)projectService).CurrentProject;
        }
        /// <summary>
        /// Returns the project's Services. GetVariableTagLibraryService, GetFontStyleLibraryService
        /// and GetFormulaService all cast this result to FsServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectServices(object project)
        {
            return ((FenviDor.Hmi.Project.IHmiProject)project).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariableTagLibraryService(object services)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer)services).VariableTagLibraryService;
        }
        /// <summary>
        /// Looks up a variable tag by name and device id through IReadonlyVariableTagService. The
        /// name is cast to string, so a null name passes the cast and the service decides the
        /// outcome.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FindVariableTagByName(object tagService, object tagName, global::System.Guid deviceId)
        {
            return ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)tagService).GetVariableTagByName((string)tagName, (global::System.Guid)deviceId);
        }
        /// <summary>
        /// Reads IsArray from the VariableTagItemData returned by the tag lookup. If that lookup
        /// gave null, this call fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsArrayVariableTag(object tagItem)
        {
            return ((FenviDor.Hmi.DeviceTag.VariableTagItemData)tagItem).IsArray;
        }
        /// <summary>
        /// Assigns the AddressLength property directly, bypassing the SetAddressLength method used
        /// by WriteAddressLength.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AssignAddressLength(object addressData, int length)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)addressData).AddressLength = (int)(int)length;
        }
        /// <summary>
        /// Asks the tag service whether the integer device number is a variable-tag device. The
        /// device is identified by an int here, whereas the name lookup uses a Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsVariableTagOnDevice(object tagService, int deviceNumber)
        {
            return ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)tagService).IsVariableTagDevice((int)deviceNumber);
        }
        /// <summary>
        /// string.IsNullOrWhiteSpace returns true for null, for "" and for text such as "   " that
        /// is only white space, and false for anything with one or more visible characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBlankText(object text)
        {
            return global::System.String.IsNullOrWhiteSpace((string)text);
        }
        /// <summary>
        /// Sets the DataType on the raw data object, while SetInfoDataType further down sets it on
        /// an AddressInfo object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AssignRawDataType(object rawData, FenviDor.Hmi.DataType dataType)
        {
            ((FenviDor.Hmi.Models.Address.AddressRawData)rawData).DataType = (FenviDor.Hmi.DataType)(FenviDor.Hmi.DataType)dataType;
        }
        /// <summary>
        /// KeyMode and BitControlAddress (next method) both come from the same KeyboardConfigData
        /// object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode GetKeyMode(object keyboardConfig)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyboardConfigData)keyboardConfig).KeyMode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBitControlAddress(object keyboardConfig)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyboardConfigData)keyboardConfig).BitControlAddress;
        }
        /// <summary>
        /// FontData is a NewFontWithPostionData. GetFontWithStyle and GetFontPosition each take it
        /// as input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontData(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)model).FontData;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontWithStyle(object fontData)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithPostionData)fontData).FontWithStyle;
        }
        /// <summary>
        /// UseFontStyle tells a caller which path to take. When it is false, the font is read
        /// directly with GetFont. When it is true, the style name from GetFontStyleName is looked
        /// up with FindNewFontByStyleName. GetDefaultNewFont supplies NewFontDto.Default() for when
        /// neither gives a font.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesFontStyle(object fontWithStyle)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontWithStyle).UseFontStyle;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFont(object fontWithStyle)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontWithStyle).Font;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultNewFont()
        {
            return global::FenviDor.Font.NewFontDto.Default();
        }
        /// <summary>
        /// Reads the font style library service from FsServiceContainer, which is the same
        /// container type that the tag and formula getters use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontStyleLibraryService(object services)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer)services).FontStyleLibraryService;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontStyleName(object fontWithStyle)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontWithStyle).FontStyleName;
        }
        /// <summary>
        /// Asks IFontStyleLibraryService for a font by style name. The name is cast to string with
        /// no blank check, so IsBlankText is the helper a caller can use to test it first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FindNewFontByStyleName(object fontStyleService, object styleName)
        {
            return ((FenviDor.Hmi.FontStyleLibrary.IFontStyleLibraryService)fontStyleService).GetNewFontByFontStyleName((string)styleName);
        }
        /// <summary>
        /// Reads the configured character count from the numeric-character character settings. That
        /// object also yields the EncodingData through GetEncoding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCharCount(object charSetting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet.NumericCharCharSettingData)charSetting).CharCount;
        }
        /// <summary>
        /// Passes both arguments unchanged to ReadonlyFontMapper.ToBuildFont and returns its result
        /// as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveValue(object font, object name)
        {
            return FontRecords.ReadonlyFontMapper.ToBuildFont(font, name);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontPosition(object fontData)
        {
            // Reads the FontPostion property, whose spelling matches the model, from the
            // font-with-position data.
            return ((FenviDor.Hmi.Models.Font.NewFontWithPostionData)fontData).FontPostion;
        }
        /// <summary>
        /// Hands the position to FontPositionExtensions.FVO144VIKG and returns its result
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConvertWithLibrary(object position)
        {
            return FontPositioning.FontPositionExtensions.FVO144VIKG(position);
        }
        /// <summary>
        /// Reads IsMonospaced through NewFontInfoToEditableFontInfoAdapter, a type from the
        /// switch-part tag property namespace, so the font info passed in must be that adapter
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsMonospaced(object fontInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter)fontInfo).IsMonospaced;
        }
        /// <summary>
        /// IntegerValue and DecimalValue (next method) are separate int properties of the numeric
        /// normal data, and each is read with its own call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetIntegerValue(object normalData)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)normalData).IntegerValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDecimalValue(object normalData)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)normalData).DecimalValue;
        }
        /// <summary>
        /// string.Concat treats a null part as empty, so ("ab", null) gives "ab" and (null, null)
        /// gives "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return global::System.String.Concat((string)first, (string)second);
        }
        /// <summary>
        /// Reads UseInputOrder from the numeric-character keyboard data, which is a different type
        /// from the KeyboardConfigData read by GetKeyMode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesInputOrder(object keyBoardData)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)keyBoardData).UseInputOrder;
        }
        /// <summary>
        /// ConditionControl comes back as object. GetEffectiveType accepts it only when it is a
        /// ConditionControlData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConditionControl(object enableSettings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.EnableControlSettingsData)enableSettings).ConditionControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.ConditionControl.EffectiveType GetEffectiveType(object conditionControl)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.ConditionControlData)conditionControl).EffectiveType;
        }
        /// <summary>
        /// Reads InvalidOperationType from the same EnableControlSettingsData object that supplies
        /// the condition control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.ControlSettingsNew.InvalidOperationType GetInvalidOperationType(object enableSettings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.EnableControlSettingsData)enableSettings).InvalidOperationType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncoding(object charSetting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet.NumericCharCharSettingData)charSetting).Encoding;
        }
        /// <summary>
        /// This flag and the next three methods each read one boolean from the same EncodingData,
        /// so a caller combines them itself. Nothing here keeps them consistent with one another.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsExchangedHighAndLowBit(object encoding)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData)encoding).IsExchangedHighAndLowBit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUnicode(object encoding)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData)encoding).IsUnicode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUtf8(object encoding)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData)encoding).IsUTF8;
        }
        /// <summary>
        /// Reads UseSlidingScreen from BrowseModeData. It is the only browse-mode accessor in this
        /// group.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesSlidingScreen(object browseMode)
        {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).UseSlidingScreen;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGbExchangedHighAndLowBit(object encoding)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData)encoding).IsGbExchangedHighAndLowBit;
        }
        /// <summary>
        /// This method and the next return the ConditionControl of display settings and of
        /// communication settings. Each result goes on to GetEffectiveType only if it is a
        /// ConditionControlData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplayConditionControl(object displaySettings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)displaySettings).ConditionControl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCommConditionControl(object communicationSetting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew.CommunicationSettingData)communicationSetting).ConditionControl;
        }
        /// <summary>
        /// Sets IsDataTypeVisibility on AddressData to the boolean given, with no other side effect
        /// here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIsDataTypeVisibility(object addressData, bool visible)
        {
            ((FenviDor.Hmi.Models.Address.AddressData)addressData).IsDataTypeVisibility = (bool)visible;
        }
        /// <summary>
        /// Returns the formula service from FsServiceContainer. GetFormula4 casts this result to
        /// IFormulaService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaService(object services)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer)services).FormulaService;
        }
        /// <summary>
        /// Guid.Parse accepts standard formats such as 32 hex digits with or without hyphens. It
        /// throws ArgumentNullException on null and FormatException on any other text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid ParseGuid(object text)
        {
            return global::System.Guid.Parse((string)text);
        }
        /// <summary>
        /// Looks up a formula by Guid. The result is cast to IFormulaInfo by GetDataProperty, so a
        /// null result fails there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormula4(object formulaService, global::System.Guid formulaId)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaService)formulaService).GetFormula((global::System.Guid)formulaId);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataProperty(object formulaInfo)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaInfo)formulaInfo).DataProperty;
        }
        /// <summary>
        /// Builds a fresh AddressInfo through AddressInfo.CreateAsChild. SetInfoMainAddress,
        /// SetInfoDataType and SetWordCount5 then fill it in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateAddressInfo()
        {
            return global::FenviDor.Models.HMI.AddressInfo.CreateAsChild();
        }
        /// <summary>
        /// DisContinNumber and CommandOperationAddress (next method) are read from
        /// FormulaDataPropertyInfo, not FormulaDataInfo, which has its own DisContinNumber
        /// accessors further down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPropertyDisContinNumber(object propertyInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo)propertyInfo).DisContinNumber;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCommandOperationAddress(object propertyInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo)propertyInfo).CommandOperationAddress;
        }
        /// <summary>
        /// Creates a new FormulaDataInfo through CreateAsChild. The setters that follow write its
        /// name, numbers, keys and addresses one property at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateFormulaDataInfo()
        {
            return global::FenviDor.HMI.Formula.FormulaDataInfo.CreateAsChild();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDataGroup(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).IsDataGroup;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetFormulaId(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).Id;
        }
        /// <summary>
        /// string.Concat(string[]) joins the parts with no separator and treats null elements as
        /// empty, so ["a", null, "b"] gives "ab". A null array throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatParts(object parts)
        {
            return global::System.String.Concat((string[])parts);
        }
        /// <summary>
        /// Stores the union key on FormulaDataInfo. GetFormulaUnionKey reads it back, and
        /// AreStringsEqual can compare it with the one returned by GetUnionKey.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUnionKey(object dataInfo, object unionKey)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).UnionKey = (string)unionKey;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAdressNum(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).AdressNum;
        }
        /// <summary>
        /// Sets AdressNum, spelled as in the model, as given, so any arithmetic on it is done by
        /// the caller before this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAdressNum(object dataInfo, int adressNum)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).AdressNum = (int)(int)adressNum;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSerialNumber(object dataInfo, int serialNumber)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).SerialNumber = (int)(int)serialNumber;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetName(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).Name;
        }
        /// <summary>
        /// string.Format replaces {0} with the argument, so ("{0}_1", "X") gives "X_1". A null
        /// format throws ArgumentNullException, and a format that refers to {1} throws
        /// FormatException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object argument)
        {
            return global::System.String.Format((string)format, (object)argument);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetName(object dataInfo, object name)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).Name = (string)name;
        }
        /// <summary>
        /// This getter and the setter below read and write DisContinNumber on FormulaDataInfo with
        /// no validation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDisContinNumber(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).DisContinNumber;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDisContinNumber(object dataInfo, int disContinNumber)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).DisContinNumber = (int)(int)disContinNumber;
        }
        /// <summary>
        /// IndexAddress is a string, so the setter below casts its argument to string and a null
        /// value is stored as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIndexAddress(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).IndexAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIndexAddress(object dataInfo, object indexAddress)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).IndexAddress = (string)indexAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIsDataGroup(object dataInfo, bool isDataGroup)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).IsDataGroup = (bool)isDataGroup;
        }
        /// <summary>
        /// Returns the formula data's DataType. GetWordCount below converts such a value into a
        /// word count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType2(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).DataType;
        }
        /// <summary>
        /// Delegates to DataTypeExtension.GetWordCount. SetWordCount5 then stores the result on an
        /// AddressInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetWordCount(FenviDor.Hmi.DataType dataType)
        {
            return FenviDor.Hmi.DataTypeExtension.GetWordCount((FenviDor.Hmi.DataType)dataType);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaAddress(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).Address;
        }
        /// <summary>
        /// Asks an AddressInfo for the register abbreviation of a register id, such as one returned
        /// by GetRegisterId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegAbbreviation4(object addressInfo, uint registerId)
        {
            return ((FenviDor.Models.HMI.AddressInfo)addressInfo).GetRegAbbreviation((uint)registerId);
        }
        /// <summary>
        /// Stores the address name string on FormulaDataInfo, including null or empty values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressName(object dataInfo, object addressName)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).AddressName = (string)addressName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaUnionKey(object dataInfo)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)dataInfo).UnionKey;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUnionKey(object addressData)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)addressData).UnionKey;
        }
        /// <summary>
        /// The string == operator compares ordinally and is case-sensitive, so "A" and "a" differ,
        /// while two nulls compare equal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }
        /// <summary>
        /// Reads MainAddress from AddressInfo. This is a different object from the AddressRawData
        /// written by SetMainAddress.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetMainAddress(object addressInfo)
        {
            return ((FenviDor.Models.HMI.AddressInfo)addressInfo).MainAddress;
        }
        /// <summary>
        /// Convert.ToUInt32 on a uint returns the same value, so 7 gives 7 and the call never
        /// throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(uint value)
        {
            return global::System.Convert.ToUInt32((uint)value);
        }
        /// <summary>
        /// Writes MainAddress onto the AddressInfo, typically one made by CreateAddressInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInfoMainAddress(object addressInfo, uint mainAddress)
        {
            ((FenviDor.Models.HMI.AddressInfo)addressInfo).MainAddress = (uint)(uint)mainAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInfoDataType(object addressInfo, FenviDor.Hmi.DataType dataType)
        {
            ((FenviDor.Models.HMI.AddressInfo)addressInfo).DataType = (FenviDor.Hmi.DataType)dataType;
        }
        /// <summary>
        /// Goes through the SetWordCount method rather than a property. The count is typically one
        /// computed by GetWordCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWordCount5(object addressInfo, int wordCount)
        {
            ((FenviDor.Models.HMI.AddressInfo)addressInfo).SetWordCount((int)(int)wordCount);
        }
        /// <summary>
        /// Reads the device Guid recorded on an AddressInfo, which a caller can compare with
        /// GetDeviceId or GetWritableDeviceId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetInfoDeviceId(object addressInfo)
        {
            return ((FenviDor.Models.HMI.AddressInfo)addressInfo).DeviceId;
        }
    }
}
