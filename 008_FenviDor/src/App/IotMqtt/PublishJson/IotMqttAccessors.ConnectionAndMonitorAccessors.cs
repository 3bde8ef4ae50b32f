/*
 * Thin static accessors that let code holding only untyped object references reach the MQTT
 * publishing model. Each method casts its object argument to one concrete type, then reads or
 * writes a single member or makes one call, so a wrong runtime type surfaces as an
 * InvalidCastException at that cast. The methods cover three paths: reading connection rows and
 * settings through the DAL and DataRow lookups, filling TimeFormatInfo children, and copying a
 * MonitorPointBuilderInfo and its AddressInfo onto an MqttMonitorBuild and its nested string,
 * transform, scale, zoom and serial settings. No state is kept here, so ordering comes only from
 * the wrapped objects; for example, ReadCurrent needs a prior MoveNextItem that returned true.
 */
using System;
using System.Collections;
using System.Data;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Build.IotMqttBuilder.IotMqtt;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Models.HMI;

namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {
        /// <summary>
        /// The project is returned as the service holds it; a null result makes a later
        /// GetProjectServices call throw NullReferenceException on the member access.
        /// </summary>
        internal static object GetCurrentProject(object projectService)
        {
            return ((IHmiProjectService)projectService).CurrentProject;
        }

        /// <summary>
        /// The index is zero-based; one outside the collection's row count makes the
        /// DataRowCollection indexer throw instead of returning null.
        /// </summary>
        internal static object GetRowAt(object rows, int index)
        {
            return ((DataRowCollection)rows)[index];
        }

        /// <summary>
        /// Lookup is by column name, and a name absent from the table throws ArgumentException. A
        /// database null comes back as DBNull.Value, not null, so passing it to the string-parsing
        /// helpers here fails at their string cast.
        /// </summary>
        internal static object GetColumnValue(object row, object columnName)
        {
            return ((DataRow)row)[(string)columnName];
        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "false" in any letter case and returns false for a
        /// null string, while text such as "1" or "yes" throws FormatException; for example "TRUE"
        /// gives true.
        /// </summary>
        internal static bool ParseBool(object text)
        {
            return Convert.ToBoolean((string)text);
        }

        /// <summary>
        /// The feature number and flag are forwarded unchanged, with no check on the feature value.
        /// </summary>
        internal static void SetUsageInfoFeatureFlag(int feature, bool isUsed)
        {
            FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoFeatureFlag(feature, isUsed);
        }

        /// <summary>
        /// The sub name is handed to the DAL as a string; the result is returned without caching or
        /// a null check.
        /// </summary>
        internal static object FetchMqttConnectionConfig(object subName)
        {
            return IotMqttDAL.GetIotMqttConfigConnection((string)subName);
        }

        /// <summary>
        /// DataRowCollection and DataColumnCollection both derive from InternalDataCollectionBase,
        /// so either can be passed; the returned enumerator starts before the first item.
        /// </summary>
        internal static object GetCollectionEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        /// <summary>
        /// IEnumerator leaves Current undefined before the first MoveNext and after MoveNext has
        /// returned false, so this is read only between those points.
        /// </summary>
        internal static object ReadCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        /// <summary>
        /// Convert.ToInt32 on a string returns 0 for null, throws FormatException for non-numeric
        /// text, and throws OverflowException outside the Int32 range, as with "3000000000".
        /// </summary>
        internal static int ParseInt(object text)
        {
            return Convert.ToInt32((string)text);
        }

        /// <summary>
        /// Looks up by numeric id, unlike FetchMqttConnectionConfig, which looks up by sub name.
        /// </summary>
        internal static object FetchMqttConnectionById(int id)
        {
            return IotMqttDAL.GetIotMqttConfigConnectionById(id);
        }

        /// <summary>
        /// The cast requires a ConnectionConfigNormalDto, so any other DTO type throws before
        /// IsEnableSetConn is read.
        /// </summary>
        internal static bool IsConnectionEnabled(object dto)
        {
            return ((ConnectionConfigNormalDto)dto).IsEnableSetConn;
        }

        /// <summary>
        /// Returns false once the items are exhausted, which is the signal to stop calling
        /// ReadCurrent.
        /// </summary>
        internal static bool MoveNextItem(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// An object that does not implement IDisposable throws InvalidCastException, and null
        /// throws NullReferenceException.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        /// <summary>
        /// Takes no key and reads the time format information in a single DAL call.
        /// </summary>
        internal static object FetchTimeFormatInfo()
        {
            return IotMqttDAL.GetMqttTimeFormatInfo();
        }

        /// <summary>
        /// Creates an empty child whose TimeId, Name, TimeFormat, TimeZone and IsSystem are then
        /// filled by the separate setters below.
        /// </summary>
        internal static object CreateTimeFormatChild()
        {
            return TimeFormatInfo.CreateAsChild();
        }

        internal static void SetTimeFormatId(object timeFormat, int timeId)
        {
            ((TimeFormatInfo)timeFormat).TimeId = timeId;
        }

        internal static void SetTimeFormatName(object timeFormat, object name)
        {
            ((TimeFormatInfo)timeFormat).Name = (string)name;
        }

        internal static void SetTimeFormatPattern(object timeFormat, object pattern)
        {
            ((TimeFormatInfo)timeFormat).TimeFormat = (string)pattern;
        }

        /// <summary>
        /// Value comparison that is ordinal and case-sensitive: two nulls are equal, null and ""
        /// are not, and "abc" differs from "ABC".
        /// </summary>
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        internal static void SetTimeFormatZone(object timeFormat, FenviDor.Components.Parts.IOT.MQTT.Common.TimeZoneType timeZone)
        {
            ((TimeFormatInfo)timeFormat).TimeZone = timeZone;
        }

        internal static void SetTimeFormatIsSystem(object timeFormat, bool isSystem)
        {
            ((TimeFormatInfo)timeFormat).IsSystem = isSystem;
        }

        /// <summary>
        /// The returned DTO is what FetchAddressInfoChild turns into an AddressInfo, the source of
        /// the device id, station, register and address parts read further down.
        /// </summary>
        internal static object GetVariableAddress(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).VariableAddressDto;
        }

        internal static object FetchAddressInfoChild(object addressDto)
        {
            return AddressInfo.FetchAsChild((AddressInfoDto)addressDto);
        }

        /// <summary>
        /// Services must be an FsServiceContainer at runtime, because GetDeviceService casts it to
        /// that class rather than to an interface.
        /// </summary>
        internal static object GetProjectServices(object project)
        {
            return ((IHmiProject)project).Services;
        }

        internal static object GetDeviceService(object services)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer)services).DeviceService;
        }

        /// <summary>
        /// The device id ties an address to its device through FindDeviceById and to its port
        /// through FindPortIdByDeviceId.
        /// </summary>
        internal static Guid GetAddressDeviceId2(object address)
        {
            return ((AddressInfo)address).DeviceId;
        }

        internal static object FindDeviceById(object deviceService, Guid deviceId)
        {
            return ((IDeviceService)deviceService).GetDeviceByDeviceId(deviceId);
        }

        /// <summary>
        /// The configuration is cast to PLCConfig by GetPlcConfigId and to SerialPLCConfig by
        /// GetSerialSetting; the latter throws for a configuration of any other type.
        /// </summary>
        internal static object GetDeviceConfiguration(object device)
        {
            return ((IDevice)device).GetConfiguration();
        }

        internal static int GetPlcConfigId(object config)
        {
            return ((PLCConfig)config).ID;
        }

        internal static int GetMonitorTagId(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).TagId;
        }

        /// <summary>
        /// The id is cast to string, so a boxed number such as a tag id from GetMonitorTagId throws
        /// InvalidCastException; numbers have to be turned into text first.
        /// </summary>
        internal static void SetMonitorBuildId(object mqttPoint, object id)
        {
            ((MqttMonitorBuild)mqttPoint).id = (string)id;
        }

        internal static object GetMonitorPointName(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).Name;
        }

        internal static void SetMonitorBuildName(object mqttPoint, object name)
        {
            ((MqttMonitorBuild)mqttPoint).name = (string)name;
        }

        internal static void SetMonitorBuildDescription(object mqttPoint, object description)
        {
            ((MqttMonitorBuild)mqttPoint).description = (string)description;
        }

        internal static void SetMonitorBuildDeviceId(object mqttPoint, Guid deviceId)
        {
            ((MqttMonitorBuild)mqttPoint).deviceId = deviceId;
        }

        internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(object device)
        {
            return ((IDevice)device).DeviceType;
        }

        internal static void SetMonitorBuildStationNo(object mqttPoint, int stationNo)
        {
            ((MqttMonitorBuild)mqttPoint).stationNo = stationNo;
        }

        internal static int GetAddressStationNo(object address)
        {
            return ((AddressInfo)address).StationNO;
        }

        internal static void SetMonitorBuildType(object mqttPoint, object type)
        {
            ((MqttMonitorBuild)mqttPoint).type = (string)type;
        }

        internal static FenviDor.Hmi.DataType GetMonitorDataType(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).DataType;
        }

        /// <summary>
        /// Takes an int while GetMonitorDataType returns a DataType enum, so the value is converted
        /// between the two calls.
        /// </summary>
        internal static void SetMonitorBuildDataType(object mqttPoint, int dataType)
        {
            ((MqttMonitorBuild)mqttPoint).dataType = dataType;
        }

        internal static object GetMonitorEncode(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).Encode;
        }

        internal static object ToUpperText(object text)
        {
            return ((string)text).ToUpper();
        }

        /// <summary>
        /// Returns the nested object that the encoding, order and char-count setters then write
        /// into.
        /// </summary>
        internal static object GetStringSetting(object mqttPoint)
        {
            return ((MqttMonitorBuild)mqttPoint).stringSetting;
        }

        internal static void SetStringSettingEncoding(object stringSetting, int encoding)
        {
            ((StringSetting)stringSetting).encoding = encoding;
        }

        internal static bool IsHighLowPossible(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).IsPossibleHighLow;
        }

        internal static void SetStringSettingOrder(object stringSetting, bool order)
        {
            ((StringSetting)stringSetting).order = order;
        }

        internal static int GetMonitorStringLength(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).StringLength;
        }

        internal static void SetStringSettingCharCount(object stringSetting, int charCount)
        {
            ((StringSetting)stringSetting).charCount = charCount;
        }

        /// <summary>
        /// The register is read as an object and its name is taken through IRegister by
        /// GetRegisterName.
        /// </summary>
        internal static object GetAddressRegister(object address)
        {
            return ((AddressInfo)address).Register;
        }

        internal static object GetRegisterName(object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).Name;
        }

        internal static void SetMonitorBuildRegisterName(object mqttPoint, object registerName)
        {
            ((MqttMonitorBuild)mqttPoint).registerName = (string)registerName;
        }

        internal static uint GetAddressMainAddress(object address)
        {
            return ((AddressInfo)address).MainAddress;
        }

        internal static void SetMonitorBuildMainAddress(object mqttPoint, uint mainAddress)
        {
            ((MqttMonitorBuild)mqttPoint).mainAddress = mainAddress;
        }

        internal static void SetMonitorBuildSubAddress(object mqttPoint, uint subAddress)
        {
            ((MqttMonitorBuild)mqttPoint).subAddress = subAddress;
        }

        /// <summary>
        /// The address exposes both SubAddressIndex and SubAddress as separate unsigned values,
        /// read by this method and by GetAddressSubAddress.
        /// </summary>
        internal static uint GetAddressSubAddressIndex(object address)
        {
            return ((AddressInfo)address).SubAddressIndex;
        }

        internal static void SetMonitorBuildSubIndex(object mqttPoint, uint subIndex)
        {
            ((MqttMonitorBuild)mqttPoint).subIndex = subIndex;
        }

        internal static object GetMonitorUnit(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).Unit;
        }

        internal static void SetMonitorBuildUnit(object mqttPoint, object unit)
        {
            ((MqttMonitorBuild)mqttPoint).unit = (string)unit;
        }

        /// <summary>
        /// The dead zone comes back as an object; it is checked with IsEmptyText and parsed with
        /// ParseDecimal before SetMonitorBuildDeadZone can take it as a decimal.
        /// </summary>
        internal static object GetMonitorDeadZone(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).DeadZone;
        }

        /// <summary>
        /// True for both null and ""; whitespace-only text such as " " counts as non-empty and then
        /// fails in ParseDecimal.
        /// </summary>
        internal static bool IsEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        internal static void SetMonitorBuildDeadZone(object mqttPoint, decimal deadZone)
        {
            ((MqttMonitorBuild)mqttPoint).deadZone = deadZone;
        }

        /// <summary>
        /// Convert.ToDecimal returns 0 for null and reads the separator from the current culture,
        /// so "1.5" is one and a half under a culture that uses a period but is not read that way
        /// under one that uses a comma.
        /// </summary>
        internal static decimal ParseDecimal(object text)
        {
            return Convert.ToDecimal((string)text);
        }

        /// <summary>
        /// The byte-reference flag is read from the AddressInfo, not from the monitor point.
        /// </summary>
        internal static bool IsByteReferenceUsed(object address)
        {
            return ((AddressInfo)address).UseByteReference;
        }

        internal static void SetMonitorBuildEnabledIndex(object mqttPoint, bool enabledIndex)
        {
            ((MqttMonitorBuild)mqttPoint).enabledIndex = enabledIndex;
        }

        internal static uint GetAddressSubAddress(object address)
        {
            return ((AddressInfo)address).SubAddress;
        }

        internal static void SetMonitorBuildBitIndex(object mqttPoint, uint bitIndex)
        {
            ((MqttMonitorBuild)mqttPoint).bitIndex = bitIndex;
        }

        internal static int GetMonitorIntegerPlace(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).IntergerPlace;
        }

        internal static void SetMonitorBuildIntegerDigits(object mqttPoint, int integerDigits)
        {
            ((MqttMonitorBuild)mqttPoint).integerDigits = integerDigits;
        }

        internal static int GetMonitorDecimalPlace(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).DecimalPlace;
        }

        internal static void SetMonitorBuildFractionDigits(object mqttPoint, int fractionDigits)
        {
            ((MqttMonitorBuild)mqttPoint).fractionDigits = fractionDigits;
        }

        /// <summary>
        /// The read/write type is an int, stored unchanged by SetMonitorBuildPrivilege.
        /// </summary>
        internal static int GetMonitorReadWriteType(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).ReadWriteType;
        }

        internal static void SetMonitorBuildPrivilege(object mqttPoint, int privilege)
        {
            ((MqttMonitorBuild)mqttPoint).privilege = privilege;
        }

        /// <summary>
        /// The conversion number is an int that SetValueTransformType stores unchanged.
        /// </summary>
        internal static int GetMonitorConversion(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).Conversion;
        }

        /// <summary>
        /// The transform carries two nested objects, scale and zoom, which the following accessors
        /// fetch and fill.
        /// </summary>
        internal static object GetValueTransform(object mqttPoint)
        {
            return ((MqttMonitorBuild)mqttPoint).valueTransform;
        }

        internal static void SetValueTransformType(object valueTransform, int type)
        {
            ((ValueTransform)valueTransform).type = type;
        }

        internal static object GetValueTransformScale(object valueTransform)
        {
            return ((ValueTransform)valueTransform).scale;
        }

        /// <summary>
        /// Min, max, proportion, gain and offset values are returned as object, while the Scale and
        /// Zoom setters take decimal, so a conversion sits between each read and write.
        /// </summary>
        internal static object GetMonitorMinValue(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).MinValue;
        }

        internal static void SetScaleMinValue(object scale, decimal minValue)
        {
            ((Scale)scale).minValue = minValue;
        }

        internal static object GetMonitorMaxValue(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).MaxValue;
        }

        internal static void SetScaleMaxValue(object scale, decimal maxValue)
        {
            ((Scale)scale).maxValue = maxValue;
        }

        internal static object GetMonitorMinProportion(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).MinProportion;
        }

        internal static void SetScaleMinProportion(object scale, decimal scaleMinValue)
        {
            ((Scale)scale).scaleMinValue = scaleMinValue;
        }

        internal static object GetMonitorMaxProportion(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).MaxProportion;
        }

        internal static void SetScaleMaxProportion(object scale, decimal scaleMaxValue)
        {
            ((Scale)scale).scaleMaxValue = scaleMaxValue;
        }

        internal static object GetValueTransformZoom(object valueTransform)
        {
            return ((ValueTransform)valueTransform).zoom;
        }

        internal static object GetMonitorGainValue(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).GainValue;
        }

        internal static void SetZoomGain(object zoom, decimal gain)
        {
            ((Zoom)zoom).gain = gain;
        }

        internal static object GetMonitorOffsetValue(object pointInfo)
        {
            return ((MonitorPointBuilderInfo)pointInfo).OffsetValue;
        }

        internal static void SetZoomOffset(object zoom, decimal offset)
        {
            ((Zoom)zoom).offset = offset;
        }

        /// <summary>
        /// Returns the nested serial object that receives the port number, work mode and baud rate.
        /// </summary>
        internal static object GetMqttSerial(object mqttPoint)
        {
            return ((MqttMonitorBuild)mqttPoint).serial;
        }

        /// <summary>
        /// The port id is looked up from the device service by device Guid, separately from the
        /// device configuration.
        /// </summary>
        internal static int FindPortIdByDeviceId(object deviceService, Guid deviceId)
        {
            return ((IDeviceService)deviceService).GetPortId(deviceId);
        }

        internal static void SetSerialPortNo(object serial, int portNo)
        {
            ((Serial)serial).portNo = portNo;
        }

        internal static object GetSerialSetting(object config)
        {
            return ((SerialPLCConfig)config).SerialSetting;
        }

        /// <summary>
        /// Returns a CommunicationType enum while SetSerialWorkMode takes an int, so the mode is
        /// converted between the two.
        /// </summary>
        internal static CommunicationType GetSerialWorkMode(object serialSetting)
        {
            return ((SerialSetting)serialSetting).WorkMode;
        }

        internal static void SetSerialWorkMode(object serial, int workMode)
        {
            ((Serial)serial).workMode = workMode;
        }

        /// <summary>
        /// The baud value is an int that SetSerialBaudRate stores unchanged, so 9600 stays 9600.
        /// </summary>
        internal static int GetSerialBaud(object serialSetting)
        {
            return ((SerialSetting)serialSetting).Baud;
        }

        internal static void SetSerialBaudRate(object serial, int baudRate)
        {
            ((Serial)serial).baudRate = baudRate;
        }
    }
}
