/*
 * Turns the project's stored MQTT settings into the JSON files and library files that a device
 * build needs. Build reads the MQTT connection tables and stops early, writing nothing, when MQTT
 * is switched off or no connection is enabled. Otherwise it converts every monitor point that
 * LoadBuilderData puts into the shared monitorPointInfos field into a monitor record, adding the
 * serial settings and register tables of the point's device, and writes the records to
 * monitorPointConfigs-v1.1.json. It then builds one server, timestamp and function configuration
 * per enabled connection into mqttconfig-v1.1.json. Last, it copies a runtime library folder
 * chosen by the device model into the output Lib folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Torvoto.Annotations;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace Accessors
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Runs the whole MQTT build for one buildContext; the output folder comes from
        /// GetSourceValue(buildContext) passed through ConvertValue. The early returns before the
        /// monitor-point file is written also skip the library copy at the end, so a project with
        /// MQTT off gets no Lib files from this method. Only the first row of the connection table
        /// is ever consulted. The steps must run in this order: monitorPointInfos has to be filled
        /// before the connection loop, because trigger-mode connections and publish functions look
        /// up their trigger variable in it.
        /// </summary>
        public void Build([NotNull] BuildContexts.BuildContext buildContext)
        {
            // Sets the shared contextTag field before anything else, because GetPrinterInfo on the
            // next line reads it and later calls in this partial class may as well.
            contextTag = GetModel(ResolveSource(ReadServices(buildContext)));
            GetPrinterInfo(contextTag);

            // The connection table holds the master MQTT switch and the ConfigId; when it has no
            // rows the build ends here with no output at all.
            var tableMqttConnection = (DataTable)LoadConfigManager();
            if (tableMqttConnection.Rows.Count <= 0)
                return;

            // The project is fetched once and reused for every device lookup below, for monitor
            // points, client-id registers and topic registers alike.
            var hmiProject = GetCurrentProject(GetProjectService());

            // IsEnableMqtt is stored as text and parsed; a false value ends the build before the
            // feature flag is touched.
            if (!ParseBool(tableMqttConnection.Rows[0]["IsEnableMqtt"].ToString()))
                return;

            // Raised as soon as the master switch is on, so the flag stays set even if the checks
            // below find no enabled connection and return.
            UpdateFeatureFlag(0, true);

            // Becomes true when at least one connection row is enabled; the loop does not stop at
            // the first match, so every row's ConfigNormal JSON is deserialized, and a row that
            // fails to deserialize throws out of Build.
            bool isEnableMqtt = false;

            // Looks up the connection rows for the ConfigId of the first switch row; the same
            // query is repeated later with the same id for the per-connection loop.
            var tableMqtt = (DataTable)GetConfigConnection(tableMqttConnection.Rows[0]["ConfigId"].ToString());
            if (tableMqtt.Rows.Count < 1)
                return;

            foreach (DataRow row in tableMqtt.Rows)
            {
                var normalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(row["ConfigNormal"].ToString());
                if (IsConnectionEnabled(normalDto))
                    isEnableMqtt = true;
            }

            // With the master switch on but every connection disabled, nothing is written and no
            // library files are copied.
            if (!isEnableMqtt)
                return;

            // Loads every known timestamp format; the list built from it is searched later when
            // each connection picks its timestamp format.
            var tableTimeFormatInfos = (DataTable)GetTimeFormatInfo();

            var timeFormatInfos = new List<TimeFormatInfo>();

            // Each row becomes a TimeFormatInfo; TimeId is parsed as an int and IsSystem as a
            // bool, so a non-numeric TimeId or non-boolean IsSystem fails here.
            foreach (DataRow row in tableTimeFormatInfos.Rows)
            {
                var info = new TimeFormatInfo();
                SetTimeId(info, ParseInt(row["TimeId"].ToString()));
                SetTimeFormatName(info, row["Name"].ToString());
                SetTimeFormatPattern(info, row["TimeFormat"].ToString());
                // Only a TimeZone text equal to "UTC" maps to TimeZoneType.UTC; every other value,
                // including an empty one, falls through to ShanghaiTime.
                if (AreStringsEqual(row["TimeZone"].ToString(), "UTC"))
                    SetTimeZone(info, TimeZoneType.UTC);
                else
                    SetTimeZone(info, TimeZoneType.ShanghaiTime);
                SetIsSystemTime(info, ParseBool(row["IsSystem"].ToString()));
                timeFormatInfos.Add(info);
            }

            // The list is replaced with an empty one right before LoadBuilderData, so any entries
            // the loop below sees come from that call and none are left over from an earlier
            // build.
            monitorPointInfos = new List<MonitorPointBuilderInfo>();
            LoadBuilderData();

            // Collects one monitor record per monitor point, in the same order as
            // monitorPointInfos; it is serialized whole once the loop ends.
            var monitorPointConfigs = new List<IotMqtt.MqttMonitorBuild>();

            foreach (var monitorPointInfo in monitorPointInfos)
            {
                // The point's variable address is resolved first because the device id, station
                // number, register, main address and sub address used below all come from it.
                var addressInfo = FetchAddressInfo(GetVariableAddress2(monitorPointInfo));
                // Finds the device that owns the address; its type drives the station and
                // monitor-type switch and its configuration supplies the serial settings and
                // register tables.
                var device = GetDeviceById(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId2(addressInfo));

                var monitor = new IotMqtt.MqttMonitorBuild();

                // The tag id is stored as a string monitor id, and the description is always
                // written as an empty string.
                int monitorId = GetTagId(monitorPointInfo);
                SetMonitorId(monitor, monitorId.ToString());
                SetMonitorName(monitor, GetMonitorName(monitorPointInfo));
                SetMonitorDescription(monitor, "");
                SetDeviceId(monitor, GetDeviceId2(addressInfo));

                // NotSet gets station number 255 and no monitor type; Serial gets "serial"; TCP,
                // UDP, EthernetIP and OpcUaClient get "ethernet"; OpcDaClient, RemoteDevice and
                // DeviceOpcAgent get only the station number from the address. A device type not
                // listed leaves both fields at their defaults.
                switch (GetDeviceType(device))
                {
                    case DeviceType.NotSet:
                        SetStationNo(monitor, 255);
                        break;
                    case DeviceType.Serial:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        SetMonitorType(monitor, "serial");
                        break;
                    case DeviceType.TCP:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        SetMonitorType(monitor, "ethernet");
                        break;
                    case DeviceType.UDP:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        SetMonitorType(monitor, "ethernet");
                        break;
                    case DeviceType.EthernetIP:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        SetMonitorType(monitor, "ethernet");
                        break;
                    case DeviceType.OpcUaClient:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        SetMonitorType(monitor, "ethernet");
                        break;
                    case DeviceType.OpcDaClient:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        break;
                    case DeviceType.RemoteDevice:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        break;
                    case DeviceType.DeviceOpcAgent:
                        SetStationNo(monitor, GetStationNo(addressInfo));
                        break;
                }

                // Maps the point's DataType to the numeric type code the monitor record carries;
                // Bcd16 and Bcd32 both map to 16. A DataType value not listed leaves the code at
                // the record's default.
                switch (GetDataType(monitorPointInfo))
                {
                    case DataType.Bit:
                        SetDataType(monitor, 1);
                        break;
                    case DataType.Word:
                        SetDataType(monitor, 2);
                        break;
                    case DataType.Int16:
                        SetDataType(monitor, 11);
                        break;
                    case DataType.DWord:
                        SetDataType(monitor, 12);
                        break;
                    case DataType.Int32:
                        SetDataType(monitor, 3);
                        break;
                    case DataType.Float:
                        SetDataType(monitor, 32);
                        break;
                    case DataType.Bcd16:
                        SetDataType(monitor, 16);
                        break;
                    case DataType.Bcd32:
                        SetDataType(monitor, 16);
                        break;
                    case DataType.String:
                        SetDataType(monitor, 30);
                        break;
                    case DataType.Double:
                        SetDataType(monitor, 4);
                        break;
                    case DataType.UInt64:
                        SetDataType(monitor, 14);
                        break;
                    case DataType.Int64:
                        SetDataType(monitor, 5);
                        break;
                    case DataType.Byte:
                        SetDataType(monitor, 15);
                        break;
                    case DataType.Unknown:
                        SetDataType(monitor, 0);
                        break;
                }

                // Only String points get a real encoding code: an encode name that upper-cases to
                // "UNICODE" gives 1 and one that upper-cases to "ASCII" gives 2, so "ascii" also
                // matches. Any other name leaves the encoding untouched, and every non-string
                // point gets 0.
                if (GetDataType(monitorPointInfo) == DataType.String)
                {
                    if (AreStringsEqual(ToUpperText(GetEncode(monitorPointInfo)), "UNICODE"))
                        SetStringEncoding(GetStringSetting(monitor), 1);
                    else if (AreStringsEqual(ToUpperText(GetEncode(monitorPointInfo)), "ASCII"))
                        SetStringEncoding(GetStringSetting(monitor), 2);
                }
                else
                    SetStringEncoding(GetStringSetting(monitor), 0);

                // The high/low byte order flag is copied for every data type, not only for
                // strings.
                if (IsPossibleHighLow(monitorPointInfo))
                    SetStringOrder(GetStringSetting(monitor), true);
                else
                    SetStringOrder(GetStringSetting(monitor), false);

                // String length, register name, main address and sub index are copied for every
                // point; the sub address field is always written as 0u, while the address's own
                // sub address goes to the bit index below.
                SetStringCharCount(GetStringSetting(monitor), GetStringLength(monitorPointInfo));
                SetRegisterName(monitor, GetRegisterName(GetRegister(addressInfo)));
                SetMainAddress(monitor, GetMainAddress(addressInfo));
                SetSubAddress(monitor, 0u);
                SetSubIndex(monitor, GetSubAddressIndex(addressInfo));
                SetUnit(monitor, GetUnit(monitorPointInfo));

                // The dead zone is zero when the text is null or empty, or when the point is a
                // String or Unknown type; otherwise the text is parsed, so "0.5" becomes 0.5m and
                // text that cannot be parsed throws through ParseDecimal.
                if (IsNullOrEmptyText(GetDeadZone(monitorPointInfo)) || GetDataType(monitorPointInfo) == DataType.String || GetDataType(monitorPointInfo) == DataType.Unknown)
                    SetDeadZone(monitor, decimal.Zero);
                else
                    SetDeadZone(monitor, ParseDecimal(GetDeadZone(monitorPointInfo)));

                // The enabled index carries whether the address uses a byte reference, and the bit
                // index carries the address's sub address.
                SetEnabledIndex(monitor, UsesByteReference(addressInfo));
                SetBitIndex(monitor, GetSubAddress(addressInfo));
                // Integer and fraction digit counts are copied as they are from the point and are
                // used with the same values for every data type.
                SetMqttIntegerDigits(monitor, GetMonitorPointIntegerPlace(monitorPointInfo));
                SetMqttFractionDigits(monitor, GetMonitorPointDecimalPlace(monitorPointInfo));

                // Read/write types 0, 1 and 2 map to privilege codes 6, 4 and 2; any other value
                // leaves the privilege unset.
                if (GetMonitorPointReadWriteType(monitorPointInfo) == 0)
                    SetMqttPrivilege(monitor, 6);
                else if (GetMonitorPointReadWriteType(monitorPointInfo) == 1)
                    SetMqttPrivilege(monitor, 4);
                else if (GetMonitorPointReadWriteType(monitorPointInfo) == 2)
                    SetMqttPrivilege(monitor, 2);

                // Conversion type 0 writes transform type 0 only. Type 1 writes transform type 1
                // with the scale's min and max value and min and max proportion, each parsed from
                // the point's text. Type 2 writes transform type 2 with the zoom gain and offset
                // parsed the same way. Other conversion values write no transform type, and any
                // field that fails to parse throws.
                if (GetMonitorPointConversion(monitorPointInfo) == 0)
                    SetValueTransformType(GetMqttValueTransform(monitor), 0);
                else if (GetMonitorPointConversion(monitorPointInfo) == 1)
                {
                    SetValueTransformType(GetMqttValueTransform(monitor), 1);
                    SetScaleMinValue(GetValueTransformScale(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointMinValue(monitorPointInfo)));
                    SetScaleMaxValue(GetValueTransformScale(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointMaxValue(monitorPointInfo)));
                    SetScaleMinProportion(GetValueTransformScale(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointMinProportion(monitorPointInfo)));
                    SetScaleMaxProportion(GetValueTransformScale(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointMaxProportion(monitorPointInfo)));
                }
                else if (GetMonitorPointConversion(monitorPointInfo) == 2)
                {
                    SetValueTransformType(GetMqttValueTransform(monitor), 2);
                    SetZoomGain(GetValueTransformZoom(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointGainValue(monitorPointInfo)));
                    SetZoomOffset(GetValueTransformZoom(GetMqttValueTransform(monitor)),
                        ParseDecimal(GetMonitorPointOffsetValue(monitorPointInfo)));
                }

                // Read once and used both by the serial block and by the register copy below; it
                // can be null, which only the register copy checks.
                var deviceConfiguration = GetDeviceConfiguration(device);

                // Serial devices get the port number looked up by device id. Baud rate, data bits,
                // stop bits, work mode and parity are copied only when the configuration is a
                // SerialPLCConfig; otherwise the serial block holds only the port.
                if (GetDeviceType(device) == DeviceType.Serial)
                {
                    SetSerialPortNo(GetMqttSerial(monitor),
                        GetDevicePortId(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId2(addressInfo)));

                    if (deviceConfiguration is SerialPLCConfig serialPlcConfig)
                    {
                        // Loop485, Full422 and Full485 map to work modes 0, 1 and 2; RS232C and
                        // TTL write nothing, so those devices keep the default work mode.
                        switch (GetSerialSettingWorkMode(GetSerialPlcConfigSetting(serialPlcConfig)))
                        {
                            case CommunicationType.Loop485:
                                SetSerialWorkMode(GetMqttSerial(monitor), 0);
                                break;
                            case CommunicationType.Full422:
                                SetSerialWorkMode(GetMqttSerial(monitor), 1);
                                break;
                            case CommunicationType.Full485:
                                SetSerialWorkMode(GetMqttSerial(monitor), 2);
                                break;
                            case CommunicationType.RS232C:
                                break;
                            case CommunicationType.TTL:
                                break;
                        }

                        // Baud rate, data bits and stop bits are copied from the serial setting
                        // without conversion.
                        SetSerialBaudRate(GetMqttSerial(monitor),
                            GetSerialSettingBaud(GetSerialPlcConfigSetting(serialPlcConfig)));
                        SetSerialDataBits(GetMqttSerial(monitor),
                            GetSerialSettingDataBits(GetSerialPlcConfigSetting(serialPlcConfig)));
                        SetSerialStopBits(GetMqttSerial(monitor),
                            GetSerialSettingStopBits(GetSerialPlcConfigSetting(serialPlcConfig)));

                        // NONE, Odd and Even parity map to 0, 1 and 2; a parity value not listed
                        // here leaves the field at its default.
                        switch (GetSerialSettingParity(GetSerialPlcConfigSetting(serialPlcConfig)))
                        {
                            case ParityType.NONE:
                                SetSerialParity(GetMqttSerial(monitor), 0);
                                break;
                            case ParityType.Odd:
                                SetSerialParity(GetMqttSerial(monitor), 1);
                                break;
                            case ParityType.Even:
                                SetSerialParity(GetMqttSerial(monitor), 2);
                                break;
                        }
                    }
                }

                // Copies the device's register table into the monitor, so the runtime receives the
                // register layout beside each monitor point. PLCConfig is tested first and also
                // sets the PLC id; HMIConfig copies only the registers. The two copy loops map
                // every field the same way, so a change to one has to be made in the other too.
                if (deviceConfiguration != null)
                {
                    if (deviceConfiguration is PLCConfig pLCConfig)
                    {
                        SetMqttPlcId(monitor, GetPlcId(pLCConfig));

                        // Each RegisterInfo becomes one RegistersItem appended to
                        // monitor.registers in table order; a device with many registers repeats
                        // the whole table on every monitor point that uses it.
                        foreach (var singleRegister in pLCConfig.Registers)
                        {
                            var register = new IotMqtt.RegistersItem();

                            SetRegistersItemId(register, GetRegisterInfoId(singleRegister));
                            SetRegistersItemName(register, GetRegisterInfoName(singleRegister));

                            // Address16, Address32 and Address64 map to 2, 4 and 8, and Address8
                            // maps to 0; an unlisted width leaves the item's default.
                            switch (GetRegisterInfoAddressWidth(singleRegister))
                            {
                                case AddressWidthType.Address16:
                                    SetRegistersItemAddressWidth(register, 2);
                                    break;
                                case AddressWidthType.Address32:
                                    SetRegistersItemAddressWidth(register, 4);
                                    break;
                                case AddressWidthType.Address8:
                                    SetRegistersItemAddressWidth(register, 0);
                                    break;
                                case AddressWidthType.Address64:
                                    SetRegistersItemAddressWidth(register, 8);
                                    break;
                            }

                            // The main address width is always written as 0u, while the main
                            // addressing mode and the maximum address come from the register.
                            SetRegistersItemMainAddrWidth(register, 0u);
                            SetRegistersItemMainAddress(register, GetRegisterInfoMainAddressingMode(singleRegister));
                            SetRegistersItemMaxAddress(register, GetRegisterInfoMaxAddress(singleRegister));

                            // Radix enums are written as their numeric base: Dec 10, Hex 16, Oct
                            // 8; the sub type and sub index type below use the same mapping.
                            switch (GetRegisterInfoMainType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemMainType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemMainType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemMainType(register, 8);
                                    break;
                            }

                            switch (GetRegisterInfoSubType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemSubType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemSubType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemSubType(register, 8);
                                    break;
                            }

                            // Any non-zero BigEndian value means big endian; only exactly 0 gives
                            // false.
                            if (GetRegisterInfoBigEndian(singleRegister) == 0)
                                SetRegistersItemBigEndian(register, false);
                            else
                                SetRegistersItemBigEndian(register, true);

                            // Sub-address length, the has-sub-address flag, the sub-index range
                            // and the has-sub-index flag are copied unchanged.
                            SetRegistersItemSubAddressLength(register, GetRegisterInfoSubAddrLen(singleRegister));
                            SetRegistersItemHasSubAddress(register, GetRegisterInfoHasSubAddr(singleRegister));

                            switch (GetRegisterInfoSubIndexType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemSubIndexType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemSubIndexType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemSubIndexType(register, 8);
                                    break;
                            }

                            SetRegistersItemSubIndexMin(register, GetRegisterInfoSubIndexMin(singleRegister));
                            SetRegistersItemSubIndexMax(register, GetRegisterInfoSubIndexMax(singleRegister));
                            SetRegistersItemHasSubIndex(register, GetRegisterInfoHasSubIndex(singleRegister));

                            monitor.registers.Add(register);
                        }
                    }
                    else if (deviceConfiguration is HMIConfig)
                    {
                        // Same field mapping as the PLCConfig branch above, applied to the
                        // HMIConfig's registers.
                        foreach (var singleRegister in (deviceConfiguration as HMIConfig).Registers)
                        {
                            var register = new IotMqtt.RegistersItem();

                            SetRegistersItemId(register, GetRegisterInfoId(singleRegister));
                            SetRegistersItemName(register, GetRegisterInfoName(singleRegister));

                            // Same width mapping as the PLC branch: Address16 to 2, Address32 to
                            // 4, Address8 to 0, Address64 to 8.
                            switch (GetRegisterInfoAddressWidth(singleRegister))
                            {
                                case AddressWidthType.Address16:
                                    SetRegistersItemAddressWidth(register, 2);
                                    break;
                                case AddressWidthType.Address32:
                                    SetRegistersItemAddressWidth(register, 4);
                                    break;
                                case AddressWidthType.Address8:
                                    SetRegistersItemAddressWidth(register, 0);
                                    break;
                                case AddressWidthType.Address64:
                                    SetRegistersItemAddressWidth(register, 8);
                                    break;
                            }

                            SetRegistersItemMainAddrWidth(register, 0u);
                            SetRegistersItemMainAddress(register, GetRegisterInfoMainAddressingMode(singleRegister));
                            SetRegistersItemMaxAddress(register, GetRegisterInfoMaxAddress(singleRegister));

                            // Same radix mapping as the PLC branch for the main type, sub type and
                            // sub index type.
                            switch (GetRegisterInfoMainType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemMainType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemMainType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemMainType(register, 8);
                                    break;
                            }

                            switch (GetRegisterInfoSubType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemSubType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemSubType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemSubType(register, 8);
                                    break;
                            }

                            // Any non-zero BigEndian value is treated as big endian, as in the PLC
                            // branch.
                            if (GetRegisterInfoBigEndian(singleRegister) == 0)
                                SetRegistersItemBigEndian(register, false);
                            else
                                SetRegistersItemBigEndian(register, true);

                            SetRegistersItemSubAddressLength(register, GetRegisterInfoSubAddrLen(singleRegister));
                            SetRegistersItemHasSubAddress(register, GetRegisterInfoHasSubAddr(singleRegister));

                            switch (GetRegisterInfoSubIndexType(singleRegister))
                            {
                                case HexType.Dec:
                                    SetRegistersItemSubIndexType(register, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegistersItemSubIndexType(register, 16);
                                    break;
                                case HexType.Oct:
                                    SetRegistersItemSubIndexType(register, 8);
                                    break;
                            }

                            SetRegistersItemSubIndexMin(register, GetRegisterInfoSubIndexMin(singleRegister));
                            SetRegistersItemSubIndexMax(register, GetRegisterInfoSubIndexMax(singleRegister));
                            SetRegistersItemHasSubIndex(register, GetRegisterInfoHasSubIndex(singleRegister));

                            monitor.registers.Add(register);
                        }
                    }
                }

                // Monitors are added even when the device configuration was null, in which case
                // they carry no registers and no PLC id.
                monitorPointConfigs.Add(monitor);
            }

            // Serialized after the loop, so the file is written even when there are no monitor
            // points.
            var monitorPointContent = SerializeToJson(monitorPointConfigs);

            const string monitorPointFilePath = "monitorPointConfigs-v1.1.json";
            // The output folder is the converted source path plus "MqttServerConfigs"; it is
            // created on first use and shared with the mqttconfig file written later.
            var serverConfigDir = CombinePaths(PathToString(ConvertValue(PathToString(GetSourceValue(buildContext)))), "MqttServerConfigs");
            if (!DirectoryExists(serverConfigDir))
                CreateDirectory(serverConfigDir);
            var monitorPointFile = CombinePaths(serverConfigDir, monitorPointFilePath);

            // UTF8Encoding(false) writes no byte order mark, and FileMode.Create truncates a file
            // left by an earlier build instead of appending to it.
            UTF8Encoding utf8 = new UTF8Encoding(false);
            using (FileStream fileStream = new FileStream((string)monitorPointFile, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, utf8))
                {
                    WriteLine2(streamWriter, monitorPointContent);
                }
            }

            // Re-reads the connection rows with the same ConfigId used for the enabled check
            // above; configId is also passed to FetchDataConfiguration for every connection.
            string configId = tableMqttConnection.Rows[0]["ConfigId"].ToString();

            var tableMqttConfig = (DataTable)GetConfigConnection(configId);

            // With no connection rows the mqttconfig file is not written, but the library copy
            // after this block still runs.
            if (tableMqttConfig.Rows.Count > 0)
            {
                var configs = new List<IotMqttConfiguration>();

                // Each enabled connection row becomes one IotMqttConfiguration; disabled rows are
                // skipped and leave no entry, so list positions do not follow row positions.
                foreach (DataRow row in tableMqttConfig.Rows)
                {
                    var connectionFilter = new ConnectionConfigFilter();
                    // The row Id is kept because the items-config and data-configuration queries
                    // for this connection are keyed by it.
                    int id = ParseInt(row["Id"].ToString());
                    connectionFilter.connectionConfigNormalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(row["ConfigNormal"].ToString());

                    if (!IsConnectionEnabled(connectionFilter.connectionConfigNormalDto))
                        continue;

                    var normalDto = connectionFilter.connectionConfigNormalDto;
                    var timeFormatFilter = new TimeFormatFilter();

                    // Paired with the marker logged at the end of the loop body, so each enabled
                    // connection is logged once at start and once at finish; skipped rows log
                    // nothing.
                    StartPerfLog("mqtt编译", 0);

                    var config = new IotMqttConfiguration();
                    var serverConfig = new Server_config();

                    // Basic server fields: the name comes from the connection file name, the
                    // platform is the proxy platform enum name lower-cased, and the port is parsed
                    // as an int, so a non-numeric port throws.
                    SetServerConfigName(serverConfig, GetConnectionFileName(normalDto));
                    var monitorMqttVersion = GetConnectionProxyPlatform(normalDto);
                    SetServerConfigPlatform(serverConfig, ToLowerText(monitorMqttVersion.ToString()));
                    SetServerConfigUrl(serverConfig, GetConnectionIp(normalDto));
                    SetServerConfigPort(serverConfig, ParseInt(GetConnectionPort(normalDto)));
                    SetServerConfigClientId(serverConfig, GetConnectionDeviceId(normalDto));

                    // Version31 writes "3.1" and Version311 writes "3.1.1"; any other MQTT version
                    // leaves the field unset.
                    switch (GetConnectionMqttVersion(normalDto))
                    {
                        case MqttVersionTypeDto.Version31:
                            SetServerConfigMqttVersion(serverConfig, "3.1");
                            break;
                        case MqttVersionTypeDto.Version311:
                            SetServerConfigMqttVersion(serverConfig, "3.1.1");
                            break;
                    }

                    // Keep-alive is stored as text in the DTO and parsed here.
                    SetServerConfigKeepAlive(serverConfig, ParseInt(GetConnectionKeepAlive(normalDto)));

                    // Interval mode writes "interval" with the cycle time in milliseconds, so a
                    // cycle of "3" in seconds becomes 3000 and "3" in ms stays 3. Change mode
                    // writes "change" with a fixed interval of 5000. Trigger mode writes
                    // "valueChanged" with interval 0 and the item id of the first monitor point
                    // matching this connection's filter as the trigger variable. The variable is
                    // set to null in the first two modes and, in trigger mode, stays unset when no
                    // point matches.
                    switch (GetConnectionPushMethod(normalDto))
                    {
                        case PushCycleTypeDto.Interval:
                            SetServerConfigPubMode(serverConfig, "interval");
                            SetServerConfigVariable(serverConfig, null);

                            switch (GetConnectionTimiUnit(normalDto))
                            {
                                case TimiUnitTypeDto.S:
                                    SetPubInterval(serverConfig, ParseInt(GetConnectionPushCycleTime(normalDto)) * 1000);
                                    break;
                                case TimiUnitTypeDto.Ms:
                                    SetPubInterval(serverConfig, ParseInt(GetConnectionPushCycleTime(normalDto)));
                                    break;
                            }

                            break;
                        case PushCycleTypeDto.Change:
                            SetServerConfigPubMode(serverConfig, "change");
                            SetPubInterval(serverConfig, 5000);
                            SetServerConfigVariable(serverConfig, null);
                            break;
                        case PushCycleTypeDto.Trigger:
                            SetServerConfigPubMode(serverConfig, "valueChanged");
                            SetPubInterval(serverConfig, 0);

                            // The filter already holds this row's ConnectionConfigNormalDto, so
                            // MatchesConnectionConfig compares monitor points against this
                            // connection only.
                            var triggerConfig = monitorPointInfos.FirstOrDefault(connectionFilter.MatchesConnectionConfig);

                            if (triggerConfig != null)
                                SetServerConfigVariable(serverConfig, GetItemId(triggerConfig));
                            break;
                    }

                    // A Constant client id keeps the DTO's device id and has no register. A
                    // Variable client id blanks the id string and, only when the variable's device
                    // type is NotSet, reads the id from a register block. The register count is
                    // the maximum string length rounded up to even and halved, so 7 gives 4 and 10
                    // gives 5. For other device types client_id_reg stays null.
                    switch (GetVariableType(normalDto))
                    {
                        case VariableTypeDto.Constant:
                            SetClientIdType(serverConfig, 0);
                            SetClientIdReg(serverConfig, null);
                            break;
                        case VariableTypeDto.Variable:
                            SetClientIdType(serverConfig, 1);
                            SetClientIdReg(serverConfig, null);
                            SetServerConfigClientId(serverConfig, "");
                            var variableType = FetchAddressInfo(GetVariableTypeAddress(normalDto));
                            switch (GetDeviceType(GetDeviceById(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId2(variableType))))
                            {
                                case DeviceType.NotSet:
                                    SetClientIdType(serverConfig, 1);
                                    SetClientIdReg(serverConfig, new Client_d_reg());
                                    SetRegType(GetClientIdReg(serverConfig), GetRegName(variableType));
                                    SetAddr(GetClientIdReg(serverConfig), GetMainAddress(variableType));
                                    var memorySize = GetMaxStringLength(normalDto);
                                    if (memorySize % 2 != 0)
                                        memorySize++;
                                    memorySize /= 2;
                                    SetRegCount(GetClientIdReg(serverConfig), memorySize);
                                    break;
                            }

                            break;
                    }

                    // The authentication flag is always written; username and password are copied
                    // only when it is on, otherwise they keep their defaults.
                    SetWithAuthen(serverConfig, GetAuthenticationFlag(normalDto));
                    if (GetAuthenticationFlag(normalDto))
                    {
                        SetUsername(serverConfig, GetUserName(normalDto));
                        SetPassword(serverConfig, GetPassword(normalDto));
                    }

                    // TCP writes "raw_tcp" and blanks the three certificate fields. TCP_SSL writes
                    // "secure_tcp" and looks under <source>/iotmqtt/<connection id>/<guid> for the
                    // CA, client certificate and key files, skipping any whose Guid is empty. Any
                    // other connect method leaves the type and certificate fields unset.
                    switch (GetConnectMethod(normalDto))
                    {
                        case ConnectTypeDto.TCP:
                            SetConnectionType(serverConfig, "raw_tcp");
                            SetClientCrt(serverConfig, "");
                            SetCaCrt(serverConfig, "");
                            SetClientKey(serverConfig, "");
                            break;
                        case ConnectTypeDto.TCP_SSL:
                            SetConnectionType(serverConfig, "secure_tcp");

                            string certPath = (string)CombinePaths(PathToString(GetSourceValue(buildContext)),
                                "iotmqtt", GetId(normalDto).ToString());

                            // Every file whose lower-cased extension is ".crt" overwrites the
                            // field, so when a folder holds several the one listed last by
                            // ListFiles wins; a folder with none leaves the field unset.
                            if (IsGuidDifferent(GetCaSecure(normalDto), Guid.Empty))
                            {
                                var fileDir = CombinePaths(certPath, GetCaSecure(normalDto).ToString());
                                var fileDirList = (string[])ListFiles(fileDir);
                                for (int k = 0; k < fileDirList.Length; k++)
                                {
                                    var filePath = fileDirList[k];
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(filePath)), ".crt"))
                                        SetCaCrt(serverConfig, ToStringOrEmpty(filePath));
                                }
                            }

                            // Same folder scan as the CA block, filling the client certificate
                            // field.
                            if (IsGuidDifferent(GetClientSecure(normalDto), Guid.Empty))
                            {
                                var fileDir = CombinePaths(certPath, GetClientSecure(normalDto).ToString());
                                var fileDirList = (string[])ListFiles(fileDir);
                                for (int k = 0; k < fileDirList.Length; k++)
                                {
                                    var filePath = fileDirList[k];
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(filePath)), ".crt"))
                                        SetClientCrt(serverConfig, ToStringOrEmpty(filePath));
                                }
                            }

                            // Same folder scan for the key Guid, using the same ".crt" extension
                            // test, filling the client key field.
                            if (IsGuidDifferent(GetSecretKey(normalDto), Guid.Empty))
                            {
                                var fileDir = CombinePaths(certPath, GetSecretKey(normalDto).ToString());
                                var fileDirList = (string[])ListFiles(fileDir);
                                for (int k = 0; k < fileDirList.Length; k++)
                                {
                                    var filePath = fileDirList[k];
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(filePath)), ".crt"))
                                        SetClientKey(serverConfig, ToStringOrEmpty(filePath));
                                }
                            }

                            break;
                    }

                    SetOfflineCaching(serverConfig, GetOfflineCacheEnabled(normalDto));

                    // Storage local, SD and USB become "local", "sd" and "usb"; another value
                    // leaves the store unset.
                    switch (GetMqttStorage(normalDto))
                    {
                        case MqttStorageTypeDto.local:
                            SetStore(serverConfig, "local");
                            break;
                        case MqttStorageTypeDto.SD:
                            SetStore(serverConfig, "sd");
                            break;
                        case MqttStorageTypeDto.USB:
                            SetStore(serverConfig, "usb");
                            break;
                    }

                    SetOfflineCaching(serverConfig, GetOfflineCacheEnabled(normalDto));

                    // Reporting and sampling intervals are parsed into the cache fields only when
                    // offline caching is on; otherwise both are nulled so no earlier value
                    // remains.
                    if (GetOfflineCacheEnabled(normalDto))
                    {
                        serverConfig.cache_time = ParseInt(GetReportingInterval(normalDto));
                        serverConfig.cache_get_time = ParseInt(GetSamplingInterval(normalDto));
                    }
                    else
                    {
                        serverConfig.cache_time = null;
                        serverConfig.cache_get_time = null;
                    }

                    // Each connection gets its own CompressInfo; the compress type is set to
                    // "brotli" only when compression is enabled and is otherwise left unset.
                    SetCompressInfo(serverConfig, new CompressInfo());

                    SetCompress(GetCompressInfo(serverConfig), GetCompressEnabled(normalDto));
                    if (GetCompress(GetCompressInfo(serverConfig)))
                        SetCompressType(GetCompressInfo(serverConfig), "brotli");

                    SetServerConfig(config, serverConfig);

                    // Chooses the timestamp format in three cases: no time-format DTO uses the
                    // entry matched by MatchesSystemEntry, a DTO with an empty collection uses
                    // MatchesSystemEntryAgain, and otherwise the entry matching this connection's
                    // DTO is used. Each case writes the pattern and maps UTC to "utc" and
                    // ShanghaiTime to "asia/shanghai".
                    timeFormatFilter.timeFormatDto = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(row["ConfigTimeFormat"].ToString());

                    Timestamp_format timestamp_Format = new Timestamp_format();
                    if (timeFormatFilter.timeFormatDto == null)
                    {
                        var timeFormatInfo =
                            timeFormatInfos.FirstOrDefault(TimeFormatPredicates.DefaultInstance.MatchesSystemEntry);
                        SetTimeFormat(timestamp_Format, GetTimeFormat(timeFormatInfo));

                        switch (GetTimeZone(timeFormatInfo))
                        {
                            case TimeZoneType.UTC:
                                SetTimeZone(timestamp_Format, "utc");
                                break;
                            case TimeZoneType.ShanghaiTime:
                                SetTimeZone(timestamp_Format, "asia/shanghai");
                                break;
                        }
                    }
                    else if (GetListCount(timeFormatFilter.timeFormatDto.TimeFormatInfoCollectionDtos) < 1)
                    {
                        var timeFormatInfo =
                            timeFormatInfos.FirstOrDefault(TimeFormatPredicates.DefaultInstance.MatchesSystemEntryAgain);
                        SetTimeFormat(timestamp_Format, GetTimeFormat(timeFormatInfo));

                        switch (GetTimeZone(timeFormatInfo))
                        {
                            case TimeZoneType.UTC:
                                SetTimeZone(timestamp_Format, "utc");
                                break;
                            case TimeZoneType.ShanghaiTime:
                                SetTimeZone(timestamp_Format, "asia/shanghai");
                                break;
                        }
                    }
                    else
                    {
                        var timeFormatInfo =
                            timeFormatInfos.FirstOrDefault(timeFormatFilter.MatchesTimeFormat);
                        SetTimeFormat(timestamp_Format, GetTimeFormat(timeFormatInfo));

                        switch (GetTimeZone(timeFormatInfo))
                        {
                            case TimeZoneType.UTC:
                                SetTimeZone(timestamp_Format, "utc");
                                break;
                            case TimeZoneType.ShanghaiTime:
                                SetTimeZone(timestamp_Format, "asia/shanghai");
                                break;
                        }
                    }

                    // The timestamp format is stored after the server config, and both are set on
                    // the same configuration object.
                    SetTimestampFormat(config, timestamp_Format);

                    var timeConfigs = new List<Items_configItem>();

                    // Item formats for this connection come from FetchBinationType keyed by the
                    // row Id; each row supplies an integer Id and its Format text unchanged.
                    foreach (DataRow row2 in ((DataTable)FetchBinationType(id)).Rows)
                    {
                        Items_configItem itemsConfig;

                        itemsConfig = new Items_configItem();

                        SetConfigItemId(itemsConfig, ParseInt(row2["Id"].ToString()));

                        SetItemFormat(itemsConfig, row2["Format"].ToString());

                        timeConfigs.Add(itemsConfig);
                    }

                    config.items_config = timeConfigs;

                    // k1 numbers this connection's functions from 1 and restarts at 1 for each
                    // connection, giving keys such as function_1 and function_2.
                    var monitorConfigs = (DataTable)FetchDataConfiguration(configId, id.ToString());
                    int k1 = 0;

                    var functionstrBuilder = new StringBuilder();

                    foreach (DataRow row1 in monitorConfigs.Rows)
                    {
                        var dataConfigFilter = new DataConfigFilter();
                        k1++;

                        int dataConfigId = ParseInt(row1["Id"].ToString());
                        dataConfigFilter.dataConfigure = JsonConvert.DeserializeObject<DataConfigureNormalDto>(row1["DataConfigNormal"].ToString());
                        var dataConfigure = dataConfigFilter.dataConfigure;

                        // Publish maps to "PushMonitorData" and Subscribe to "WriteItem"; any
                        // other function type keeps an empty name.
                        string functionName = "";
                        var functionType = GetFunctionType(dataConfigure);
                        if (functionType == FunctionTypeDto.Publish)
                            functionName = "PushMonitorData";
                        else if (functionType == FunctionTypeDto.Subscribe)
                            functionName = "WriteItem";

                        string pubJson = null;
                        string subJson = null;

                        // Only Publish takes the publish path; every other function type,
                        // including ones without a name, goes to the subscribe lookup.
                        if (GetFunctionType(dataConfigure) == FunctionTypeDto.Publish)
                        {
                            // Only the first publish row is used; with none, pubJson stays null
                            // and the function is written with an empty "pub":{} object.
                            var tablePublish = (DataTable)FetchPublishByDataConfigId(dataConfigId);
                            if (tablePublish.Rows.Count > 0)
                            {
                                var publishRow = tablePublish.Rows[0];
                                string topic = publishRow["Topic"].ToString();
                                bool isRetain = ParseBool(publishRow["IsRetain"].ToString());
                                var publishModels = JsonConvert.DeserializeObject<List<PublishModelData>>(publishRow["ConfigPublishData"].ToString());

                                // The format text is built by the model helpers and then patched
                                // as text: "}{" becomes "},{" so adjacent objects are
                                // comma-separated, and "],}" becomes "]}" to drop a comma before a
                                // closing brace. A trailing comma is trimmed when the fragment is
                                // embedded below.
                                var formatBuilder = new StringBuilder();
                                NormalizePublishTypes(publishModels);
                                AppendModelJson(publishModels, 0, formatBuilder);
                                if (ContainsText(formatBuilder.ToString(), "}{"))
                                    ReplaceInBuilder(formatBuilder, "}{", "},{");
                                if (ContainsText(TrimText(formatBuilder.ToString()), "],}"))
                                    ReplaceInBuilder(formatBuilder, "],}", "]}");

                                string topicReg = null;
                                int topicType = 0;

                                // Converts the string length to a register count by rounding up to
                                // even and halving, so 9 gives 5 and 8 gives 4.
                                int maxStringLength = ParseInt(publishRow["MaxStringLength"].ToString());
                                if (maxStringLength % 2 != 0)
                                    maxStringLength++;
                                maxStringLength /= 2;

                                // Any variable type other than "Constant" sets topic_type 1 and
                                // blanks the fixed topic; a reg_type/addr/nRegs object is built
                                // only when the address DTO is present and its device type is
                                // NotSet, otherwise topicReg stays null.
                                if (!AreStringsEqual(publishRow["VariableType"].ToString(), "Constant"))
                                {
                                    topicType = 1;
                                    topic = "";
                                    var variableAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(publishRow["VariableTypeAddress"].ToString());
                                    if (variableAddressDto != null)
                                    {
                                        var variableAddress = FetchAddressInfo(variableAddressDto);
                                        if (GetDeviceType(GetDeviceById(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId(variableAddressDto))) == DeviceType.NotSet)
                                        {
                                            topicReg = "{\"reg_type\":\"" + GetRegName(variableAddress) + "\",\"addr\":" +
                                                       GetMainAddress(variableAddress) + ",\"nRegs\":" + maxStringLength + "}";
                                        }
                                    }
                                }

                                string cacheTopic = null;
                                int cacheTopicType = 0;
                                string cacheTopicReg = null;

                                // Cache topic fields are filled only when offline caching is on;
                                // otherwise cacheTopic stays null and appears inside its quotes as
                                // "cache_topic":"".
                                if (GetOfflineCacheEnabled(normalDto))
                                {
                                    cacheTopic = publishRow["CacheTopic"].ToString();

                                    // The cache string length is turned into a register count the
                                    // same way, rounding up to even and halving.
                                    int cacheMaxStringLength = ParseInt(publishRow["CacheMaxStringLength"].ToString());
                                    if (cacheMaxStringLength % 2 != 0)
                                        cacheMaxStringLength++;
                                    cacheMaxStringLength /= 2;

                                    // A non-"Constant" cache variable type follows the same rule
                                    // as the main topic: type 1, blank topic, and a register
                                    // object only for a NotSet device.
                                    if (!AreStringsEqual(publishRow["CacheVariableType"].ToString(), "Constant"))
                                    {
                                        cacheTopicType = 1;
                                        cacheTopic = "";
                                        var cacheAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(publishRow["CacheVariableTypeAddress"].ToString());
                                        if (cacheAddressDto != null)
                                        {
                                            var cacheAddress = FetchAddressInfo(cacheAddressDto);
                                            if (GetDeviceType(GetDeviceById(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId(cacheAddressDto))) == DeviceType.NotSet)
                                            {
                                                cacheTopicReg = "{\"reg_type\":\"" + GetRegName(cacheAddress) + "\",\"addr\":" +
                                                                GetMainAddress(cacheAddress) + ",\"nRegs\":" + cacheMaxStringLength + "}";
                                            }
                                        }
                                    }
                                }

                                // Builds the publish fragment without outer braces; it is wrapped
                                // in "pub":{...} when the function entry is assembled. The retain
                                // flag is written lower-cased so it reads as a JSON boolean, and
                                // bool_flag is always 0.
                                pubJson = "\"topic\":\"" + topic + "\",\"topic_type\":" + topicType +
                                          ",\"topic_reg\":" + topicReg +
                                          ",\"cache_topic\":\"" + cacheTopic + "\",\"cache_topic_type\":" + cacheTopicType +
                                          ",\"cache_topic_reg\":" + cacheTopicReg +
                                          ",\"retained\":" + ToLowerText(isRetain.ToString()) +
                                          ",\"bool_flag\":0,\"format\":{" + TrimEndChars(formatBuilder.ToString(), new[] { ',' }) + "}";
                            }
                        }
                        else
                        {
                            // Subscribe functions use the first subscribe row only; with none,
                            // subJson stays null and "sub":{} is written empty.
                            var tableSubscribe = (DataTable)FetchSubscribeByDataConfigId(dataConfigId);
                            if (tableSubscribe.Rows.Count > 0)
                            {
                                var subscribeRow = tableSubscribe.Rows[0];
                                string topic = subscribeRow["Topic"].ToString();
                                var subscribeModels = JsonConvert.DeserializeObject<List<PublishModelData>>(subscribeRow["ConfigSubscribeData"].ToString());

                                // The same text patches and trailing-comma trim as the publish
                                // format are applied to the subscribe format.
                                var formatBuilder = new StringBuilder();
                                NormalizeSubscribeTypes(subscribeModels);
                                AppendPublishModels(subscribeModels, 0, formatBuilder);
                                if (ContainsText(formatBuilder.ToString(), "}{"))
                                    ReplaceInBuilder(formatBuilder, "}{", "},{");
                                if (ContainsText(TrimText(formatBuilder.ToString()), "],}"))
                                    ReplaceInBuilder(formatBuilder, "],}", "]}");

                                string topicReg = null;
                                int topicType = 0;

                                // Same string-length to register-count rounding as the publish
                                // topic.
                                int maxStringLength = ParseInt(subscribeRow["MaxStringLength"].ToString());
                                if (maxStringLength % 2 != 0)
                                    maxStringLength++;
                                maxStringLength /= 2;

                                // Same variable-topic rule as publish: a non-"Constant" type
                                // blanks the topic, sets type 1 and builds a register object only
                                // for a NotSet device.
                                if (!AreStringsEqual(subscribeRow["VariableType"].ToString(), "Constant"))
                                {
                                    topicType = 1;
                                    topic = "";
                                    var variableAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(subscribeRow["VariableTypeAddress"].ToString());
                                    if (variableAddressDto != null)
                                    {
                                        var variableAddress = FetchAddressInfo(variableAddressDto);
                                        if (GetDeviceType(GetDeviceById(GetDeviceService(GetDeviceManager(hmiProject)), GetDeviceId(variableAddressDto))) == DeviceType.NotSet)
                                        {
                                            topicReg = "{\"reg_type\":\"" + GetRegName(variableAddress) + "\",\"addr\":" +
                                                       GetMainAddress(variableAddress) + ",\"nRegs\":" + maxStringLength + "}";
                                        }
                                    }
                                }

                                // The subscribe fragment carries only the topic, its type, its
                                // register and the format; it has no retain or cache fields.
                                subJson = "\"topic\":\"" + topic + "\",\"topic_type\":" + topicType +
                                          ",\"topic_reg\":" + topicReg +
                                          ",\"format\":{" + TrimEndChars(formatBuilder.ToString(), new[] { ',' }) + "}";
                            }
                        }

                        // pubWay starts as the text "null" so that, when no per-function push
                        // strategy applies, the emitted JSON holds a literal null for pub_way.
                        string pubMode = "";
                        int pubInterval = 0;
                        string triggerVariable = "";
                        string pubWay = "null";

                        // pub_way is only filled for publish functions with their own push
                        // strategy. Otherwise it is written as null.
                        if (GetFunctionType(dataConfigure) == FunctionTypeDto.Publish && GetPushStrategy(dataConfigure))
                        {
                            // Interval turns the cycle into milliseconds, so "2" seconds gives
                            // 2000. Change uses a fixed 5000. Trigger takes the item id of the
                            // first monitor point matching this data configuration, or an empty
                            // variable string when none matches. A push cycle type not listed
                            // leaves pubWay as "null".
                            switch (GetPushCycleType(dataConfigure))
                            {
                                case PushCycleTypeDto.Interval:
                                    pubMode = "interval";
                                    switch (GetTimeUnitType(dataConfigure))
                                    {
                                        case TimiUnitTypeDto.S:
                                            pubInterval = ParseInt(GetPushCycleTime(dataConfigure)) * 1000;
                                            break;
                                        case TimiUnitTypeDto.Ms:
                                            pubInterval = ParseInt(GetPushCycleTime(dataConfigure));
                                            break;
                                    }

                                    pubWay = "{\"pub_mode\":\"" + pubMode + "\",\"pub_interval\":" + pubInterval + "}";
                                    break;
                                case PushCycleTypeDto.Change:
                                    pubMode = "change";
                                    pubWay = "{\"pub_mode\":\"" + pubMode + "\",\"pub_interval\": 5000}";
                                    break;
                                case PushCycleTypeDto.Trigger:
                                    pubMode = "valueChanged";
                                    var triggerInfo = monitorPointInfos.FirstOrDefault(dataConfigFilter.MatchesDataConfig);
                                    if (triggerInfo != null)
                                        triggerVariable = (string)GetItemId(triggerInfo);
                                    pubWay = "{\"pub_mode\":\"" + pubMode + "\",\"variable\": \"" + triggerVariable + "\"}";
                                    break;
                            }
                        }

                        // Each entry ends with a comma that is trimmed after the loop. collect_way
                        // is always interval with a 5000 cycle, and server_mark is the data
                        // configuration's description inserted as it is.
                        string functionJson = "\"function_" + k1 + "\":{\"function\":\"" + functionName +
                                              "\",\"server_mark\":\"" + GetConfigDescription(dataConfigure) +
                                              "\",\"pub_way\":" + pubWay +
                                              ",\"collect_way\":{\"collect_model\": \"interval\", \"collect_cycle\": 5000},\"pub\":{" +
                                              pubJson + "},\"sub\":{" + subJson + "}},";

                        AppendText(functionstrBuilder, functionJson);
                    }

                    // Wraps the entries in braces after removing the last comma, so two functions
                    // give {"function_1":{...},"function_2":{...}} and no functions give {}.
                    // Parsing the text back into a dynamic value makes the serializer write it as
                    // a nested object, not as a quoted string.
                    config.function_config =
                        ConcatThreeStrings("{", TrimEndChars(functionstrBuilder.ToString(), new[] { ',' }), "}");
                    config.function_config =
                        JsonConvert.DeserializeObject<dynamic>(config.function_config);

                    // Only enabled connections reach this point, so configs may hold fewer entries
                    // than there are rows.
                    configs.Add(config);

                    StartPerfLog("mqtt编译完成", 0);
                }

                // Written to the same MqttServerConfigs folder as the monitor-point file, also
                // without a BOM and truncating any earlier file.
                var content = SerializeToJson(configs);

                string mqttFilePath = "mqttconfig-v1.1.json";
                var mqttPath = CombinePaths(PathToString(ConvertValue(PathToString(GetSourceValue(buildContext)))), "MqttServerConfigs");
                if (!DirectoryExists(mqttPath))
                    CreateDirectory(mqttPath);
                var mqttFilePath1 = CombinePaths(mqttPath, mqttFilePath);
                UTF8Encoding utf81 = new UTF8Encoding(false);
                using (FileStream fileStream = new FileStream((string)mqttFilePath1, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, utf81))
                    {
                        WriteLine2(streamWriter, content);
                    }
                }
            }

            // The device model picks the library folder: "c200s", "h500s" and "fboxss" use A7,
            // while "a8", "a53", "fbox" and "lite" use A8. Any other model returns before copying,
            // after the Lib output folder has already been created.
            string deviceModel = (string)GetDeviceModelName();

            string libPath = (string)CombinePaths(PathToString(ConvertValue(PathToString(GetSourceValue(buildContext)))), "Lib");
            if (!DirectoryExists(libPath))
                CreateDirectory(libPath);

            string sourceLibPath;
            if (EqualsText(deviceModel, "c200s") || EqualsText(deviceModel, "h500s") || EqualsText(deviceModel, "fboxss"))
                sourceLibPath = (string)CombinePaths(PathToString(GetLibDirectory()), "A7");
            else if (EqualsText(deviceModel, "a8") || EqualsText(deviceModel, "a53") || EqualsText(deviceModel, "fbox") || EqualsText(deviceModel, "lite"))
                sourceLibPath = (string)CombinePaths(PathToString(GetLibDirectory()), "A8");
            else
                return;

            // A missing source library folder ends the build quietly with the empty Lib folder
            // left in place.
            if (!DirectoryExists(sourceLibPath))
                return;

            // CombineAllPaths gets a single element, so the target is the same Lib folder created
            // above and the existence check normally finds it already there.
            var targetLibPath = CombineAllPaths(new string[] { libPath });
            if (!DirectoryExists(targetLibPath))
                CreateDirectory(targetLibPath);

            // Every file ListFiles returns is copied under its own file name with overwrite set to
            // true, so files from an earlier build are replaced.
            var files = (string[])ListFiles(sourceLibPath);
            for (int k = 0; k < files.Length; k++)
            {
                var childPath = files[k];
                CopyFile(childPath, CombinePaths(targetLibPath, GetFileNameOnly(childPath)), true);
            }
        }
    }
}
