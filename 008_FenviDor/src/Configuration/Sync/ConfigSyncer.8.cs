/*
 * Static one-line adapters that take loosely typed object arguments, cast each one to a concrete
 * model, service or library type, and then read one property or field or forward one call. The
 * groups cover keyboard key settings, printer serial settings, local network settings, global
 * project settings (security passwords, backlight, screensaver, byte order, start window and
 * macro, clock, buzzer), picture metadata, and general helpers for parsing, IP bytes, MD5 hashing
 * and string padding. Most helpers return object, so the caller casts the result back before
 * passing it to the next helper. The class holds no state, and none of the helpers depends on call
 * order. Passing the wrong runtime type throws InvalidCastException.
 */
namespace Configuration.Sync
{
    using System;
    using System.Runtime.CompilerServices;

    internal partial class ConfigSyncer
    {
        /// <summary>
        /// Every helper here carries NoInlining, so the JIT keeps each one as a real call with its
        /// own stack frame rather than folding it into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFirKeySetting(object keyboard)
        {
            // If keyboard is null, the cast succeeds and the property read throws
            // NullReferenceException. Any other type throws InvalidCastException. The five key
            // getters below follow the same pattern and differ only in the property they read.
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FirKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSecKeySetting(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).SecKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetThirKeySetting(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).ThirKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFouKeySetting(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FouKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFifKeySetting(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FifKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSixKeySetting(object keyboard)
        {
            // The value is returned as stored, with no range check, like the other key settings.
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).SixKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHostItem(object configuration)
        {
            // Whatever K2JhDNtJ13 returns is passed back as object, so the caller must know its
            // real type before using it.
            return ((SegmentTypes.ConfigurationModel)configuration).K2JhDNtJ13();
        }

        /// <summary>
        /// The int is forwarded unchanged, and nothing is returned, so any effect stays inside the
        /// GroupFilter instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PushScanValue(object filter, int value)
        {
            ((YyqTysXt9Ih1YrExn3P.GroupFilter)filter).Pvm5Y4FqXu(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadScanValue(object filter)
        {
            // Reads an int from the same GroupFilter type that PushScanValue writes to.
            return ((YyqTysXt9Ih1YrExn3P.GroupFilter)filter).Sj55VHDPj9();
        }

        /// <summary>
        /// table must be a rectangular int[,]. A jagged int[][] throws InvalidCastException, while
        /// null passes the cast and reaches yfb58s3LCy as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadScanTable(object filter, object table)
        {
            ((YyqTysXt9Ih1YrExn3P.GroupFilter)filter).yfb58s3LCy((int[,])table);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneScanBuffer(object filter)
        {
            // The result of I6v5dBGkmp is returned as object without any inspection.
            return ((YyqTysXt9Ih1YrExn3P.GroupFilter)filter).I6v5dBGkmp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyInfoText(object keyInfo)
        {
            // Text comes back boxed as object, so callers compare it with AreStringsEqual rather
            // than with reference equality on object.
            return ((FenviDor.HMIWizard.Configurations.KeyInfo)keyInfo).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object left, object right)
        {
            // String == compares ordinally and is case-sensitive, so "Ok" vs "OK" gives false. Two
            // nulls give true and one null gives false. A non-string argument throws
            // InvalidCastException before any comparison is made.
            return (string)left == (string)right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringParser()
        {
            // This is a static read with no argument, so it returns whatever the property holds at
            // the time of each call.
            return FenviDor.Services.Fs.StringParser;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrinterConnection(object printer)
        {
            // Tongxun is returned as object, untouched.
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).Tongxun;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            // int.Parse uses the current culture and allows surrounding whitespace and a sign, so
            // " -12 " gives -12. "" or "abc" throws FormatException, "3000000000" throws
            // OverflowException, and null throws ArgumentNullException.
            return int.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPrinterData(object printer)
        {
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).Data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.HMIWizard.ParityTypeDto GetPrinterParity(object printer)
        {
            // The jiou enum is returned directly as ParityTypeDto, with no mapping step.
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).jiou;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPrinterBaud(object printer)
        {
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).Bote;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPrinterStopBits(object printer)
        {
            // Stop is returned as a raw int. Like Data and Bote, it is not validated here.
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).Stop;
        }

        /// <summary>
        /// record must be a MixedRecord. The call returns nothing, so its result is visible only
        /// through configuration afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachHostRequest(object configuration, object record)
        {
            ((SegmentTypes.ConfigurationModel)configuration).lgUhCUhwhK((App.Serialization.Mixed.MixedRecord)record);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrinterWorkMode(object printer)
        {
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).WorkMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHostTarget(object configuration)
        {
            // The result of TPqhGFjeKT is returned as object, in the same way as GetHostItem.
            return ((SegmentTypes.ConfigurationModel)configuration).TPqhGFjeKT();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrinterDriver(object printer)
        {
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).Driver;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.IPObtainWay GetLocalIpObtainWay(object connection)
        {
            // IPObtainWay is returned as its enum value, so a caller can branch on it before
            // reading the address strings.
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IPObtainWay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.IPValueType GetLocalIpType(object connection)
        {
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IPType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalIp(object connection)
        {
            // IP comes back as object. Together with ParseIpAddress, GetAddressBytes2 and
            // ByteToUInt32, it can be turned into numeric bytes.
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IP;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalGateway(object connection)
        {
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).GateWay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalSubnetMask(object connection)
        {
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).SubnetMask;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDns1(object connection)
        {
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).DNS1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDns2(object connection)
        {
            // DNS2 is read in the same way as DNS1. An empty or null value reaching ParseIpAddress
            // would throw there.
            return ((FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).DNS2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseIpAddress(object text)
        {
            return System.Net.IPAddress.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressBytes2(object address)
        {
            return ((System.Net.IPAddress)address).GetAddressBytes();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ByteToUInt32(byte value)
        {
            // This is a widening conversion from 0–255, so it cannot fail, and 192 becomes 192u.
            return System.Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUploadIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).UploadIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUploadPassword(object globalConfig)
        {
            // UploadPassword is returned as object, exactly as stored. Hashing, if any, happens in
            // the caller.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).UploadPassword;
        }

        /// <summary>
        /// text must be a string or null. Any other type throws InvalidCastException before
        /// uDnHg81slp runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyConfigString(object store, object text)
        {
            ((GkbDvQs7mUeMBomFj7Y.ValueContainer)store).uDnHg81slp((string)text);
        }

        /// <summary>
        /// store must be the ValueContainer type that CreateConfigStore returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachConfigStore(object configuration, object store)
        {
            ((SegmentTypes.ConfigurationModel)configuration).eB6hMt9vTZ((GkbDvQs7mUeMBomFj7Y.ValueContainer)store);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateConfigStore()
        {
            // This is a static factory with no arguments. Its result is boxed as object for the
            // Apply, Attach and Submit helpers.
            return GkbDvQs7mUeMBomFj7Y.ValueContainer.ksrHEvZk83();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceFirstField(object container)
        {
            // This is a plain field read, so it returns whatever G2yRab4D1q currently holds, null
            // included.
            return ((GChwGrcUY8vmor8lCb.ServiceContainer)container).G2yRab4D1q;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Configurations.ExtendedProperty.ComponentInitDisplayType GetInitDisplayType(object service)
        {
            // The argument only has to implement IExtendedPropertyInfoService, so any
            // implementation works. The enum value is returned unchanged.
            return ((FenviDor.Build.Configurations.IExtendedPropertyInfoService)service).InitDisplayType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowErrorIcon(object service)
        {
            return ((FenviDor.Build.Configurations.IExtendedPropertyInfoService)service).IsShowErrorIcon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryLocatorResource()
        {
            // This is a static call with no input, so each call returns the current result of
            // ojIRY03ybm.
            return Lp633x8WPPGrDo2daj.Oicn8axMdlprrSYOX4.ojIRY03ybm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPngImageFormat()
        {
            // ImageFormat.Png is a static property, boxed here as object to fit the format
            // parameter of ConvertBitmapToBytes.
            return System.Drawing.Imaging.ImageFormat.Png;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertBitmapToBytes(object bitmap, object format)
        {
            // bitmap must be a System.Drawing.Bitmap and format an ImageFormat, such as the one
            // GetPngImageFormat gives. The byte result is passed back as object.
            return FenviDor.GraphicsDesigner.Presentation.Media.ImageHelper.Bitmap2Byte((System.Drawing.Bitmap)bitmap, (System.Drawing.Imaging.ImageFormat)format);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetPictureRawWidth(object picture)
        {
            // RawWidth and RawHeight are returned as doubles with no rounding.
            return ((FenviDor.Hmi.Models.Components.PictureMetadata)picture).RawWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetPictureRawHeight(object picture)
        {
            return ((FenviDor.Hmi.Models.Components.PictureMetadata)picture).RawHeight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Models.Components.ImageType GetPictureImageType(object picture)
        {
            // ImageType is returned as its enum value.
            return ((FenviDor.Hmi.Models.Components.PictureMetadata)picture).ImageType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceSecondField(object container)
        {
            // This field read works the same way as GetResourceFirstField, but on UY2RiWQhNI.
            return ((GChwGrcUY8vmor8lCb.ServiceContainer)container).UY2RiWQhNI;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryLocatorResource()
        {
            return Lp633x8WPPGrDo2daj.Oicn8axMdlprrSYOX4.obURd9FtYD();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDownloadIsEnabled(object globalConfig)
        {
            // DownloadIsEnabled and DownloadPassword are read separately, so the flag and the
            // password can disagree.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DownloadIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDownloadPassword(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DownloadPassword;
        }

        /// <summary>
        /// holder must be an EncodedNameHolder. Nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SubmitCommandRequest(object configuration, object holder)
        {
            ((SegmentTypes.ConfigurationModel)configuration).UZLhTaGeBV((cudQ8SUl7knbqRv9Wvb.EncodedNameHolder)holder);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateMd5Hasher()
        {
            // Each call creates a new MD5 instance, returned as object, so ComputeHash2 must cast
            // it back to HashAlgorithm.
            return System.Security.Cryptography.MD5.Create();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ComputeHash2(object hasher, object data)
        {
            // For MD5 the result is always 16 bytes, and other HashAlgorithm types give their own
            // length. Null data throws ArgumentNullException, and a non-byte[] argument throws
            // InvalidCastException.
            return ((System.Security.Cryptography.HashAlgorithm)hasher).ComputeHash((byte[])data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PadLeftString(object text, int totalWidth, char paddingChar)
        {
            // PadLeft("7", 2, '0') gives "07". A string already at least totalWidth long comes
            // back unchanged, so "123" at width 2 stays "123". A negative totalWidth throws
            // ArgumentOutOfRangeException.
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // string.Concat treats null as empty, so Concat(null, "ab") gives "ab", and two nulls
            // give "".
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDecompileIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DecompileIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDecompilePassword(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DecompilePassword;
        }

        /// <summary>
        /// store is cast to ValueContainer, the same type that AttachConfigStore takes. Only the
        /// method called on configuration differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SubmitConfigStore(object configuration, object store)
        {
            ((SegmentTypes.ConfigurationModel)configuration).SC2hvyI0Ub((GkbDvQs7mUeMBomFj7Y.ValueContainer)store);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDeveloperIsEnable(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DeveloperIsEnable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeveloperPassword(object globalConfig)
        {
            // DeveloperPassword is returned as object, exactly as stored.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DeveloperPassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBacklitTurnDownIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).BacklitTurnDownIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBacklitTurnDownRatio(object globalConfig)
        {
            // The ratio is returned as a raw int with no range check here. Any later narrowing is
            // left to ToUInt16FromInt or the caller.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).BacklitTurnDownRatio;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBacklitConservationIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).BacklitConservationIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16Value(object value)
        {
            // Convert.ToUInt16(object) turns null into 0 and parses strings, so "12" gives 12.
            // 70000 or -1 throws OverflowException, and a value that is not IConvertible throws
            // InvalidCastException.
            return System.Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBacklitIsAutomatic(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).BacklitIsAutomatic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetScreensaverIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ScreensaverIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetScreensaverWindow(object globalConfig)
        {
            // This is a Guid identifying a window. GetWindowBuildId3 maps it to a numeric build
            // id.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ScreensaverWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildId3(object host, Guid windowId)
        {
            // host must be a SplashHost. The Guid is passed through unchanged, and the uint result
            // comes from GetWindowBuildId.
            return ((onoHH49fABaebDLjI2.SplashHost)host).GetWindowBuildId(windowId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetScreensaverQuitPasswordIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ScreensaverQuitPasswordIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScreensaverQuitPwdLevel(object globalConfig)
        {
            // The level is a raw int, narrowed separately through ToUInt16FromInt when needed.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ScreensaverQuitPwdLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16FromInt(int value)
        {
            // This conversion is checked, unlike an unchecked (ushort) cast, so 5 gives 5. -1 or
            // 65536 throws OverflowException instead of wrapping to 65535 or 0.
            return System.Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReturnToOriginalScreenIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ReturnToOriginalScreenIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Configurations.ByteOrderType GetByteOrder(object globalConfig)
        {
            // ByteOrder comes back as its enum, while WordOrder, DWordOrder and FloatOrder below
            // come back as plain ints.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ByteOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWordOrder(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).WordOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDWordOrder(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DWordOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFloatOrder(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).FloatOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetInitWindow(object globalConfig)
        {
            // InitWindow is a Guid. Like ScreensaverWindow, it can be turned into a build id
            // through SplashHost.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).InitWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetInitMacroIsEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).InitMacroIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceThirdField(object container)
        {
            // This is a field read on ServiceContainer, the third of the four such getters.
            return ((GChwGrcUY8vmor8lCb.ServiceContainer)container).LO7RI1bGgv;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetInitMacro(object globalConfig)
        {
            // InitMacro is a Guid to pass to GetMacInfo. It is returned whether or not
            // InitMacroIsEnabled is true.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).InitMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMacInfo(object macroService, Guid macroId)
        {
            // macroService must derive from MacroServiceBase. The Guid goes to GetMacInf unchanged
            // and the result is returned as object.
            return ((Xxb3h9HmGQnMD4jGZ9e.MacroServiceBase)macroService).GetMacInf(macroId);
        }

        /// <summary>
        /// macro must be a MacroInfo instance, or null, for the cast to succeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SubscribeNotification(object configuration, object macro)
        {
            ((SegmentTypes.ConfigurationModel)configuration).pQChh1F00F((k01BRCXkEaYjKENfFda.MacroInfo)macro);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceFourthField(object container)
        {
            return ((GChwGrcUY8vmor8lCb.ServiceContainer)container).hg2RWg3n2J;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiProvider(object service)
        {
            // HmiProvider is read through the IDeviceConfigurationService interface. Its result is
            // the provider that GetHmiConfig expects.
            return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)service).HmiProvider;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetProjectId(object project)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)project).ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig(object provider, int id)
        {
            // The id usually comes from GetProjectId. The provider must implement
            // IHmiConfigurationProvider, and GetConfig decides what a missing id yields.
            return ((FenviDor.Hmi.Device.Configuration.IHmiConfigurationProvider)provider).GetConfig(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.TPType GetHmiTpType(object hmiConfig)
        {
            // hmiConfig must implement IHmiConfiguration, such as the object GetHmiConfig returns.
            return ((FenviDor.Hmi.Device.Configuration.IHmiConfiguration)hmiConfig).TpType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseDropDownWindow(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).IsUseDropDownWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetDropDownWindowBuildId2(object host)
        {
            // Unlike GetWindowBuildId3, this call takes no window Guid and asks the host directly
            // for the drop-down window's build id.
            return ((onoHH49fABaebDLjI2.SplashHost)host).GetDropDownWindowBuildId();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Configurations.ClockSourceType GetClockSource(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ClockSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetClockAddress(object globalConfig)
        {
            // ClockAddress is returned as object. ClockSource decides whether callers use it.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ClockAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBuzzerIsEnabled(object globalConfig)
        {
            // BuzzerIsEnabled is read directly from the global config as a bool.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).BuzzerIsEnabled;
        }
    }
}
