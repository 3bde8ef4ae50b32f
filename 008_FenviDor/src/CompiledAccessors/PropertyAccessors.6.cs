/*
 * Static accessors that each take an untyped object, cast it to one known model, service or
 * library type, and then read one property, write one field, or make one library call. Values come
 * out of printer, local-connection, global-configuration, extended-property, picture and project
 * models, and go into fields of SysSeg and EncryptPassword. A caller can therefore read a setting
 * with one helper and store it with another. Several returned objects match the parameter type of
 * another helper here, such as the device configuration service, its HMI provider and a
 * configuration from it. No state is kept between calls, each helper stands alone, and no call
 * order is enforced here.
 */
namespace CompiledAccessors
{
	internal partial class PropertyAccessors
	{
		/// <summary>
		/// Like every method below, this one is marked NoInlining, so the JIT keeps it as its own
		/// call frame. An instance of the wrong type throws InvalidCastException at the cast, and a
		/// null instance throws NullReferenceException. The result is the member jiou as stored,
		/// typed as ParityTypeDto.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.HMIWizard.ParityTypeDto GetPrinterParity(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).jiou;
		}
		/// <summary>
		/// Returns the Int32 member Bote unchanged; no range check is made here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetPrinterBote(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Bote;
		}
		/// <summary>
		/// Reads the member Stop as an Int32 with no mapping, so the caller gets whatever number
		/// the model holds.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetPrinterStopBits(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Stop;
		}
		/// <summary>
		/// Writes the PrtDrvPrm value into the _prtDrv field of the given SysSeg;
		/// GetPrinterDriverParams reads the same field back. A value of another type throws
		/// InvalidCastException before anything is written.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetPrinterDriverParams(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.SysSeg)instance)._prtDrv = ((global::FenviDor.Build.Common.Structs.PrtDrvPrm)value);
		}
		/// <summary>
		/// The result is typed Object, so a value-type WorkMode would arrive boxed and the caller
		/// must cast it back.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetPrinterWorkMode(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).WorkMode;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetPrinterDriverParams(object instance)
		{
			return ((global::FenviDor.Build.Common.Structs.SysSeg)instance)._prtDrv;
		}
		/// <summary>
		/// Driver is returned as Object, and callers cast it to the type they expect.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetPrinterDriver(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Driver;
		}
		/// <summary>
		/// Begins the LocalConnectionModel group. These readers return the addressing settings one
		/// member each: obtain way, value type, first and second address, mask and gateway, and two
		/// DNS entries. None of them validates what it reads.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Device.IPObtainWay GetLocalIpObtainWay(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).IPObtainWay;
		}
		/// <summary>
		/// Returns the IPValueType enum as stored; any decision about how to interpret IP, IP2 and
		/// the others is left to the caller.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Device.IPValueType GetLocalIpType(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).IPType;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalIp(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).IP;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalGateway(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).GateWay;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalSubnetMask(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).SubnetMask;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalDns1(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).DNS1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalDns2(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).DNS2;
		}
		/// <summary>
		/// IP2, SubnetMask2 and GateWay2 form a second address set beside IP, SubnetMask and
		/// GateWay, and each is read on its own here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalIp2(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).IP2;
		}
		/// <summary>
		/// Uses String.IsNullOrEmpty, so null and "" give true, while " " gives false because
		/// whitespace counts as content. A non-string argument throws InvalidCastException; a null
		/// object casts to a null string and so returns true.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsTextEmpty(object text)
		{
			return global::System.String.IsNullOrEmpty(((global::System.String)text));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalSubnetMask2(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).SubnetMask2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetLocalGateway2(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).GateWay2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object ParseIpAddress(object text)
		{
			return global::System.Net.IPAddress.Parse(((global::System.String)text));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetIpAddressBytes(object address)
		{
			return ((global::System.Net.IPAddress)address).GetAddressBytes();
		}
		/// <summary>
		/// A widening conversion from byte, so it never throws: 0 gives 0 and 255 gives 255.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.UInt32 ConvertByteToUInt32(global::System.Byte value)
		{
			return global::System.Convert.ToUInt32(value);
		}
		/// <summary>
		/// Begins the GlobalConfigModel readers; each returns one flag, password, address,
		/// identifier or number unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsUploadEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).UploadIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetUploadPassword(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).UploadPassword;
		}
		/// <summary>
		/// Casts the instance to EncryptPassword and sets Password. A null value is stored as null,
		/// because casting null to string succeeds.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetPasswordValue(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.EncryptPassword)instance).Password = ((global::System.String)value);
		}
		/// <summary>
		/// Stores the EncryptPassword in SysSeg.UploadPassword; a value of any other type throws
		/// InvalidCastException before the write.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUploadPasswordHolder(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.SysSeg)instance).UploadPassword = ((global::FenviDor.Build.Common.Structs.EncryptPassword)value);
		}
		/// <summary>
		/// Takes no argument and returns whatever the static GetRandomPassword gives, typed Object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object CreateRandomPassword()
		{
			return global::FenviDor.Build.Common.Structs.EncryptPassword.GetRandomPassword();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldDisplayFirstStatus(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)instance).IsDisplayFirstStatus;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldDisplayZero(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)instance).IsDisplayZero;
		}
		/// <summary>
		/// Asks the container for its extended property service; ShowsErrorIcon takes an
		/// IExtendedPropertyInfoService as its argument.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object InvokeWrappedGetter(object instance)
		{
			return ((global::DeviceHosting.StudioServiceContainer)instance).GetExtendedPropertyService();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShowsErrorIcon(object instance)
		{
			return ((global::FenviDor.Build.Configurations.IExtendedPropertyInfoService)instance).IsShowErrorIcon;
		}
		/// <summary>
		/// A static call with no argument, so AppServiceLocator decides what comes back;
		/// GetSharedSecondValue does the same with GetSecondInstance.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetSharedInstanceValue()
		{
			return global::AppServiceLocator.GetSharedInstance();
		}
		/// <summary>
		/// ImageFormat.Png is a static property, so no argument is needed, and the result fits the
		/// format parameter of BitmapToBytes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetPngImageFormat()
		{
			return global::System.Drawing.Imaging.ImageFormat.Png;
		}
		/// <summary>
		/// Casts the two arguments to Bitmap and ImageFormat and forwards both to
		/// ImageHelper.Bitmap2Byte. A wrong type in either argument throws InvalidCastException
		/// before the call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object BitmapToBytes(object bitmap, object format)
		{
			return global::FenviDor.GraphicsDesigner.Presentation.Media.ImageHelper.Bitmap2Byte(((global::System.Drawing.Bitmap)bitmap), ((global::System.Drawing.Imaging.ImageFormat)format));
		}
		/// <summary>
		/// RawWidth and RawHeight are Double values, read without rounding.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Double GetPictureRawWidth(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).RawWidth;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Double GetPictureRawHeight(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).RawHeight;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Models.Components.ImageType GetPictureImageType(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).ImageType;
		}
		/// <summary>
		/// Returns the container's session state as Object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object InvokeAlternateGetter(object instance)
		{
			return ((global::DeviceHosting.StudioServiceContainer)instance).GetSessionState();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetSharedSecondValue()
		{
			return global::AppServiceLocator.GetSecondInstance();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsDownloadEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DownloadIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetDownloadPassword(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DownloadPassword;
		}
		/// <summary>
		/// Stores the Md5String in the _download field of SysSeg; a value of any other type throws
		/// InvalidCastException before the write.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetDownloadHash(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.SysSeg)instance)._download = ((global::FenviDor.Build.Common.Structs.Md5String)value);
		}
		/// <summary>
		/// MD5.Create returns a new hashing object on each call. It is IDisposable, so the caller
		/// must dispose it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object CreateMd5Hasher()
		{
			return global::System.Security.Cryptography.MD5.Create();
		}
		/// <summary>
		/// HashAlgorithm.ComputeHash hashes the whole array. With an MD5 hasher the result is
		/// always 16 bytes, even for an empty array, and a null buffer throws
		/// ArgumentNullException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object ComputeHashBytes(object hasher, object buffer)
		{
			return ((global::System.Security.Cryptography.HashAlgorithm)hasher).ComputeHash(((global::System.Byte[])buffer));
		}
		/// <summary>
		/// PadLeft adds paddingChar on the left until the length reaches totalWidth: "A3" with 4
		/// and '0' gives "00A3". A string already 4 characters or longer comes back unchanged. A
		/// negative totalWidth throws ArgumentOutOfRangeException, and a null text throws
		/// NullReferenceException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object PadLeftText(object text, global::System.Int32 totalWidth, global::System.Char paddingChar)
		{
			return ((global::System.String)text).PadLeft(totalWidth, paddingChar);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsDecompileEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DecompileIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetDecompilePassword(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DecompilePassword;
		}
		/// <summary>
		/// Writes the EncryptPassword into SysSeg.UnCompilePassword, the same pattern
		/// SetUploadPasswordHolder uses for UploadPassword.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUnCompilePassword(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.SysSeg)instance).UnCompilePassword = ((global::FenviDor.Build.Common.Structs.EncryptPassword)value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsDeveloperEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DeveloperIsEnable;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetDeveloperPassword(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DeveloperPassword;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsBacklitTurnDownEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitTurnDownIsEnabled;
		}
		/// <summary>
		/// The ratio is returned as a plain Int32, with no bounds applied here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetBacklitTurnDownRatio(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitTurnDownRatio;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsBacklitConservationEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitConservationIsEnabled;
		}
		/// <summary>
		/// Convert.ToUInt16(object) turns null into 0 and parses a numeric string such as "42" to
		/// 42. A value outside 0 to 65535 throws OverflowException, and an object that is not
		/// IConvertible throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.UInt16 ConvertToUInt16(object value)
		{
			return global::System.Convert.ToUInt16(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsBacklitAutomatic(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitIsAutomatic;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsScreensaverEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverIsEnabled;
		}
		/// <summary>
		/// Identifies the screensaver window by Guid; the reader does no lookup.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Guid GetScreensaverWindowId(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverWindow;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsScreensaverQuitPasswordEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverQuitPasswordIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetScreensaverQuitPwdLevel(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverQuitPwdLevel;
		}
		/// <summary>
		/// The conversion is range-checked: 65535 gives 65535, while 65536 or -1 throws
		/// OverflowException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.UInt16 ConvertIntToUInt16(global::System.Int32 value)
		{
			return global::System.Convert.ToUInt16(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsReturnToOriginalScreenEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ReturnToOriginalScreenIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldAutoExitScreensaverOnAlarm(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).AutoExitScreensaverWhenAlarm;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldForbidScreensaverWhenAlarmNotRecovered(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ForbidToScreensaverWhenAlarmNotRecover;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldAlwaysDisplayUntilClose(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).AlwaysDisplayUntilClose;
		}
		/// <summary>
		/// ByteOrder is an enum, while WordOrder, DWordOrder and FloatOrder below are plain Int32
		/// values read without mapping.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Configurations.ByteOrderType GetByteOrder(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ByteOrder;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetWordOrder(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).WordOrder;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetDWordOrder(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DWordOrder;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Int32 GetFloatOrder(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).FloatOrder;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Guid GetInitWindowId(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).InitWindow;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsInitMacroEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).InitMacroIsEnabled;
		}
		/// <summary>
		/// Returns the macro password service; GetMacInfo takes an IMacInfoProvider and a macro
		/// Guid such as the one from GetInitMacroId.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object InvokeWrappedItemValue(object instance)
		{
			return ((global::DeviceHosting.StudioServiceContainer)instance).GetMacroPasswordService();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Guid GetInitMacroId(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).InitMacro;
		}
		/// <summary>
		/// Calls GetMacInf with the given Guid and returns the result as Object; SetInitMacInfo
		/// expects a MacInf.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetMacInfo(object provider, global::System.Guid macroId)
		{
			return ((global::IMacInfoProvider)provider).GetMacInf(macroId);
		}
		/// <summary>
		/// Stores the MacInf into SysSeg.InitMacInf; a value of any other type throws
		/// InvalidCastException before the write.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetInitMacInfo(object instance, object value)
		{
			((global::FenviDor.Build.Common.Structs.SysSeg)instance).InitMacInf = ((global::FenviDor.Build.Common.Structs.MacInf)value);
		}
		/// <summary>
		/// Returns the device configuration service. Its type matches the argument of
		/// GetHmiProvider, whose HmiProvider matches the argument of GetHmiConfig, whose argument
		/// type in turn matches GetTpType.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object InvokeWrappedPairValue(object instance)
		{
			return ((global::DeviceHosting.StudioServiceContainer)instance).GetDeviceConfigurationService();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetHmiProvider(object instance)
		{
			return ((global::FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)instance).HmiProvider;
		}
		/// <summary>
		/// The index goes straight to GetConfig; no range check is made here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetHmiConfig(object provider, global::System.Int32 index)
		{
			return ((global::FenviDor.Hmi.Device.Configuration.IHmiConfigurationProvider)provider).GetConfig(index);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Device.TPType GetTpType(object instance)
		{
			return ((global::FenviDor.Hmi.Device.Configuration.IHmiConfiguration)instance).TpType;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsDropDownWindowUsed(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).IsUseDropDownWindow;
		}
		/// <summary>
		/// Reads from HMIProjectModel rather than GlobalConfigModel, so it needs a different
		/// instance from the neighbouring readers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::FenviDor.Hmi.Device.CloudServiceOnlineType GetCloudServiceOnlineType(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Device.HMIProjectModel)instance).CloudServiceOnlineType;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsRightDownWindowUsed(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).IsUseRightDownWindow;
		}
		/// <summary>
		/// Reads HMIProjectInfo.HMIConfig; GetSeriesName expects an HMIConfig instance.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetHmiProjectConfig(object instance)
		{
			return ((global::FenviDor.HMIWizard.HMIProjectInfo)instance).HMIConfig;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetSeriesName(object instance)
		{
			return ((global::FenviDor.HMIWizard.Configurations.HMIConfig)instance).SeriesName;
		}
		/// <summary>
		/// Calls String.Equals with the given StringComparison: "abc" and "ABC" are equal under
		/// OrdinalIgnoreCase but not under Ordinal. A null other gives false, a null text throws
		/// NullReferenceException, and an undefined comparison value throws ArgumentException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean TextEquals(object text, object other, global::System.StringComparison comparison)
		{
			return ((global::System.String)text).Equals(((global::System.String)other), comparison);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetClockAddress(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ClockAddress;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsBuzzerEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerIsEnabled;
		}
		/// <summary>
		/// BuzzerTime is a Double, and ConvertDoubleToUInt16 can bring it down to UInt16.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Double GetBuzzerTime(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerTime;
		}
		/// <summary>
		/// Convert.ToUInt16(double) rounds to the nearest whole number, with halves going to the
		/// even one: 2.5 gives 2, 3.5 gives 4 and 2.6 gives 3. Values that fall outside the UInt16
		/// range after rounding, such as 70000.0 or -1.0, throw OverflowException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.UInt16 ConvertDoubleToUInt16(global::System.Double value)
		{
			return global::System.Convert.ToUInt16(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldRegisterBuzzer(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).IsBuzzerReg;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetBuzzerRegAddress(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerRegAddress;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean IsSoundEnabled(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).SoundIsEnabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Boolean ShouldRegisterSound(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).IsSoundReg;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetSoundRegAddress(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).SoundRegAddress;
		}
		/// <summary>
		/// Returns the audio library service; GetAudioInfo takes an AudioInfoProvider and a Guid
		/// such as the one from GetAudioToPlayId.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object InvokeWrappedFinalValue(object instance)
		{
			return ((global::DeviceHosting.StudioServiceContainer)instance).GetAudioLibService();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Guid GetAudioToPlayId(object instance)
		{
			return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).AudioToPlay;
		}
		/// <summary>
		/// Calls GetAudioInf with the Guid and returns its result unchanged as Object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Object GetAudioInfo(object provider, global::System.Guid audioId)
		{
			return ((global::AudioInfoProvider)provider).GetAudioInf(audioId);
		}
	}
}
