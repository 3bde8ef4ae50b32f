/*
 * Static accessors, each reading or writing one member of a concrete type or making one library
 * call, so that callers holding only object references can copy settings from one model to
 * another. Values are read from MonitorPointBuilderInfo, RegisterInfo, SerialSetting and
 * ConnectionConfigNormalDto, and written into MqttMonitorBuild, Scale, Zoom, Serial, RegistersItem
 * and Server_config. The caller carries each value across and does any conversion, because several
 * getter and setter pairs differ in type (object to decimal, enum to int or string, uint to bool).
 * Nested targets are reached in steps: a getter such as GetMqttValueTransform or GetMqttSerial
 * returns the child object that later setters take as their first argument. The remaining helpers
 * wrap JSON serialization, path and directory calls, text output, lower-casing and a performance
 * log start.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;
using System.Security;

namespace Accessors
{
    partial class PropertyAccessors
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this accessor, so it stays a separate call. The
        /// result goes to SetMqttIntegerDigits. An argument of the wrong type throws
        /// InvalidCastException. A null argument fails with NullReferenceException when the member
        /// is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetMonitorPointIntegerPlace(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).IntergerPlace;
        }
        /// <summary>
        /// No range check is made, so any int the caller passes is stored as is, including a
        /// negative one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetMqttIntegerDigits(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).integerDigits = value;
        }
        /// <summary>
        /// DecimalPlace pairs with SetMqttFractionDigits below. The two models use different names
        /// for the same count, so search by the pair and not by one name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetMonitorPointDecimalPlace(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).DecimalPlace;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetMqttFractionDigits(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).fractionDigits = value;
        }
        /// <summary>
        /// ReadWriteType and SetMqttPrivilege are both int, so the number can pass between them
        /// without conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetMonitorPointReadWriteType(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).ReadWriteType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetMqttPrivilege(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).privilege = value;
        }
        /// <summary>
        /// Returns the point's Conversion code as an int. No setter in this file writes a field
        /// named after it, but SetValueTransformType takes the same int type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetMonitorPointConversion(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Conversion;
        }
        /// <summary>
        /// Returns the nested valueTransform member typed as object, ready to pass to
        /// SetValueTransformType, GetValueTransformScale and GetValueTransformZoom. If the member
        /// is null, each of those later calls throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMqttValueTransform(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).valueTransform;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetValueTransformType(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.ValueTransform)a).type = value;
        }
        /// <summary>
        /// Second step on the way to the scale settings. The result is the first argument of
        /// SetScaleMinValue, SetScaleMaxValue, SetScaleMinProportion and SetScaleMaxProportion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetValueTransformScale(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.IotMqtt.ValueTransform)a).scale;
        }
        /// <summary>
        /// The result is typed object, but SetScaleMinValue takes decimal, so the caller has to
        /// unbox or convert it. A direct (decimal) cast succeeds only when the boxed value really
        /// is a decimal. A boxed double 1.5, for example, throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointMinValue(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).MinValue;
        }
        /// <summary>
        /// Writes minValue. The proportion setters further down write scaleMinValue and
        /// scaleMaxValue instead, so the value range and the proportion range are kept in separate
        /// fields of the same Scale.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetScaleMinValue(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Scale)a).minValue = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointMaxValue(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).MaxValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetScaleMaxValue(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Scale)a).maxValue = value;
        }
        /// <summary>
        /// MinProportion ends up in Scale.scaleMinValue through SetScaleMinProportion, not in
        /// minValue, even though the field names look alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointMinProportion(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).MinProportion;
        }
        /// <summary>
        /// Neither this setter nor SetScaleMaxProportion checks that scaleMinValue stays at or
        /// below scaleMaxValue. Keeping that order is up to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetScaleMinProportion(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Scale)a).scaleMinValue = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointMaxProportion(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).MaxProportion;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetScaleMaxProportion(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Scale)a).scaleMaxValue = value;
        }
        /// <summary>
        /// Reaches the Zoom child of a ValueTransform. That child is the first argument of
        /// SetZoomGain and SetZoomOffset, so a null zoom makes both of them throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetValueTransformZoom(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.IotMqtt.ValueTransform)a).zoom;
        }
        /// <summary>
        /// GainValue comes back as object, while SetZoomGain takes decimal. The same unboxing rule
        /// as for MinValue applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointGainValue(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).GainValue;
        }
        /// <summary>
        /// Gain and offset are written separately and stored exactly as passed. No arithmetic is
        /// done on them here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetZoomGain(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Zoom)a).gain = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMonitorPointOffsetValue(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).OffsetValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetZoomOffset(object a, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Zoom)a).offset = value;
        }
        /// <summary>
        /// Returns the serial member of the build object. It is the target of SetSerialPortNo,
        /// SetSerialWorkMode, SetSerialBaudRate, SetSerialDataBits, SetSerialStopBits and
        /// SetSerialParity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetMqttSerial(object a)
        {
            return ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).serial;
        }
        /// <summary>
        /// Calls GetPortId on the device service for the device named by the Guid and returns its
        /// int unchanged, ready for SetSerialPortNo. What an unknown Guid yields is decided by the
        /// service implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetDevicePortId(object a, System.Guid b)
        {
            return ((FenviDor.Hmi.Device.IDeviceService)a).GetPortId(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialPortNo(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).portNo = value;
        }
        /// <summary>
        /// Returns the SerialSetting held by the PLC config. The GetSerialSetting getters read from
        /// that object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetSerialPlcConfigSetting(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialPLCConfig)a).SerialSetting;
        }
        /// <summary>
        /// WorkMode is a CommunicationType enum, but SetSerialWorkMode takes an int, so the caller
        /// converts it. An explicit enum-to-int cast gives the member's underlying number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.CommunicationType GetSerialSettingWorkMode(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).WorkMode;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialWorkMode(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).workMode = value;
        }
        /// <summary>
        /// Baud, data bits and stop bits are int on both sides, so each getter's result goes into
        /// its Serial setter unchanged. None of them checks the value against the usual serial
        /// settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetSerialSettingBaud(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).Baud;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialBaudRate(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).baudRate = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetSerialSettingDataBits(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).DataBits;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialDataBits(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).dataBits = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int GetSerialSettingStopBits(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).StopBits;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialStopBits(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).stopBits = value;
        }
        /// <summary>
        /// ParityType is an enum while SetSerialParity takes an int, which means the same
        /// enum-to-int step as for the work mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.ParityType GetSerialSettingParity(object a)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).ParityType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetSerialParity(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).parity = value;
        }
        /// <summary>
        /// No getter in this file supplies plcId, so the caller gets the value from somewhere else.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetMqttPlcId(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).plcId = value;
        }
        /// <summary>
        /// Register ids are uint on both sides, so values above int.MaxValue pass through without
        /// any sign problems.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoId(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).Id;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemId(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).id = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object GetRegisterInfoName(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).Name;
        }
        /// <summary>
        /// The second argument is cast to string. A non-string value throws InvalidCastException,
        /// while null passes the cast and is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemName(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).name = (string)b;
        }
        /// <summary>
        /// AddressWidth is an AddressWidthType enum, but SetRegistersItemAddressWidth takes an int,
        /// so the caller converts between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.Configuration.AddressWidthType GetRegisterInfoAddressWidth(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).AddressWidth;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemAddressWidth(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).addressWidth = value;
        }
        /// <summary>
        /// Nothing in this file reads a value for mainAddrWidth, so the caller has to derive or
        /// obtain the width itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemMainAddrWidth(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainAddrWidth = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.Configuration.AddressingModeType GetRegisterInfoMainAddressingMode(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).MainAddressingMode;
        }
        /// <summary>
        /// Unlike the other RegistersItem setters, this one takes the AddressingModeType enum
        /// itself. The value from GetRegisterInfoMainAddressingMode therefore goes in without
        /// conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemMainAddress(object a, FenviDor.Hmi.Device.Configuration.AddressingModeType value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainAddress = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoMaxAddress(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).MaxAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemMaxAddress(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).maxAddress = value;
        }
        /// <summary>
        /// MainType, SubType and SubIndexType are HexType enums, while the matching RegistersItem
        /// setters take int. Each needs the same cast step in the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.Configuration.HexType GetRegisterInfoMainType(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).MainType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemMainType(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainType = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.Configuration.HexType GetRegisterInfoSubType(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).SubType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemSubType(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subType = value;
        }
        /// <summary>
        /// BigEndian is a uint here, but SetRegistersItemBigEndian takes a bool. C# has no implicit
        /// conversion between the two, so the caller has to turn the number into a flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoBigEndian(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).BigEndian;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemBigEndian(object a, bool value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).bigEndian = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoSubAddrLen(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).SubAddrLen;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemSubAddressLength(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subAddressLength = value;
        }
        /// <summary>
        /// HasSubAddr and hasSubAddress are both bool and pass straight through. The same holds for
        /// HasSubIndex and hasSubIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal bool GetRegisterInfoHasSubAddr(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).HasSubAddr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemHasSubAddress(object a, bool value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).hasSubAddress = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal FenviDor.Hmi.Device.Configuration.HexType GetRegisterInfoSubIndexType(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemSubIndexType(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexType = value;
        }
        /// <summary>
        /// Neither SubIndexMin nor SubIndexMax is checked against the other on either side. A
        /// minimum above the maximum is copied unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoSubIndexMin(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexMin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemSubIndexMin(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexMin = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal uint GetRegisterInfoSubIndexMax(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexMax;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemSubIndexMax(object a, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexMax = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal bool GetRegisterInfoHasSubIndex(object a)
        {
            return ((FenviDor.Models.HMI.RegisterInfo)a).HasSubIndex;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void SetRegistersItemHasSubIndex(object a, bool value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).hasSubIndex = value;
        }
        /// <summary>
        /// Uses Json.NET's default settings and returns the JSON string typed as object. A null
        /// argument yields the text null rather than an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal object SerializeToJson(object a)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(a);
        }
        /// <summary>
        /// Reads SourceValue from a BuildContext. The same cast rules as the other getters apply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSourceValue(object a)
        {
            return ((BuildContexts.BuildContext)a).SourceValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PathToString(object a)
        {
            // The argument must be a Torvoto.PathName, which the user-defined conversion then
            // turns into a string. Passing a plain string throws InvalidCastException even though
            // the result is a string.
            return (string)(Torvoto.PathName)a;
        }
        /// <summary>
        /// Passes the object straight to Converters4.PathResolver.Resolve and returns the result
        /// without casting it, so its type is whatever Resolve returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertValue(object a)
        {
            return Converters4.PathResolver.Resolve(a);
        }
        /// <summary>
        /// Both arguments are cast to string. If the second path is rooted, Path.Combine returns it
        /// alone: on Windows, Combine("out", "mqtt") gives out\mqtt, but Combine("out", "C:\cfg")
        /// gives C:\cfg. A null argument throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object a, object b)
        {
            return System.IO.Path.Combine((string)a, (string)b);
        }
        /// <summary>
        /// Directory.Exists returns false rather than throwing for a null, empty or malformed path.
        /// It also returns false when the path names a file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object a)
        {
            return System.IO.Directory.Exists((string)a);
        }
        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent directories and changes
        /// nothing if the directory already exists. The DirectoryInfo it returns is passed back as
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object a)
        {
            return System.IO.Directory.CreateDirectory((string)a);
        }
        /// <summary>
        /// Both arguments are cast first. A null string writes only the line terminator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteLine2(object a, object b)
        {
            ((System.IO.TextWriter)a).WriteLine((string)b);
        }
        /// <summary>
        /// The name argument must be a string, or null, which passes the cast. The int is forwarded
        /// unchanged to PerfLog.StartPerfLog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartPerfLog(object a, int b)
        {
            FenviDor.Utility.PerfLog.StartPerfLog((string)a, b);
        }
        /// <summary>
        /// FileName goes into Server_config.config_name through SetServerConfigName. The setter
        /// casts it to string, so the DTO member must hold a string or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionFileName(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).FileName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigName(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).config_name = (string)b;
        }
        /// <summary>
        /// The platform is exposed as a ProxyPlatformTypeDto enum, but SetServerConfigPlatform
        /// takes a string, so the caller must produce text from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto GetConnectionProxyPlatform(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ProxyPlatformDto;
        }
        /// <summary>
        /// ToLower uses the current culture, so the result can differ between machines. Under a
        /// Turkish culture, for example, 'I' becomes a dotless 'ı' rather than 'i'. A null argument
        /// throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object a)
        {
            return ((string)a).ToLower();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigPlatform(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).platform = (string)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionIp(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Ip;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigUrl(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).server_url = (string)b;
        }
        /// <summary>
        /// Port is returned as object, but SetServerConfigPort takes an int. A direct (int) cast on
        /// the result works only if the boxed value is exactly an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionPort(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Port;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigPort(object a, int b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).server_port = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionDeviceId(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).DeviceID;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigClientId(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id = (string)b;
        }
        /// <summary>
        /// MqttVersionDto is an enum, while mqtt_version is stored as a string by
        /// SetServerConfigMqttVersion, so a text form has to be produced in between.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto GetConnectionMqttVersion(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MqttVersionDto;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigMqttVersion(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).mqtt_version = (string)b;
        }
        /// <summary>
        /// KeepAlive is returned as object and must become an int before SetServerConfigKeepAlive.
        /// The same exact-type unboxing rule as for the port applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionKeepAlive(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).KeepAlive;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigKeepAlive(object a, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).keepalive = value;
        }
        /// <summary>
        /// PushMethodDto is an enum, but pub_mode is a string, so the caller converts between them
        /// just as for the platform and the MQTT version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.PushCycleTypeDto GetConnectionPushMethod(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).PushMethodDto;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigPubMode(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).pub_mode = (string)b;
        }
        /// <summary>
        /// No getter in this file supplies the variable text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerConfigVariable(object a, object b)
        {
            ((FenviDor.Build.IotMqttBuilder.Server_config)a).variable = (string)b;
        }
        /// <summary>
        /// Neither TimiUnit nor PushCycleTime has a Server_config setter in this file. Whatever the
        /// caller builds from them does not go through one of these accessors directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto GetConnectionTimiUnit(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).TimiUnitDto;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConnectionPushCycleTime(object a)
        {
            return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).PushCycleTime;
        }
    }
}
