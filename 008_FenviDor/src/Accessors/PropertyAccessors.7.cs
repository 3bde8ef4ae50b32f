/*
 * Thin static accessors that each cast an untyped object argument to a concrete type and then read
 * one member, write one member or make one call. They give object-typed callers access to build
 * contexts, HMI projects and devices, IoT MQTT configuration from the data layer, DataTable rows,
 * time format settings and monitor point addresses. The members pair up: row, column and parse
 * accessors produce the values that the TimeFormatInfo setters take, and MonitorPointBuilderInfo
 * and AddressInfo getters supply the values the MqttMonitorBuild and StringSetting setters take. A
 * wrong argument type makes the cast throw InvalidCastException. The instance part holds two lists
 * created by the constructor, and private helpers give byte sizes and register counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;


namespace Accessors
{
    internal partial class PropertyAccessors
    {
        internal static object ReadServices(object target) => ((BuildContexts.BuildContext)target).Services;

        /// <summary>
        /// Asks the container for its HMI project builder on every call; nothing is cached here.
        /// </summary>
        internal static object ResolveSource(object target) => ((DeviceHosting.StudioServiceContainer)target).GetHmiProjectBuilder();

        internal static object GetModel(object target) => ((Rules2.IModelHolder)target).Model;

        internal static object GetPrinterInfo(object target) => ((FenviDor.Hmi.Models.Device.HMIProjectModel)target).PrinterInfo;

        /// <summary>
        /// Each call goes to the IoT MQTT data layer and hands back whatever it returns, untyped.
        /// </summary>
        internal static object LoadConfigManager() => FenviDor.DAL.IotMqttDAL.GetIotMqttConfigManage();

        /// <summary>
        /// The row collection comes back untyped; GetItemCount and GetRowAt walk it by index, and
        /// valid indexes run from 0 to Count - 1.
        /// </summary>
        internal static object GetRows(object target) => ((DataTable)target).Rows;

        /// <summary>
        /// Takes any InternalDataCollectionBase, the base of DataRowCollection as well as the
        /// column and table collections.
        /// </summary>
        internal static int GetItemCount(object target) => ((InternalDataCollectionBase)target).Count;

        internal static object GetProjectService() => FenviDor.Hmi.Services.HmiServices.ProjectService;

        internal static object GetCurrentProject(object target) => ((FenviDor.Hmi.Project.IHmiProjectService)target).CurrentProject;

        /// <summary>
        /// DataRowCollection's indexer throws IndexOutOfRangeException for an index outside 0 to
        /// Count - 1.
        /// </summary>
        internal static object GetRowAt(object target, int index) => ((DataRowCollection)target)[index];

        /// <summary>
        /// The name must be a string naming an existing column, or DataRow's indexer throws
        /// ArgumentException; the value comes back as stored, which can be DBNull.Value.
        /// </summary>
        internal static object GetColumnValue(object target, object columnName) => ((DataRow)target)[(string)columnName];

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case with surrounding whitespace; a
        /// null string gives false and other text throws FormatException.
        /// </summary>
        internal static bool ParseBool(object text) => Convert.ToBoolean((string)text);

        internal static void UpdateFeatureFlag(int featureId, bool enabled)
        {
            FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoFeatureFlag(featureId, enabled);
        }

        internal static object GetConfigConnection(object name) => FenviDor.DAL.IotMqttDAL.GetIotMqttConfigConnection((string)name);

        /// <summary>
        /// Enumerator order: call MoveNextItem and read GetCurrentItem only after it returns true;
        /// DisposeObject needs a target that implements IDisposable, or its cast throws.
        /// </summary>
        internal static object GetEnumerator2(object target) => ((InternalDataCollectionBase)target).GetEnumerator();

        internal static object GetCurrentItem(object target) => ((IEnumerator)target).Current;

        /// <summary>
        /// A null string gives 0, non-numeric text throws FormatException and values beyond Int32
        /// throw OverflowException.
        /// </summary>
        internal static int ParseInt(object text) => Convert.ToInt32((string)text);

        internal static object GetConfigConnectionById(int id) => FenviDor.DAL.IotMqttDAL.GetIotMqttConfigConnectionById(id);

        internal static bool IsConnectionEnabled(object target) => ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)target).IsEnableSetConn;

        internal static bool MoveNextItem(object target) => ((IEnumerator)target).MoveNext();

        internal static void DisposeObject(object target) => ((IDisposable)target).Dispose();

        internal static object GetTimeFormatInfo() => FenviDor.DAL.IotMqttDAL.GetMqttTimeFormatInfo();

        /// <summary>
        /// Builds a new TimeFormatInfo; the setters below then fill its TimeId, Name, TimeFormat,
        /// TimeZone and IsSystem one at a time.
        /// </summary>
        internal static object CreateTimeFormatInfo() => FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo.CreateAsChild();

        internal static void SetTimeId(object target, int value)
        {
            ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)target).TimeId = value;
        }

        internal static void SetTimeFormatName(object target, object value)
        {
            ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)target).Name = (string)value;
        }

        internal static void SetTimeFormatPattern(object target, object value)
        {
            ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)target).TimeFormat = (string)value;
        }

        /// <summary>
        /// String equality is ordinal and case-sensitive; two nulls compare equal, while null and
        /// any string, even an empty one, do not.
        /// </summary>
        internal static bool AreStringsEqual(object left, object right) => (string)left == (string)right;

        internal static void SetTimeZone(object target, FenviDor.Components.Parts.IOT.MQTT.Common.TimeZoneType value)
        {
            ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)target).TimeZone = value;
        }

        internal static void SetIsSystemTime(object target, bool value)
        {
            ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)target).IsSystem = value;
        }

        /// <summary>
        /// The returned DTO is the input FetchAddressInfo turns into an AddressInfo, whose device
        /// id, station, register and address parts the monitor setters take.
        /// </summary>
        internal static object GetVariableAddress2(object target) => ((MonitorPointBuilderInfo)target).VariableAddressDto;

        internal static object FetchAddressInfo(object dto) => FenviDor.Models.HMI.AddressInfo.FetchAsChild((FenviDor.Models.HMI.AddressInfoDto)dto);

        /// <summary>
        /// Device lookup chain: project Services, then DeviceService, then GetDeviceById with an
        /// AddressInfo DeviceId, then GetDeviceConfiguration.
        /// </summary>
        internal static object GetProjectServices(object target) => ((FenviDor.Hmi.Project.IHmiProject)target).Services;

        internal static object GetDeviceService(object target) => ((FenviDor.Hmi.Services.FsServiceContainer)target).DeviceService;

        internal static Guid GetDeviceId2(object target) => ((FenviDor.Models.HMI.AddressInfo)target).DeviceId;

        internal static object GetDeviceById(object target, Guid deviceId) => ((FenviDor.Hmi.Device.IDeviceService)target).GetDeviceByDeviceId(deviceId);

        internal static object GetDeviceConfiguration(object target) => ((FenviDor.Hmi.Device.IDevice)target).GetConfiguration();

        /// <summary>
        /// The configuration must be a PLCConfig; any other configuration type fails the cast here.
        /// </summary>
        internal static int GetPlcId(object target) => ((FenviDor.HMIWizard.Configurations.PLCConfig)target).ID;

        internal static int GetTagId(object target) => ((MonitorPointBuilderInfo)target).TagId;

        /// <summary>
        /// MqttMonitorBuild fields are assigned directly; values passed as object must be strings
        /// or null.
        /// </summary>
        internal static void SetMonitorId(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).id = (string)value;
        }

        internal static object GetMonitorName(object target) => ((MonitorPointBuilderInfo)target).Name;

        internal static void SetMonitorName(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).name = (string)value;
        }

        internal static void SetMonitorDescription(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).description = (string)value;
        }

        internal static void SetDeviceId(object target, Guid value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).deviceId = value;
        }

        internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(object target) => ((FenviDor.Hmi.Device.IDevice)target).DeviceType;

        internal static void SetStationNo(object target, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).stationNo = value;
        }

        internal static int GetStationNo(object target) => ((FenviDor.Models.HMI.AddressInfo)target).StationNO;

        internal static void SetMonitorType(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).type = (string)value;
        }

        internal static FenviDor.Hmi.DataType GetDataType(object target) => ((MonitorPointBuilderInfo)target).DataType;

        /// <summary>
        /// The builder keeps the data type as a plain int, so the DataType value from GetDataType
        /// is converted by the caller.
        /// </summary>
        internal static void SetDataType(object target, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).dataType = value;
        }

        internal static object GetEncode(object target) => ((MonitorPointBuilderInfo)target).Encode;

        /// <summary>
        /// Upper-casing follows the current culture; a null string throws NullReferenceException.
        /// </summary>
        internal static object ToUpperText(object text) => ((string)text).ToUpper();

        /// <summary>
        /// The StringSetting read here is the target the encoding, order and character count
        /// setters take.
        /// </summary>
        internal static object GetStringSetting(object target) => ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).stringSetting;

        internal static void SetStringEncoding(object target, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.StringSetting)target).encoding = value;
        }

        internal static bool IsPossibleHighLow(object target) => ((MonitorPointBuilderInfo)target).IsPossibleHighLow;

        internal static void SetStringOrder(object target, bool value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.StringSetting)target).order = value;
        }

        internal static int GetStringLength(object target) => ((MonitorPointBuilderInfo)target).StringLength;

        internal static void SetStringCharCount(object target, int value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.StringSetting)target).charCount = value;
        }

        internal static object GetRegister(object target) => ((FenviDor.Models.HMI.AddressInfo)target).Register;

        internal static object GetRegisterName(object target) => ((FenviDor.Hmi.Device.Configuration.IRegister)target).Name;

        internal static void SetRegisterName(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).registerName = (string)value;
        }

        internal static uint GetMainAddress(object target) => ((FenviDor.Models.HMI.AddressInfo)target).MainAddress;

        /// <summary>
        /// Main address, sub address, sub index and bit index are all copied as unsigned 32-bit
        /// values.
        /// </summary>
        internal static void SetMainAddress(object target, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).mainAddress = value;
        }

        internal static void SetSubAddress(object target, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).subAddress = value;
        }

        internal static uint GetSubAddressIndex(object target) => ((FenviDor.Models.HMI.AddressInfo)target).SubAddressIndex;

        internal static void SetSubIndex(object target, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).subIndex = value;
        }

        internal static object GetUnit(object target) => ((MonitorPointBuilderInfo)target).Unit;

        internal static void SetUnit(object target, object value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).unit = (string)value;
        }

        internal static object GetDeadZone(object target) => ((MonitorPointBuilderInfo)target).DeadZone;

        /// <summary>
        /// True for null and for the empty string; whitespace-only text counts as non-empty.
        /// </summary>
        internal static bool IsNullOrEmptyText(object text) => string.IsNullOrEmpty((string)text);

        internal static void SetDeadZone(object target, decimal value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).deadZone = value;
        }

        /// <summary>
        /// Parses with the current culture's number format; a null string gives 0 and bad text
        /// throws FormatException.
        /// </summary>
        internal static decimal ParseDecimal(object text) => Convert.ToDecimal((string)text);

        internal static bool UsesByteReference(object target) => ((FenviDor.Models.HMI.AddressInfo)target).UseByteReference;

        internal static void SetEnabledIndex(object target, bool value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).enabledIndex = value;
        }

        internal static uint GetSubAddress(object target) => ((FenviDor.Models.HMI.AddressInfo)target).SubAddress;

        internal static void SetBitIndex(object target, uint value)
        {
            ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)target).bitIndex = value;
        }

        /// <summary>
        /// Returns a byte size: the 16-bit types give 2, the 32-bit types including Float give 4,
        /// Double and the 64-bit integers give 8, and every value not listed falls through to 1.
        /// </summary>
        private static int GetDataTypeSize(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.BCD16:
                case DataType.Hex16:
                case DataType.Binary16:
                    return 2;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.BCD32:
                case DataType.Float:
                case DataType.Hex32:
                case DataType.Binary32:
                    return 4;
                case DataType.Double:
                case DataType.Int64:
                case DataType.UInt64:
                    return 8;
            }
            return 1;
        }

        /// <summary>
        /// Creates the two lists empty; nothing else is set up here.
        /// </summary>
        public PropertyAccessors()
        {
            this.internalVariableInfos = new List<InternalVariableBuilderInfo>();
            this.monitorPointInfos = new List<MonitorPointBuilderInfo>();
        }

        /// <summary>
        /// Counts the address units needed for a value: the number from GetDataTypeCode divided by
        /// the width, rounded up, never below 1. With 4 and width 2 the result is 2; with 4 and
        /// width 3 it is 1 with remainder 1, so 2; with 1 and width 2 it is 1.
        /// </summary>
        private int CalculateRegisterCount(DataType dataType, AddressWidthType addressWidth)
        {
            // The width is the enum's underlying integer value.
            int width = (int)addressWidth;
            // A zero width would divide by zero below, so it is raised to 1.
            if (width == 0)
            {
                width = 1;
            }
            int size = PropertyAccessors.GetDataTypeCode(dataType);
            // A value smaller than one unit still takes a whole unit.
            if (size < width)
            {
                return 1;
            }
            int count = size / width;
            // A partial last unit still counts as a full one, so the quotient is rounded up.
            if (size % width > 0)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Gives the byte count of an address width: BYTE 1, WORD 2, DWORD 4, QWORD 8; any other
        /// value throws InvalidCastException naming the enum type and value.
        /// </summary>
        private static int GetAddressWidthSize(AddressWidthType addressWidth)
        {
            switch (addressWidth)
            {
                case AddressWidthType.BYTE:
                    {
                        return 1;
                    }
                case AddressWidthType.WORD:
                    {
                        return 2;
                    }
                case AddressWidthType.DWORD:
                    {
                        return 4;
                    }
                case AddressWidthType.QWORD:
                    {
                        return 8;
                    }
            }
            throw new InvalidCastException("unknown type:" + addressWidth.GetType() + "." + addressWidth.ToString());
        }

        /// <summary>
        /// Monitor point inputs; the constructor creates this list empty.
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;

        /// <summary>
        /// Internal variable inputs; the constructor creates this list empty.
        /// </summary>
        private List<InternalVariableBuilderInfo> internalVariableInfos;
    }
}
