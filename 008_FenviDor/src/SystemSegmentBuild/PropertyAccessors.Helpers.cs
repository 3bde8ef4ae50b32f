// Helpers the SystemSegmentBuild version of the system-segment builder calls, matched to the same-named helpers
// of its twins (CompiledAccessors.PropertyAccessors and the other versions named beside each).
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
using FenviDor.DAL;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using FenviDor.Models.HMI;
using FenviDor.Payment;
using ICSharpCode.Core;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System;
using Torvoto;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object BitmapToBytes(object bitmap, object format)
        {
            return global::FenviDor.GraphicsDesigner.Presentation.Media.ImageHelper.Bitmap2Byte(((global::System.Drawing.Bitmap)bitmap), ((global::System.Drawing.Imaging.ImageFormat)format));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ByteToUInt32(byte value)
        {
            // Widening from byte cannot fail; the result is always 0..255, so 168 gives 168u.
            return System.Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object path1, object path2)
        {
            return Path.Combine((string) path1, (string) path2);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object ComputeHashBytes(object hasher, object buffer)
        {
            // For an MD5 hasher the result is always 16 bytes. A null buffer throws
            // ArgumentNullException, while an empty buffer still hashes and returns 16 bytes.
            return ((global::System.Security.Cryptography.HashAlgorithm)hasher).ComputeHash(((global::System.Byte[])buffer));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyFile(object a, object b) { File.Copy((string)a, (string)b); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object CreateMd5Hasher()
        {
            // The returned hasher is IDisposable, and the caller owns it and must dispose it. On a
            // .NET Framework machine that enforces FIPS-approved algorithms, MD5.Create throws
            // InvalidOperationException.
            return global::System.Security.Cryptography.MD5.Create();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object a) { return Directory.Exists((string)a); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object EncryptWithSha256(object a) { return UsefulExtension.Sha256Encrypt((string)a); }

        internal static object FetchAddressInfoChild(object addressDto)
        {
            return AddressInfo.FetchAsChild((AddressInfoDto)addressDto);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists(object a) { return File.Exists((string)a); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetAudioInfo(object provider, global::System.Guid audioId)
        {
            return ((global::AudioInfos.IAudioInfoService)provider).GetAudioInf(audioId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetAudioToPlay(object a)
        {
            return((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel) a).AudioToPlay;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetBacklitTurnDownRatio(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitTurnDownRatio;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetBuzzerRegAddress(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerRegAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Double GetBuzzerTime(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerTime;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Configurations.ByteOrderType GetByteOrder(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ByteOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetClockAddress(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ClockAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Device.CloudServiceOnlineType GetCloudServiceOnlineType(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.HMIProjectModel)instance).CloudServiceOnlineType;
        }

        internal static object GetColumnValue(object target, object columnName) => ((DataRow)target)[(string)columnName];

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetDWordOrder(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DWordOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetDecompilePassword(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DecompilePassword;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetDeveloperPassword(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DeveloperPassword;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetDownloadPassword(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DownloadPassword;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetFloatOrder(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).FloatOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetHmiProvider(object instance)
        {
            return ((global::FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)instance).HmiProvider;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetInitMacro(object globalConfig)
        {
            // The macro Guid is read here regardless of InitMacroIsEnabled; whether it is used
            // depends on the caller checking the flag first.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).InitMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetInitWindow(object globalConfig)
        {
            // Same rule as the screensaver window: a Guid result is never null.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).InitWindow;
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetLocalIp2(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).IP2;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetLocalSubnetMask(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).SubnetMask;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetLocalSubnetMask2(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.LocalConnectionModel)instance).SubnetMask2;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetMacInfo(object provider, global::System.Guid macroId)
        {
            return ((global::Macros.IMacroService)provider).GetMacInf(macroId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Models.Components.ImageType GetPictureImageType(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).ImageType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Double GetPictureRawHeight(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).RawHeight;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Double GetPictureRawWidth(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Components.PictureMetadata)instance).RawWidth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetPngImageFormat()
        {
            return global::System.Drawing.Imaging.ImageFormat.Png;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetPrinterBote(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Bote;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetPrinterDriver(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Driver;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.HMIWizard.ParityTypeDto GetPrinterParity(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).jiou;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetPrinterStopBits(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).Stop;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetPrinterWorkMode(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Device.PrinterModel)instance).WorkMode;
        }

        internal static object GetRowAt(object target, int index) => ((DataRowCollection)target)[index];

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetScreensaverQuitPwdLevel(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverQuitPwdLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetScreensaverWindow(object globalConfig)
        {
            // Guid is a value type, so this never returns null. An unset reference arrives as
            // whatever Guid the model holds, and callers must test for it by value.
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).ScreensaverWindow;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetSeriesName(object instance)
        {
            return ((global::FenviDor.HMIWizard.Configurations.HMIConfig)instance).SeriesName;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetSoundRegAddress(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).SoundRegAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Device.TPType GetTpType(object instance)
        {
            return ((global::FenviDor.Hmi.Device.Configuration.IHmiConfiguration)instance).TpType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Object GetUploadPassword(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).UploadPassword;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Int32 GetWordOrder(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).WordOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsBacklitAutomatic(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitIsAutomatic;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsBacklitConservationEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitConservationIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsBacklitTurnDownEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BacklitTurnDownIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsBuzzerEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).BuzzerIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsDecompileEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DecompileIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsDeveloperEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DeveloperIsEnable;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsDownloadEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).DownloadIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsInitMacroEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).InitMacroIsEnabled;
        }

        internal static bool IsNullOrEmptyString(object a) { return string.IsNullOrEmpty((string)a); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsReturnToOriginalScreenEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ReturnToOriginalScreenIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsScreensaverEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsScreensaverQuitPasswordEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).ScreensaverQuitPasswordIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsSoundEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).SoundIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Boolean IsUploadEnabled(object instance)
        {
            return ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)instance).UploadIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LogError(object a) { LoggingService.Error(a); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PadLeftString(object text, int totalWidth, char paddingChar)
        {
            // PadLeft returns the text unchanged when it is already at least totalWidth long and
            // throws ArgumentOutOfRangeException for a negative width. "a" padded to 2 with '0'
            // gives "0a", while "abc" padded to 2 stays "abc". A null text throws
            // NullReferenceException.
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBaseDirectory(object a) { return ((AppDomain)a).BaseDirectory; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadColorBits(object a) { return ((ILocalDevice)a).ColorBits; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DisplayType ReadDisplayType(object a) { return ((LocalConnectionModel)a).DisplayType; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadExpirationTime(object a) { return ((PaymentDto)a).ExpirationTime; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadHmiCodePassword(object a) { return ((GlobalConfigModel)a).HMICodePassword; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsAllowedClosed(object a) { return ((PaymentDto)a).IsAllowedClosed; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsEnablePayment(object a) { return ((PaymentDto)a).IsEnablePayment; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsLineUsed(object a) { return ((GraphicsDashStyleBaseModel)a).IsLineUsed; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsStartUpNotice(object a) { return ((PaymentDto)a).IsStartUpNotice; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsStartUpTips(object a) { return ((PaymentDto)a).IsStartUpTips; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsSystemProtectTime(object a) { return ((PaymentDto)a).IsSystemProtectTime; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsUsingHmiCode(object a) { return ((GlobalConfigModel)a).IsUsingHMICode; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsVectorFont(object a) { return ((ExtendedPropertyModel)a).IsVectorFont; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsVectorGraphic(object a) { return ((ExtendedPropertyModel)a).IsVectorGraphic; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadLineStyle(object a) { return ((ExtendedPropertyModel)a).LineStyle; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadManufacturerCode(object a) { return ((PaymentDto)a).ManufacturerCode; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadNoticeRegisterAddress(object a) { return ((PaymentDto)a).NoticeRegisterAddress; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ExtendedPropertyPublicWindowPositionType ReadPublicWindowPosition(object a) { return ((ExtendedPropertyModel)a).PublicWindowPosition; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadReminderInformation(object a) { return ((PaymentDto)a).ReminderInformation; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToPathString(object a) { return (string)(Torvoto.PathName)a; }

        internal static void UpdateFeatureFlag(int featureId, bool enabled)
        {
            FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoFeatureFlag(featureId, enabled);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteProducerCode(object a, object b) { ((Instalment)a).ProducerCode = (string)b; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteTooltip(object a, object b) { ((Instalment)a).Tooltip = (string)b; }

        // Service getters; each returns the service the result is used as (the macro, audio, picture
        // and device-configuration services, the extended property service), as the twins' getters do.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMacroService(object container) { return ((HmiServiceContainer)container).MacroPasswordService(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAudioService(object container) { return ((HmiServiceContainer)container).AudioLibraryService(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPictureService(object container) { return ((HmiServiceContainer)container).LogService(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceConfigurationService(object container) { return ((HmiServiceContainer)container).DeviceConfigurationService(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExtendedPropertyService(object container) { return ((HmiServiceContainer)container).ExtendedPropertyService(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsShowErrorIcon(object instance) { return ((FenviDor.Build.Configurations.IExtendedPropertyInfoService)instance).IsShowErrorIcon; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDisplayFirstStatus(object instance) { return ((ExtendedPropertyModel)instance).IsDisplayFirstStatus; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDisplayZero(object instance) { return ((ExtendedPropertyModel)instance).IsDisplayZero; }

        // Matched to the twins' helpers of the same steps (CompiledAccessors.PropertyAccessors' setters and readers
        // under other names, ConfigSyncer's IP readers): each reads or writes the member its caller's step uses.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSysSegPrinterDriver(object instance, object value) { ((SysSeg)instance)._prtDrv = (PrtDrvPrm)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSysSegPrinterDriver(object instance) { return ((SysSeg)instance)._prtDrv; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static IPObtainWay GetLocalIPObtainWay(object instance) { return ((LocalConnectionModel)instance).IPObtainWay; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static IPValueType GetLocalIPType(object instance) { return ((LocalConnectionModel)instance).IPType; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalIP(object instance) { return ((LocalConnectionModel)instance).IP; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalGateWay(object instance) { return ((LocalConnectionModel)instance).GateWay; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalGateWay2(object instance) { return ((LocalConnectionModel)instance).GateWay2; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIPAddressBytes(object address) { return ((System.Net.IPAddress)address).GetAddressBytes(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ParseIPAddress(object text) { return System.Net.IPAddress.Parse((string)text); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEncryptPasswordValue(object instance, object value) { ((EncryptPassword)instance).Password = (string)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSysSegUploadPassword(object instance, object value) { ((SysSeg)instance).UploadPassword = (EncryptPassword)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSysSegUnCompilePassword(object instance, object value) { ((SysSeg)instance).UnCompilePassword = (EncryptPassword)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GenerateRandomPassword() { return EncryptPassword.GetRandomPassword(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSysSegDownload(object instance, object value) { ((SysSeg)instance)._download = (Md5String)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSysSegInitMacInf(object instance, object value) { ((SysSeg)instance).InitMacInf = (MacInf)value; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ObjectToUInt16(object value) { return Convert.ToUInt16(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort IntToUInt16(int value) { return Convert.ToUInt16(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort DoubleToUInt16(double value) { return Convert.ToUInt16(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAutoExitScreensaverWhenAlarm(object instance) { return ((GlobalConfigModel)instance).AutoExitScreensaverWhenAlarm; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsForbidToScreensaverWhenAlarmNotRecover(object instance) { return ((GlobalConfigModel)instance).ForbidToScreensaverWhenAlarmNotRecover; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAlwaysDisplayUntilClose(object instance) { return ((GlobalConfigModel)instance).AlwaysDisplayUntilClose; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUseDropDownWindow(object instance) { return ((GlobalConfigModel)instance).IsUseDropDownWindow; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUseRightDownWindow(object instance) { return ((GlobalConfigModel)instance).IsUseRightDownWindow; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuzzerReg(object instance) { return ((GlobalConfigModel)instance).IsBuzzerReg; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsSoundReg(object instance) { return ((GlobalConfigModel)instance).IsSoundReg; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsBuzzGrade(object a) { return ((GlobalConfigModel)a).IsBuzzGrade; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool EqualsWithComparison(object text, object other, StringComparison comparison) { return ((string)text).Equals((string)other, comparison); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPaymentManage() { return PaymentDAL.GetPaymentManage(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfigModel(object instance) { return ((FenviDor.HMIWizard.HMIProjectInfo)instance).HMIConfig; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadRuntime(object a) { return ((FenviDor.HMIWizard.Configurations.HMIConfig)a).Runtime; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadRows(object a) { return ((DataTable)a).Rows; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadCount(object a) { return ((InternalDataCollectionBase)a).Count; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime ToDateTime(object a) { return Convert.ToDateTime((string)a); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain() { return AppDomain.CurrentDomain; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadContextValue(object context) { return ((BuildContexts.IBuildContext)context).ProjectDirectory; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePathOfThree(object a, object b, object c) { return Path.Combine((string)a, (string)b, (string)c); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice15(object service) { return ((IReadonlyDeviceService)service).GetLocalDevice(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeWithArguments(object a, int b, bool c) { return PenServices.GraphicPenExtensions.BuildStrokePen(a, b, c); }

        // The error-state icons: the busy and lost-connection images ErrorIconProvider encodes for the same
        // slots.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSharedInstanceValue() { return App.Resources.ImageResources.GetBusyImage(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSharedCesValue() { return App.Resources.ImageResources.GetLostConnectionImage(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig(object provider, int index) { return ((FenviDor.Hmi.Device.Configuration.IHmiConfigurationProvider)provider).GetConfig(index); }

        // Writes one entry of the key map's code table (row = key slot, column 0 or 1).
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetKeyCode(object keys, int row, int column, int code) { ((int[,])keys)[row, column] = code; }

        /// <summary>
        /// Holds the segment being built; the string table service hands its table to ApplyStrTab
        /// when the table is finished.
        /// </summary>
        private sealed class SegmentHolder
        {
            public SysSeg sysSeg;

            internal void ApplyStrTab(StrTab strTab)
            {
                // A null table leaves the flag and the field as they were; bit 15 of _flag2 marks
                // a stored table.
                if (strTab != null)
                {
                    BitHelper.SetBitOn(ref sysSeg._flag2, 15);
                    sysSeg._strTab = strTab;
                }
            }
        }

        /// <summary>
        /// Carries the keyboard and the selected key id into the two First predicates of
        /// HandleKeyPress.
        /// </summary>
        private sealed class KeyboardSelectionMatcher
        {
            public KeyboardModel keyboard;
            public int selectedKeyId;

            internal bool MatchKeyboardConfig(FenviDor.HMIWizard.Configurations.KeyboardConfig config) { return config.ID == keyboard.KeyboardID; }

            internal bool MatchKeyInfo(FenviDor.HMIWizard.Configurations.KeyInfo key) { return key.Id == selectedKeyId; }
        }
    }
}
