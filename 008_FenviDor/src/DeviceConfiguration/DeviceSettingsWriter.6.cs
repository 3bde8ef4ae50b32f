/*
 * Small static helpers take untyped object arguments, cast each one to a concrete configuration,
 * register, window-build, service or hashing type, and then do a single read, conversion or write.
 * Because every argument arrives as object, the cast inside each helper is where a wrong argument
 * type fails with InvalidCastException. Getters read GlobalConfigModel, ExtendedPropertyModel,
 * LocalConnectionModel and HMIProjectModel properties. Writers pass text payloads, value buffers
 * and macro info to DeviceRegisters. A further group wraps MD5 hashing, UTF-8 encoding, left
 * padding and string concatenation, and those results are also returned as object.
 */
namespace DeviceConfiguration
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Hmi.Models.Configurations.GlobalConfig;
    using FenviDor.Hmi.Models.Device;

    internal partial class DeviceSettingsWriter
    {
        /// <summary>
        /// The payload is cast to TextPayload and sent through DeviceRegisters.WriteText; a null
        /// payload passes the cast unchanged as null.
        /// </summary>
        internal static void ForwardToSink(object registers, object payload)
        {
            ((Registers.DeviceRegisters)registers).WriteText((TextPayload)payload);
        }

        /// <summary>
        /// Each call creates a new MD5 instance, which is IDisposable, so the holder of the
        /// returned object owns its disposal.
        /// </summary>
        internal static object CreateMd5()
        {
            return MD5.Create();
        }

        /// <summary>
        /// Encoding.UTF8 is a shared static instance, so nothing is allocated here.
        /// </summary>
        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        /// <summary>
        /// Encodes the text with the given encoding; under UTF-8, "é" becomes the two bytes 0xC3
        /// 0xA9.
        /// </summary>
        internal static object GetStringBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }

        /// <summary>
        /// The result is the digest of the whole array; for MD5 it is 16 bytes whatever the input
        /// length.
        /// </summary>
        internal static object ComputeHashBytes(object algorithm, object bytes)
        {
            return ((HashAlgorithm)algorithm).ComputeHash((byte[])bytes);
        }

        /// <summary>
        /// Text already at least totalWidth long comes back unchanged; padding "F" to width 2 with
        /// '0' gives "0F", and a negative width throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object PadLeftString(object text, int totalWidth, char paddingChar)
        {
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so ("ab", null) gives "ab".
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static bool GetDecompileEnabled(object config)
        {
            return ((GlobalConfigModel)config).DecompileIsEnabled;
        }

        internal static object GetDecompilePassword(object config)
        {
            return ((GlobalConfigModel)config).DecompilePassword;
        }

        internal static void DispatchView(object registers, object buffer)
        {
            ((Registers.DeviceRegisters)registers).WriteBuffer((ValueBuffer)buffer);
        }

        internal static bool GetBacklitTurnDownEnabled(object config)
        {
            return ((GlobalConfigModel)config).BacklitTurnDownIsEnabled;
        }

        /// <summary>
        /// The ratio is passed through as stored, with no range check at this point.
        /// </summary>
        internal static int GetBacklitTurnDownRatio(object config)
        {
            return ((GlobalConfigModel)config).BacklitTurnDownRatio;
        }

        internal static bool GetBacklitConservationEnabled(object config)
        {
            return ((GlobalConfigModel)config).BacklitConservationIsEnabled;
        }

        /// <summary>
        /// Convert.ToUInt16 on an object returns 0 for null, parses strings, and throws
        /// OverflowException outside 0..65535; 70000 throws, for example.
        /// </summary>
        internal static ushort ToUInt16Value(object value)
        {
            return Convert.ToUInt16(value);
        }

        internal static bool GetBacklitIsAutomatic(object config)
        {
            return ((GlobalConfigModel)config).BacklitIsAutomatic;
        }

        internal static bool GetScreensaverEnabled(object config)
        {
            return ((GlobalConfigModel)config).ScreensaverIsEnabled;
        }

        internal static Guid GetScreensaverWindow(object config)
        {
            return ((GlobalConfigModel)config).ScreensaverWindow;
        }

        /// <summary>
        /// Looks up the build id of one window by its Guid, such as the screensaver window from
        /// GetScreensaverWindow.
        /// </summary>
        internal static uint GetWindowBuildIdOf(object source, Guid windowId)
        {
            return ((WindowBuilds.WindowBuildSource)source).GetWindowBuildId(windowId);
        }

        internal static bool GetScreensaverQuitPasswordEnabled(object config)
        {
            return ((GlobalConfigModel)config).ScreensaverQuitPasswordIsEnabled;
        }

        internal static int GetScreensaverQuitPwdLevel(object config)
        {
            return ((GlobalConfigModel)config).ScreensaverQuitPwdLevel;
        }

        /// <summary>
        /// Any int outside 0..65535, such as -1 or 65536, throws OverflowException instead of
        /// wrapping.
        /// </summary>
        internal static ushort ToUInt16FromInt(int value)
        {
            return Convert.ToUInt16(value);
        }

        internal static bool GetReturnToOriginalScreenEnabled(object config)
        {
            return ((GlobalConfigModel)config).ReturnToOriginalScreenIsEnabled;
        }

        internal static ByteOrderType GetByteOrder(object config)
        {
            return ((GlobalConfigModel)config).ByteOrder;
        }

        internal static int GetWordOrder(object config)
        {
            return ((GlobalConfigModel)config).WordOrder;
        }

        internal static int GetDWordOrder(object config)
        {
            return ((GlobalConfigModel)config).DWordOrder;
        }

        internal static int GetFloatOrder(object config)
        {
            return ((GlobalConfigModel)config).FloatOrder;
        }

        internal static Guid GetInitWindow(object config)
        {
            return ((GlobalConfigModel)config).InitWindow;
        }

        internal static bool GetInitMacroEnabled(object config)
        {
            return ((GlobalConfigModel)config).InitMacroIsEnabled;
        }

        /// <summary>
        /// Despite the name, this returns the container's MacroService; it pairs with GetMacInfo,
        /// which casts its service argument to ServiceBase.
        /// </summary>
        internal static object GetHeldProjectInfo(object container)
        {
            return ((ConfigModels.ServiceContainer)container).MacroService;
        }

        internal static Guid GetInitMacro(object config)
        {
            return ((GlobalConfigModel)config).InitMacro;
        }

        /// <summary>
        /// Passes a macro Guid, such as the one from GetInitMacro, to GetMacInf.
        /// </summary>
        internal static object GetMacInfo(object service, Guid macroId)
        {
            return ((ServiceBase)service).GetMacInf(macroId);
        }

        /// <summary>
        /// The macro info is cast and written through DeviceRegisters.WriteMacro.
        /// </summary>
        internal static void RaiseDeviceEvent(object registers, object macroInfo)
        {
            ((Registers.DeviceRegisters)registers).WriteMacro((MacroInfo)macroInfo);
        }

        /// <summary>
        /// Returns the DeviceConfigurationService. It is the first link in a chain that continues
        /// through GetHmiProvider, GetHmiConfig (with GetProjectId's id) and GetTpType.
        /// </summary>
        internal static object GetHeldConfigValue(object container)
        {
            return ((ConfigModels.ServiceContainer)container).DeviceConfigurationService;
        }

        internal static object GetHmiProvider(object service)
        {
            return ((IDeviceConfigurationService)service).HmiProvider;
        }

        internal static int GetProjectId(object project)
        {
            return ((HMIProjectModel)project).ID;
        }

        internal static object GetHmiConfig(object provider, int projectId)
        {
            return ((IHmiConfigurationProvider)provider).GetConfig(projectId);
        }

        internal static TPType GetTpType(object configuration)
        {
            return ((IHmiConfiguration)configuration).TpType;
        }

        internal static bool GetUseDropDownWindow(object config)
        {
            return ((GlobalConfigModel)config).IsUseDropDownWindow;
        }

        /// <summary>
        /// Unlike GetWindowBuildIdOf, this needs no window id.
        /// </summary>
        internal static uint GetDropDownWindowBuildId2(object source)
        {
            return ((WindowBuilds.WindowBuildSource)source).GetDropDownWindowBuildId();
        }

        internal static ClockSourceType GetClockSource(object config)
        {
            return ((GlobalConfigModel)config).ClockSource;
        }

        internal static object GetClockAddress(object config)
        {
            // The clock address is returned as stored, without a cast; the buzzer and sound
            // register addresses below are handled the same way.
            return ((GlobalConfigModel)config).ClockAddress;
        }

        internal static bool GetBuzzerEnabled(object config)
        {
            return ((GlobalConfigModel)config).BuzzerIsEnabled;
        }

        internal static double GetBuzzerTime(object config)
        {
            return ((GlobalConfigModel)config).BuzzerTime;
        }

        /// <summary>
        /// Convert.ToUInt16(double) rounds half to even, so 2.5 gives 2 and 3.5 gives 4. Values
        /// below -0.5 or at least 65535.5 throw OverflowException.
        /// </summary>
        internal static ushort ToUInt16FromDouble(double value)
        {
            return Convert.ToUInt16(value);
        }

        internal static bool GetIsBuzzerReg(object config)
        {
            return ((GlobalConfigModel)config).IsBuzzerReg;
        }

        internal static object GetBuzzerRegAddress(object config)
        {
            return ((GlobalConfigModel)config).BuzzerRegAddress;
        }

        internal static bool GetSoundEnabled(object config)
        {
            return ((GlobalConfigModel)config).SoundIsEnabled;
        }

        internal static bool GetIsSoundReg(object config)
        {
            return ((GlobalConfigModel)config).IsSoundReg;
        }

        internal static object GetSoundRegAddress(object config)
        {
            return ((GlobalConfigModel)config).SoundRegAddress;
        }

        internal static DisplayType GetDisplayType(object connection)
        {
            // The display type comes from the local connection model, not from GlobalConfigModel.
            return ((LocalConnectionModel)connection).DisplayType;
        }

        internal static ExtendedPropertyPublicWindowPositionType GetPublicWindowPosition(object property)
        {
            // This and the two getters that follow read per-project extended properties from
            // ExtendedPropertyModel.
            return ((ExtendedPropertyModel)property).PublicWindowPosition;
        }

        internal static bool GetIsVectorFont(object property)
        {
            return ((ExtendedPropertyModel)property).IsVectorFont;
        }

        internal static bool GetIsVectorGraphic(object property)
        {
            return ((ExtendedPropertyModel)property).IsVectorGraphic;
        }
    }
}
