/*
 * Static pass-through helpers that take arguments typed as object, cast each one to a concrete
 * model or runtime type, and then either read one member or forward one call. Reference results
 * come back as object, and value results keep their own type. They cover local network connection
 * settings, watch-address item display options, extended-property recording switches with their
 * text ids, keyboard key settings, printer serial values, upload and download settings, and
 * picture metadata. No method keeps state or calls another, so they can be used in any order. A
 * wrong argument type throws InvalidCastException, and a null argument reaching a member access
 * throws NullReferenceException.
 */
namespace DeviceConfiguration
{
    partial class DeviceSettingsWriter
    {
        /// <summary>
        /// Returns the project's LocalConnectionInfo as object, so a caller must cast it before
        /// using it.
        /// </summary>
        internal static object GetLocalConnectionInfo(object project)
        {
            return ((global::FenviDor.Hmi.Models.Device.HMIProjectModel)project).LocalConnectionInfo;
        }
        internal static object GetLanIp(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).LanIP;
        }
        /// <summary>
        /// Reads I87grehkio from the ServiceContainer without interpreting it. GetAltValue,
        /// GetPendingValue, GetQueuedValue and GetSourceItem read the container's other members the
        /// same way.
        /// </summary>
        internal static object GetPrimaryValue(object container)
        {
            return ((global::ConfigModels.ServiceContainer)container).I87grehkio;
        }
        /// <summary>
        /// The cast goes through the IWatchAddressItemModel interface, so any implementing item is
        /// accepted. The byte return type limits the value to 0..255.
        /// </summary>
        internal static byte GetDecimalValue(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).DecimalValue;
        }
        internal static global::FenviDor.Hmi.WatchAddressTable.WatchAddressDataType GetNewDataType(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).NewDataType;
        }
        internal static bool GetIsUnicode(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).IsUnicode;
        }
        /// <summary>
        /// The text is cast to string before the call, so a non-string argument throws before
        /// YO6AYTSEUc runs. A null is passed on as a null string.
        /// </summary>
        internal static void ApplyText(object target, object text)
        {
            ((Rdkb5TmffZR832MdeGK.SIfibamogphFTIcpxt8)target).YO6AYTSEUc((string)text);
        }
        internal static bool GetIsShowPlus(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).IsShowPlus;
        }
        internal static bool GetIsShowBeforeZero(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).IsShowBeforeZero;
        }
        /// <summary>
        /// Like GetDecimalValue, this returns a byte, so the value stays in 0..255.
        /// </summary>
        internal static byte GetIntegerValue(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).IntegerValue;
        }
        internal static object GetAddressInfo(object item)
        {
            return ((global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel)item).AddressInfo;
        }
        /// <summary>
        /// Passes all five arguments unchanged and in the same order to AddressResolver.JYdcUX9YwJ.
        /// Nothing is checked or converted here, so the argument order at the call site must match
        /// that method's parameters.
        /// </summary>
        internal static object InvokeFiveArgs(object first, object second, object third, object fourth, object fifth)
        {
            return global::AddressResolver.JYdcUX9YwJ(first, second, third, fourth, fifth);
        }
        /// <summary>
        /// Only a List&lt;IWatchAddressItemModel&gt; (or a subclass of it) passes the cast. A list
        /// of a concrete item type, or an array, throws, because List&lt;T&gt; is not covariant.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((global::System.Collections.Generic.List<global::FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel>)list).Count;
        }
        /// <summary>
        /// string.Concat(object, object) turns each argument into text with ToString and treats
        /// null as empty. For example, 12 and "px" give "12px", and null and "a" give "a". The
        /// string result is returned as object.
        /// </summary>
        internal static object ConcatObjects(object first, object second)
        {
            return string.Concat(first, second);
        }
        internal static object GetHistoryDataSaveInfo(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).HistoryDataSaveInfo;
        }
        /// <summary>
        /// Casts flags to StatusFlags and entry to LogEntry before calling zkMMVr3vYy. Nothing is
        /// returned, so any effect happens inside that member.
        /// </summary>
        internal static void ApplyEntry(object flags, object entry)
        {
            ((global::StatusFlags)flags).zkMMVr3vYy((global::LogEntry)entry);
        }
        /// <summary>
        /// The StatusFlags argument comes second, after the DeviceRegisters it is handed to.
        /// </summary>
        internal static void ProcessEntry(object registers, object flags)
        {
            ((global::Registers.DeviceRegisters)registers).zBQFBY9SND((global::StatusFlags)flags);
        }
        /// <summary>
        /// IsRecordUserInfo is one of several recording switches on ExtendedPropertyModel. The
        /// switches that follow (user level success and failure, login success and failure, logout)
        /// each have a matching Guid text id getter on the same model.
        /// </summary>
        internal static bool GetIsRecordUserInfo(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordUserInfo;
        }
        internal static object FetchItems(object registers)
        {
            return ((global::Registers.DeviceRegisters)registers).Ft7FlhJKVU();
        }
        internal static bool GetIsRecordUserLevelSuccess(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordUserLevelSuccess;
        }
        internal static bool GetIsUseTextLib(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsUseTextLib;
        }
        internal static object GetAltValue(object container)
        {
            return ((global::ConfigModels.ServiceContainer)container).NaPNEZH10C;
        }
        internal static object GetPendingValue(object container)
        {
            return ((global::ConfigModels.ServiceContainer)container).DlMgBTEqfr;
        }
        /// <summary>
        /// Guid is a struct, so this getter returns a value and never null.
        /// </summary>
        internal static global::System.Guid GetUserLevelSuccessTextId(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).UserLevelSuccessTextId;
        }
        /// <summary>
        /// The provider is passed in rather than held here, so the caller decides which
        /// TextProvider's GetTStr answers the lookup.
        /// </summary>
        internal static object GetTextById(object provider, global::System.Guid id)
        {
            return ((global::TextProvider)provider).GetTStr(id);
        }
        /// <summary>
        /// ApplyRecord, RegisterRecord, StoreRecord, LogRecord and EmitRecord all share the same
        /// (flags, record) shape but call different StatusFlags members. Using the wrong one sends
        /// the RecordItem to a different member without any compile error.
        /// </summary>
        internal static void ApplyRecord(object flags, object record)
        {
            ((global::StatusFlags)flags).cQQM3tpBgC((global::RecordItem)record);
        }
        internal static bool GetIsRecordUserLevelFailed(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordUserLevelFailed;
        }
        internal static global::System.Guid GetUserLevelFailedTextId(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).UserLevelFailedTextId;
        }
        internal static void RegisterRecord(object flags, object record)
        {
            ((global::StatusFlags)flags).g2YM2VSMpC((global::RecordItem)record);
        }
        internal static bool GetIsRecordUserLoginSuccess(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordUserLoginSuccess;
        }
        internal static global::System.Guid GetUserLoginSuccessTextId(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).UserLoginSuccessTextId;
        }
        internal static void StoreRecord(object flags, object record)
        {
            ((global::StatusFlags)flags).TXDMnDbRGd((global::RecordItem)record);
        }
        internal static bool GetIsRecordUserLoginFailed(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordUserLoginFailed;
        }
        internal static global::System.Guid GetUserLoginFailedTextId(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).UserLoginFailedTextId;
        }
        internal static void LogRecord(object flags, object record)
        {
            ((global::StatusFlags)flags).WlXMXdIvP1((global::RecordItem)record);
        }
        internal static bool GetIsRecordLogout(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).IsRecordLogout;
        }
        internal static global::System.Guid GetUserLogoutTextId(object property)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)property).UserLogoutTextId;
        }
        internal static void EmitRecord(object flags, object record)
        {
            ((global::StatusFlags)flags).OI2MKNW0I2((global::RecordItem)record);
        }
        /// <summary>
        /// Returns HomeWindowId as a Guid value taken straight from the global config model.
        /// </summary>
        internal static global::System.Guid GetHomeWindowId(object config)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)config).HomeWindowId;
        }
        /// <summary>
        /// Returns a uint from TextResolver.p857Pceiop for the given Guid. Source and context stay
        /// untyped here, so only that method checks their types.
        /// </summary>
        internal static uint ResolveText(object source, global::System.Guid id, object context)
        {
            return global::TextResolver.p857Pceiop(source, id, context);
        }
        /// <summary>
        /// Six getters read the KeyboardModel's key settings, one per ordinal, under the model's
        /// own names FirKeySetting through SixKeySetting. Each returns the stored int with no range
        /// check.
        /// </summary>
        internal static int GetFirstKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FirKeySetting;
        }
        internal static int GetSecondKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).SecKeySetting;
        }
        internal static int GetThirdKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).ThirKeySetting;
        }
        internal static int GetFourthKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FouKeySetting;
        }
        internal static int GetFifthKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).FifKeySetting;
        }
        internal static int GetSixthKeySetting(object keyboard)
        {
            return ((global::FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).SixKeySetting;
        }
        internal static object FetchAll(object registers)
        {
            return ((global::Registers.DeviceRegisters)registers).KADFLKLRHV();
        }
        /// <summary>
        /// SetIndex, ReadSize, SetGrid and GetGrid each forward one call to the same
        /// PropertyApplier. Any order between them is set by the caller, not here.
        /// </summary>
        internal static void SetIndex(object applier, int index)
        {
            ((global::PropertyAppliers.PropertyApplier)applier).IHbQHlfVIW(index);
        }
        internal static int ReadSize(object applier)
        {
            return ((global::PropertyAppliers.PropertyApplier)applier).F6gQq3QmHR();
        }
        /// <summary>
        /// The grid must be a rectangular int[,]. A jagged int[][] fails the cast.
        /// </summary>
        internal static void SetGrid(object applier, object grid)
        {
            ((global::PropertyAppliers.PropertyApplier)applier).QeyQOoRpVB((int[,])grid);
        }
        internal static object GetGrid(object applier)
        {
            return ((global::PropertyAppliers.PropertyApplier)applier).XoCQP5lVMY();
        }
        internal static object GetKeyText(object keyInfo)
        {
            return ((global::FenviDor.HMIWizard.Configurations.KeyInfo)keyInfo).Text;
        }
        /// <summary>
        /// Casting both arguments to string makes == compare by value with ordinal, case-sensitive
        /// rules rather than by reference. "Key" and "key" are unequal, two nulls are equal, and a
        /// non-string argument throws.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }
        /// <summary>
        /// Returns the StringParser member of FenviDor.Services.Fs as object. No instance is
        /// created here.
        /// </summary>
        internal static object GetStringParser()
        {
            return global::FenviDor.Services.Fs.StringParser;
        }
        internal static object GetCommunication(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).Tongxun;
        }
        /// <summary>
        /// int.Parse uses the current culture and accepts an optionally signed integer within Int32
        /// range. "9600" gives 9600, "9600.0" throws FormatException, "3000000000" throws
        /// OverflowException, and null throws ArgumentNullException.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }
        /// <summary>
        /// The printer getters Data, jiou, Bote and Stop hand back the model's values as stored,
        /// with no validation. jiou comes back as a ParityTypeDto enum value.
        /// </summary>
        internal static int GetDataBits(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).Data;
        }
        internal static global::FenviDor.HMIWizard.ParityTypeDto GetParity(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).jiou;
        }
        internal static int GetBaudRate(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).Bote;
        }
        internal static int GetStopBits(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).Stop;
        }
        /// <summary>
        /// The settings must be a SerialPortSettings instance, or the cast throws before LZ4FebFesx
        /// is called.
        /// </summary>
        internal static void SetEventSink(object registers, object settings)
        {
            ((global::Registers.DeviceRegisters)registers).LZ4FebFesx((global::SerialPortSettings)settings);
        }
        internal static object GetWorkMode(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).WorkMode;
        }
        internal static object FetchPending(object registers)
        {
            return ((global::Registers.DeviceRegisters)registers).Y0rF00eRZB();
        }
        internal static object GetDriver(object printer)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)printer).Driver;
        }
        /// <summary>
        /// IPObtainWay and IPType are returned as enum values. The address strings IP, GateWay,
        /// SubnetMask, DNS1 and DNS2 are returned as object and are not parsed here.
        /// </summary>
        internal static global::FenviDor.Hmi.Device.IPObtainWay GetIpObtainWay(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IPObtainWay;
        }
        internal static global::FenviDor.Hmi.Device.IPValueType GetIpType(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IPType;
        }
        internal static object GetIp(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).IP;
        }
        internal static object GetGateway(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).GateWay;
        }
        internal static object GetSubnetMask(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).SubnetMask;
        }
        internal static object GetDns1(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).DNS1;
        }
        internal static object GetDns2(object connection)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)connection).DNS2;
        }
        /// <summary>
        /// Accepts IPv4 dotted text and IPv6 text. Malformed text throws FormatException and null
        /// throws ArgumentNullException, so the connection model's strings must be valid before
        /// they arrive here.
        /// </summary>
        internal static object ParseIpAddress(object text)
        {
            return global::System.Net.IPAddress.Parse((string)text);
        }
        internal static object ToAddressBytes(object address)
        {
            return ((global::System.Net.IPAddress)address).GetAddressBytes();
        }
        internal static uint ConvertToUInt32(byte value)
        {
            return System.Convert.ToUInt32(value);
        }
        /// <summary>
        /// The upload switch and the upload password are read separately. The password comes back
        /// as object, unchanged.
        /// </summary>
        internal static bool GetUploadIsEnabled(object config)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)config).UploadIsEnabled;
        }
        internal static object GetUploadPassword(object config)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)config).UploadPassword;
        }
        /// <summary>
        /// The text is cast to string first, so a non-string argument throws before t0eAUEshYU
        /// runs.
        /// </summary>
        internal static void SetDisplayText(object buffer, object text)
        {
            ((global::ValueBuffer)buffer).t0eAUEshYU((string)text);
        }
        /// <summary>
        /// Passes the ValueBuffer to the DeviceRegisters' pvWFN19CPc. A buffer from CreateDefault
        /// or any other ValueBuffer passes the cast.
        /// </summary>
        internal static void AddValueBuffer(object registers, object buffer)
        {
            ((global::Registers.DeviceRegisters)registers).pvWFN19CPc((global::ValueBuffer)buffer);
        }
        /// <summary>
        /// Returns whatever ValueBuffer.BfjAnjoJ7t produces, as object.
        /// </summary>
        internal static object CreateDefault()
        {
            return global::ValueBuffer.BfjAnjoJ7t();
        }
        internal static object GetQueuedValue(object container)
        {
            return ((global::ConfigModels.ServiceContainer)container).NpwgvEIRHL;
        }
        /// <summary>
        /// Reads through the IExtendedPropertyInfoService interface, so any implementation,
        /// including one from GetDefaultService, can be passed.
        /// </summary>
        internal static global::FenviDor.Hmi.Configurations.ExtendedProperty.ComponentInitDisplayType GetInitDisplayType(object service)
        {
            return ((global::FenviDor.Build.Configurations.IExtendedPropertyInfoService)service).InitDisplayType;
        }
        internal static bool GetIsShowErrorIcon(object service)
        {
            return ((global::FenviDor.Build.Configurations.IExtendedPropertyInfoService)service).IsShowErrorIcon;
        }
        internal static object GetDefaultService()
        {
            return global::ServiceLocator.vJ8gVZNwTO();
        }
        /// <summary>
        /// ImageFormat.Png is a shared static instance, and it is returned as object so it can be
        /// passed to ConvertBitmapToBytes.
        /// </summary>
        internal static object GetPngFormat()
        {
            return global::System.Drawing.Imaging.ImageFormat.Png;
        }
        /// <summary>
        /// Casts the bitmap to System.Drawing.Bitmap and the format to ImageFormat before calling
        /// ImageHelper.Bitmap2Byte. Passing GetPngFormat's result selects PNG.
        /// </summary>
        internal static object ConvertBitmapToBytes(object bitmap, object format)
        {
            return global::FenviDor.GraphicsDesigner.Presentation.Media.ImageHelper.Bitmap2Byte((global::System.Drawing.Bitmap)bitmap, (global::System.Drawing.Imaging.ImageFormat)format);
        }
        /// <summary>
        /// RawWidth and RawHeight are returned as doubles exactly as the PictureMetadata holds
        /// them, with no rounding.
        /// </summary>
        internal static double GetRawWidth(object metadata)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)metadata).RawWidth;
        }
        internal static double GetRawHeight(object metadata)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)metadata).RawHeight;
        }
        internal static global::FenviDor.Hmi.Models.Components.ImageType GetImageType(object metadata)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)metadata).ImageType;
        }
        internal static object GetSourceItem(object container)
        {
            return ((global::ConfigModels.ServiceContainer)container).s7sgLgL9Hc;
        }
        internal static object GetDefaultItems()
        {
            return global::ServiceLocator.WoKgFMntIu();
        }
        /// <summary>
        /// Mirrors the upload pair: the download switch and the download password are read
        /// separately from the global config, and the password comes back as object, unchanged.
        /// </summary>
        internal static bool GetDownloadIsEnabled(object config)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)config).DownloadIsEnabled;
        }
        internal static object GetDownloadPassword(object config)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)config).DownloadPassword;
        }
    }
}
