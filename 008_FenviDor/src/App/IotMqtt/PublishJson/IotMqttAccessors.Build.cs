/*
 * Turns the project's MQTT settings into JSON files for the device at build time, and then copies
 * a runtime library folder. Build reads the MQTT enable flag and connection rows, and returns
 * early when MQTT is off or no connection is enabled. It then maps each monitor point into a
 * MqttMonitorBuild record and writes the records to monitorPointConfigs-v1.1.json in a
 * MqttServerConfigs folder. Next it maps each enabled connection into an IotMqttConfiguration,
 * with a function_config object assembled as JSON text, and writes mqttconfig-v1.1.json. The
 * fields userState and monitorPoints are filled here and read by helpers, and the monitorPoints
 * list also serves the value-changed push lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Build.IotMqttBuilder.IotMqtt;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using DeviceType = FenviDor.Hmi.Device.Configuration.DeviceType;

namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {
        /// <summary>
        /// Runs as one pass with several early returns. An empty config table, MQTT switched off,
        /// no connection rows, or no enabled connection each end the build before any file is
        /// written and before the Lib copy. Once past those checks, the monitor file, the
        /// connection file and the Lib copy follow in that order. The project mark checks near the
        /// end can still return before anything is copied, and by then both JSON files already
        /// exist.
        /// </summary>
        public void Build([NotNull] IBuildContext buildContext)
        {
            // Fills the userState field from a snapshot of the build context's services, so the
            // value exists before GetPrinterInfo receives it and before later helpers run.
            userState = GetModel(CallSnapshot(GetServices(buildContext)));
            GetPrinterInfo(userState);
            // Only the first row of this table is read, both for IsEnableMqtt and for ConfigId. If
            // the table has no rows, nothing at all is produced, including the Lib copy at the
            // end.
            var configTable = (DataTable)GetIotMqttConfigManager();
            if (configTable.Rows.Count <= 0)
                return;
            var project = (IHmiProject)GetCurrentProject(GetProjectService());
            // The flag is stored as text and parsed. A false value returns before the usage flag
            // is set, so a project with MQTT switched off records no MQTT usage.
            if (!ParseBool(configTable.Rows[0]["IsEnableMqtt"].ToString()))
                return;
            // Set as soon as MQTT is enabled, so the usage is recorded even when the
            // enabled-connection check below ends the build early.
            SetUsageInfoFeatureFlag(0, true);

            // This first pass over the connection rows only decides whether at least one
            // connection is enabled. The same rows are fetched and deserialized again when the
            // per-connection configurations are built.
            bool hasEnabledConnection = false;
            var connectionTable = (DataTable)FetchMqttConnectionConfig(configTable.Rows[0]["ConfigId"].ToString());
            if (connectionTable.Rows.Count < 1)
                return;
            foreach (DataRow row in connectionTable.Rows)
            {
                FetchMqttConnectionById(ParseInt(row["Id"].ToString()));
                // Each row's ConfigNormal column holds JSON for a ConnectionConfigNormalDto. The
                // loop does not stop at the first enabled connection. It still visits every row,
                // but one enabled row is enough to continue.
                if (IsConnectionEnabled(JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(row["ConfigNormal"].ToString())))
                {
                    hasEnabledConnection = true;
                }
            }
            if (!hasEnabledConnection)
                return;

            // The time formats are loaded once, before any connection is processed. Each
            // connection then picks its timestamp format from this shared list.
            var timeFormatTable = (DataTable)FetchTimeFormatInfo();
            var timeFormatInfos = new List<TimeFormatInfo>();
            foreach (DataRow timeDt in timeFormatTable.Rows)
            {
                // Each row becomes one TimeFormatInfo. The id, name, pattern and IsSystem columns
                // are copied, and the IsSystem text is parsed into a bool.
                var timeFormatInfo = (TimeFormatInfo)CreateTimeFormatChild();
                SetTimeFormatId(timeFormatInfo, ParseInt(timeDt["TimeId"].ToString()));
                SetTimeFormatName(timeFormatInfo, timeDt["Name"].ToString());
                SetTimeFormatPattern(timeFormatInfo, timeDt["TimeFormat"].ToString());
                // Only a TimeZone value that compares equal to "UTC" maps to UTC. Any other value,
                // including an empty one, falls to Shanghai, so there are exactly two possible
                // zones.
                if (AreStringsEqual(timeDt["TimeZone"].ToString(), "UTC"))
                {
                    SetTimeFormatZone(timeFormatInfo, TimeZoneType.UTC);
                }
                else
                {
                    SetTimeFormatZone(timeFormatInfo, TimeZoneType.Shanghai);
                }
                SetTimeFormatIsSystem(timeFormatInfo, ParseBool(timeDt["IsSystem"].ToString()));
                timeFormatInfos.Add(timeFormatInfo);
            }

            // The field is reset to an empty list and then filled by LoadConfigurationData. The
            // value-changed push settings for connections and for data configurations search this
            // same list later, so it must be loaded before those loops run.
            monitorPoints = new List<MonitorPointBuilderInfo>();
            LoadConfigurationData();
            var mqttMonitorBuilds = new List<MqttMonitorBuild>();
            foreach (var monitorPoint in monitorPoints)
            {
                // The point's variable address is resolved to an AddressInfo, and its device id is
                // used to look up the project device. The lookup can return null when no device
                // has that id, and then the PLC configuration check just below is skipped.
                var address = (AddressInfo)FetchAddressInfoChild(GetVariableAddress(monitorPoint));
                var device = (IDevice)FindDeviceById(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId2(address));
                if (device != null)
                {
                    var realMonitorDeviceConfig = (IDeviceConfiguration)GetDeviceConfiguration(device);
                    // The null check and the PLCConfig type test both guard the cast. A device
                    // with any other configuration type skips this step.
                    if (realMonitorDeviceConfig != null && realMonitorDeviceConfig is PLCConfig)
                    {
                        GetPlcConfigId(realMonitorDeviceConfig as PLCConfig);
                    }
                }

                // One record is built for every monitor point, whether or not a device was found.
                // The id is the point's tag id as text, and the description is always empty.
                var itemMqttMonitor = new MqttMonitorBuild();
                SetMonitorBuildId(itemMqttMonitor, GetMonitorTagId(monitorPoint).ToString());
                SetMonitorBuildName(itemMqttMonitor, GetMonitorPointName(monitorPoint));
                SetMonitorBuildDescription(itemMqttMonitor, "");
                SetMonitorBuildDeviceId(itemMqttMonitor, GetAddressDeviceId2(address));
                // Chooses the station number and the link type from the device type. COM gives
                // "serial". EthernetPLC, CnsPC, OmronPC and PanasonicPC give "ethernet". Local
                // gets the fixed station 255 and the Codesys and Keyence types get the address's
                // station number, but none of these sets a type. Any device type not listed here
                // leaves both values at their defaults.
                switch (GetDeviceType(device))
                {
                    case DeviceType.Local:
                        // 255 is used as the station number for data points whose device type is
                        // Local (the panel itself).
                        SetMonitorBuildStationNo(itemMqttMonitor, 255);
                        break;
                    case DeviceType.COM:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        SetMonitorBuildType(itemMqttMonitor, "serial");
                        break;
                    case DeviceType.EthernetPLC:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        SetMonitorBuildType(itemMqttMonitor, "ethernet");
                        break;
                    case DeviceType.CnsPC:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        SetMonitorBuildType(itemMqttMonitor, "ethernet");
                        break;
                    case DeviceType.OmronPC:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        SetMonitorBuildType(itemMqttMonitor, "ethernet");
                        break;
                    case DeviceType.PanasonicPC:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        SetMonitorBuildType(itemMqttMonitor, "ethernet");
                        break;
                    case DeviceType.CodesysModbusTcp:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        break;
                    case DeviceType.CodesysModbusRtu:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        break;
                    case DeviceType.KeyenceModbusTcp:
                        SetMonitorBuildStationNo(itemMqttMonitor, GetAddressStationNo(address));
                        break;
                }
                // Maps the HMI data type to a numeric code for the device. For example, UShort
                // gives 11 and Short gives 12. Long and LongBCD both give 16. Other gives 0, and
                // any type not listed leaves the record's default data type.
                switch (GetMonitorDataType(monitorPoint))
                {
                    case FenviDor.Hmi.DataType.BitSwitch:
                        SetMonitorBuildDataType(itemMqttMonitor, 1);
                        break;
                    case FenviDor.Hmi.DataType.ShortSwitch:
                        SetMonitorBuildDataType(itemMqttMonitor, 2);
                        break;
                    case FenviDor.Hmi.DataType.UShort:
                        SetMonitorBuildDataType(itemMqttMonitor, 11);
                        break;
                    case FenviDor.Hmi.DataType.Short:
                        SetMonitorBuildDataType(itemMqttMonitor, 12);
                        break;
                    case FenviDor.Hmi.DataType.LongSwitch:
                        SetMonitorBuildDataType(itemMqttMonitor, 3);
                        break;
                    case FenviDor.Hmi.DataType.ULong:
                        SetMonitorBuildDataType(itemMqttMonitor, 32);
                        break;
                    case FenviDor.Hmi.DataType.Long:
                        SetMonitorBuildDataType(itemMqttMonitor, 16);
                        break;
                    case FenviDor.Hmi.DataType.LongBCD:
                        SetMonitorBuildDataType(itemMqttMonitor, 16);
                        break;
                    case FenviDor.Hmi.DataType.String:
                        SetMonitorBuildDataType(itemMqttMonitor, 30);
                        break;
                    case FenviDor.Hmi.DataType.Float:
                        SetMonitorBuildDataType(itemMqttMonitor, 4);
                        break;
                    case FenviDor.Hmi.DataType.FloatABCD:
                        SetMonitorBuildDataType(itemMqttMonitor, 14);
                        break;
                    case FenviDor.Hmi.DataType.Double:
                        SetMonitorBuildDataType(itemMqttMonitor, 5);
                        break;
                    case FenviDor.Hmi.DataType.DoubleABCD:
                        SetMonitorBuildDataType(itemMqttMonitor, 15);
                        break;
                    case FenviDor.Hmi.DataType.Other:
                        SetMonitorBuildDataType(itemMqttMonitor, 0);
                        break;
                }
                // Only String points can get an encoding code: 1 for Unicode and 2 for ASCII.
                // Every non-string point is set to 0 explicitly.
                if (GetMonitorDataType(monitorPoint) == FenviDor.Hmi.DataType.String)
                {
                    // The encoding name is upper-cased before it is compared. String points
                    // with any other encoding keep the default encoding value.
                    if (AreStringsEqual(ToUpperText(GetMonitorEncode(monitorPoint)), "UNICODE"))
                    {
                        SetStringSettingEncoding(GetStringSetting(itemMqttMonitor), 1);
                    }
                    else if (AreStringsEqual(ToUpperText(GetMonitorEncode(monitorPoint)), "ASCII"))
                    {
                        SetStringSettingEncoding(GetStringSetting(itemMqttMonitor), 2);
                    }
                }
                else
                {
                    SetStringSettingEncoding(GetStringSetting(itemMqttMonitor), 0);
                }
                // The order flag is set from IsHighLowPossible for every point, not only for
                // strings. The character count is also copied from the point's string length
                // whatever its data type.
                if (IsHighLowPossible(monitorPoint))
                {
                    SetStringSettingOrder(GetStringSetting(itemMqttMonitor), true);
                }
                else
                {
                    SetStringSettingOrder(GetStringSetting(itemMqttMonitor), false);
                }
                SetStringSettingCharCount(GetStringSetting(itemMqttMonitor), GetMonitorStringLength(monitorPoint));
                // The register name comes from the address's register, and the main address is
                // copied as is. The sub address is always 0u, while the sub index comes from the
                // address's sub-address index.
                SetMonitorBuildRegisterName(itemMqttMonitor, GetRegisterName(GetAddressRegister(address)));
                SetMonitorBuildMainAddress(itemMqttMonitor, GetAddressMainAddress(address));
                SetMonitorBuildSubAddress(itemMqttMonitor, 0u);
                SetMonitorBuildSubIndex(itemMqttMonitor, GetAddressSubAddressIndex(address));
                SetMonitorBuildUnit(itemMqttMonitor, GetMonitorUnit(monitorPoint));
                // The dead zone is zero when the text is empty or the point is a String or Other
                // type, so those types never get a parsed dead zone. In every other case the text
                // is parsed as a decimal, so "0.5" becomes 0.5m.
                if (IsEmptyText(GetMonitorDeadZone(monitorPoint))
                    || GetMonitorDataType(monitorPoint) == FenviDor.Hmi.DataType.String
                    || GetMonitorDataType(monitorPoint) == FenviDor.Hmi.DataType.Other)
                {
                    SetMonitorBuildDeadZone(itemMqttMonitor, decimal.Zero);
                }
                else
                {
                    SetMonitorBuildDeadZone(itemMqttMonitor, ParseDecimal(GetMonitorDeadZone(monitorPoint)));
                }
                // The enabled-index flag comes from whether the address uses a byte reference, and
                // the bit index is the address's sub address. The integer and fraction digit
                // counts are copied from the point unchanged.
                SetMonitorBuildEnabledIndex(itemMqttMonitor, IsByteReferenceUsed(address));
                SetMonitorBuildBitIndex(itemMqttMonitor, GetAddressSubAddress(address));
                SetMonitorBuildIntegerDigits(itemMqttMonitor, GetMonitorIntegerPlace(monitorPoint));
                SetMonitorBuildFractionDigits(itemMqttMonitor, GetMonitorDecimalPlace(monitorPoint));
                // Maps the read/write type to a privilege code: 0 gives 6, 1 gives 4 and 2 gives
                // 2. Any other value leaves the record's default privilege in place.
                if (GetMonitorReadWriteType(monitorPoint) == 0)
                {
                    SetMonitorBuildPrivilege(itemMqttMonitor, 6);
                }
                else if (GetMonitorReadWriteType(monitorPoint) == 1)
                {
                    SetMonitorBuildPrivilege(itemMqttMonitor, 4);
                }
                else if (GetMonitorReadWriteType(monitorPoint) == 2)
                {
                    SetMonitorBuildPrivilege(itemMqttMonitor, 2);
                }
                // Conversion 0 means no transform. Conversion 1 is a scale transform, whose
                // min/max value and min/max proportion strings are each parsed as decimals.
                // Conversion 2 is a zoom transform with a gain and an offset. Any other conversion
                // value leaves the transform at its default type.
                if (GetMonitorConversion(monitorPoint) == 0)
                {
                    SetValueTransformType(GetValueTransform(itemMqttMonitor), 0);
                }
                else if (GetMonitorConversion(monitorPoint) == 1)
                {
                    SetValueTransformType(GetValueTransform(itemMqttMonitor), 1);
                    SetScaleMinValue(GetValueTransformScale(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorMinValue(monitorPoint)));
                    SetScaleMaxValue(GetValueTransformScale(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorMaxValue(monitorPoint)));
                    SetScaleMinProportion(GetValueTransformScale(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorMinProportion(monitorPoint)));
                    SetScaleMaxProportion(GetValueTransformScale(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorMaxProportion(monitorPoint)));
                }
                else if (GetMonitorConversion(monitorPoint) == 2)
                {
                    SetValueTransformType(GetValueTransform(itemMqttMonitor), 2);
                    SetZoomGain(GetValueTransformZoom(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorGainValue(monitorPoint)));
                    SetZoomOffset(GetValueTransformZoom(GetValueTransform(itemMqttMonitor)), ParseDecimal(GetMonitorOffsetValue(monitorPoint)));
                }

                // The configuration is fetched a second time and used for both the serial settings
                // and the register list. A null device or a null configuration leaves both parts
                // out.
                var deviceConfiguration = (IDeviceConfiguration)GetDeviceConfiguration(device);
                // For COM devices, the serial port number comes from the device service, looked up
                // by the address's device id. The line settings are copied only when the
                // configuration really is a SerialPLCConfig, and otherwise only the port number is
                // set.
                if (GetDeviceType(device) == DeviceType.COM)
                {
                    SetSerialPortNo(GetMqttSerial(itemMqttMonitor), FindPortIdByDeviceId(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId2(address)));
                    var serialConfig = deviceConfiguration as SerialPLCConfig;
                    if (serialConfig != null)
                    {
                        // Work mode codes are RS232=0, RS485_2=1, RS485_4=2. Parity codes are None=0,
                        // Odd=1, Even=2. Other enum values leave the defaults in place.
                        switch (GetSerialWorkMode(GetSerialSetting(serialConfig)))
                        {
                            case CommunicationType.RS232:
                                SetSerialWorkMode(GetMqttSerial(itemMqttMonitor), 0);
                                break;
                            case CommunicationType.RS485_2:
                                SetSerialWorkMode(GetMqttSerial(itemMqttMonitor), 1);
                                break;
                            case CommunicationType.RS485_4:
                                SetSerialWorkMode(GetMqttSerial(itemMqttMonitor), 2);
                                break;
                        }
                        // Baud rate, data bits and stop bits are copied straight from the serial
                        // settings, without conversion.
                        SetSerialBaudRate(GetMqttSerial(itemMqttMonitor), GetSerialBaud(GetSerialSetting(serialConfig)));
                        SetSerialDataBits(GetMqttSerial(itemMqttMonitor), GetSerialDataBits(GetSerialSetting(serialConfig)));
                        SetSerialStopBits(GetMqttSerial(itemMqttMonitor), GetSerialStopBits(GetSerialSetting(serialConfig)));
                        switch (GetSerialParityType(GetSerialSetting(serialConfig)))
                        {
                            case ParityType.None:
                                SetSerialParity(GetMqttSerial(itemMqttMonitor), 0);
                                break;
                            case ParityType.Odd:
                                SetSerialParity(GetMqttSerial(itemMqttMonitor), 1);
                                break;
                            case ParityType.Even:
                                SetSerialParity(GetMqttSerial(itemMqttMonitor), 2);
                                break;
                        }
                    }
                }
                // Registers come from a PLCConfig, which also supplies the PLC id for the record,
                // or from an HMIConfig. Any other configuration type leaves registers null, and
                // the record's register list stays as constructed.
                if (deviceConfiguration != null)
                {
                    IEnumerable<RegisterInfo> registers = null;
                    if (deviceConfiguration is PLCConfig)
                    {
                        var plcConfig = deviceConfiguration as PLCConfig;
                        SetMonitorPlcId(itemMqttMonitor, GetPlcConfigId(plcConfig));
                        registers = plcConfig.Registers;
                    }
                    else if (deviceConfiguration is HMIConfig)
                    {
                        registers = (deviceConfiguration as HMIConfig).Registers;
                    }
                    if (registers != null)
                    {
                        // Every register the device defines is copied into this point's record.
                        // Several points on the same device therefore each carry their own copy of
                        // the full register list.
                        foreach (var register in registers)
                        {
                            var registerItem = new RegistersItem();
                            SetRegisterId(registerItem, GetRegisterId(register));
                            SetRegisterName(registerItem, GetRegisterName2(register));
                            // The address width enum becomes a byte count: None gives 0, Word
                            // gives 2, DWord gives 4 and QWord gives 8. A width not listed leaves
                            // the default.
                            switch (GetRegisterAddressWidth(register))
                            {
                                case AddressWidthType.None:
                                    SetRegisterAddressWidth(registerItem, 0);
                                    break;
                                case AddressWidthType.Word:
                                    SetRegisterAddressWidth(registerItem, 2);
                                    break;
                                case AddressWidthType.DWord:
                                    SetRegisterAddressWidth(registerItem, 4);
                                    break;
                                case AddressWidthType.QWord:
                                    SetRegisterAddressWidth(registerItem, 8);
                                    break;
                            }
                            // The main address width is always written as 0u. The main address
                            // field takes the register's main addressing mode, and the maximum
                            // address is copied as is.
                            SetRegisterMainAddrWidth(registerItem, 0u);
                            SetRegisterMainAddress(registerItem, GetRegisterMainAddressingMode(register));
                            SetRegisterMaxAddress(registerItem, GetRegisterMaxAddress(register));
                            // The main, sub and sub-index radix enums are each mapped to their
                            // numeric base: Oct gives 8, Dec gives 10 and Hex gives 16. A value
                            // not listed leaves that field at its default.
                            switch (GetRegisterMainHexType(register))
                            {
                                case HexType.Oct:
                                    SetRegisterMainType(registerItem, 8);
                                    break;
                                case HexType.Dec:
                                    SetRegisterMainType(registerItem, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegisterMainType(registerItem, 16);
                                    break;
                            }
                            switch (GetRegisterSubType(register))
                            {
                                case HexType.Oct:
                                    SetRegisterSubType(registerItem, 8);
                                    break;
                                case HexType.Dec:
                                    SetRegisterSubType(registerItem, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegisterSubType(registerItem, 16);
                                    break;
                            }
                            // The device stores big-endian as an unsigned number. Any nonzero
                            // value becomes true, and only 0 becomes false.
                            SetRegisterBigEndian(registerItem, GetRegisterBigEndian(register) != 0u);
                            SetRegisterSubAddressLength(registerItem, GetRegisterSubAddrLen(register));
                            SetRegisterHasSubAddress(registerItem, GetRegisterHasSubAddr(register));
                            switch (GetRegisterSubIndexType(register))
                            {
                                case HexType.Oct:
                                    SetRegisterSubIndexType(registerItem, 8);
                                    break;
                                case HexType.Dec:
                                    SetRegisterSubIndexType(registerItem, 10);
                                    break;
                                case HexType.Hex:
                                    SetRegisterSubIndexType(registerItem, 16);
                                    break;
                            }
                            SetRegisterSubIndexMin(registerItem, GetRegisterSubIndexMin(register));
                            SetRegisterSubIndexMax(registerItem, GetRegisterSubIndexMax(register));
                            SetRegisterHasSubIndex(registerItem, GetRegisterHasSubIndex(register));
                            itemMqttMonitor.registers.Add(registerItem);
                        }
                    }
                }
                mqttMonitorBuilds.Add(itemMqttMonitor);
            }

            // Every monitor record is serialized together into one JSON document. Its fixed file
            // name is what the target reads, so a change to the name has to match the consumer.
            var jsonConfigs = (string)SerializeToJson(mqttMonitorBuilds);
            var monitorFileName = "monitorPointConfigs-v1.1.json";
            // The output folder sits in the project's bin folder. The certificate lookup further
            // down uses the project folder itself as its root.
            var mqttServerConfigsPath = (string)CombinePaths(ToPathString(GetDirectoryName(ToPathString(GetValueHolderValue(buildContext)))), "MqttServerConfigs");
            // The folder is created only when it is missing. The connection file below is written
            // to the same folder under a different name.
            if (!DirectoryExists(mqttServerConfigsPath))
            {
                EnsureDirectory(mqttServerConfigsPath);
            }
            // The text is written as UTF-8 without a byte-order mark. FileMode.Create replaces any
            // earlier file of the same name, so each build starts from a fresh monitor file.
            var monitorEncoding = new UTF8Encoding(false);
            using (var monitorStream = new FileStream((string)CombinePaths(mqttServerConfigsPath, monitorFileName), FileMode.Create, FileAccess.Write))
            using (var monitorWriter = new StreamWriter(monitorStream, monitorEncoding))
            {
                WriteTextLine(monitorWriter, jsonConfigs);
            }

            // The connection rows are fetched again using the first config row's ConfigId. The
            // same hmiId also selects the data configurations for each connection further down.
            var hmiId = configTable.Rows[0]["ConfigId"].ToString();
            var dtconnectionconfig = (DataTable)FetchMqttConnectionConfig(hmiId);
            if (dtconnectionconfig.Rows.Count > 0)
            {
                var iotMqttConfigurations = new List<IotMqttConfiguration>();
                foreach (DataRow row in dtconnectionconfig.Rows)
                {
                    var serverEntry = new MqttServerEntry();
                    // The parsed row id is kept because it keys both the item-format bindings and
                    // the data-configuration rows of this connection.
                    int connectionId = ParseInt(row["Id"].ToString());
                    FetchMqttConnectionById(ParseInt(row["Id"].ToString()));
                    serverEntry.connectionConfigNormalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(row["ConfigNormal"].ToString());
                    // Disabled connections are skipped before anything else is built. They add no
                    // entry to mqttconfig, and no performance marker is logged for them.
                    if (!IsConnectionEnabled(serverEntry.connectionConfigNormalDto))
                        continue;

                    var normalDto = serverEntry.connectionConfigNormalDto;
                    var timeEntry = new TimeFormatEntry();
                    // A perf-logging marker is emitted before the work on each connection. A
                    // second marker is emitted after that connection's configuration is added to
                    // the list.
                    StartPerfLogging("mqtt编译", 0);
                    var iotMqttConfiguration = new IotMqttConfiguration();
                    var serverConfig = new Server_config();
                    // Server name, URL, port and client id are taken from the connection's file
                    // name, IP, port text and device id, in that order. The port text is parsed as
                    // an int. The platform is written as its enum name in lower case.
                    SetServerConfigName(serverConfig, GetConnectionFileName(normalDto));
                    ProxyPlatformTypeDto platform = GetConnectionProxyPlatform(normalDto);
                    SetServerConfigPlatform(serverConfig, ToLowerText(platform.ToString()));
                    SetServerConfigUrl(serverConfig, GetConnectionIp(normalDto));
                    SetServerConfigPort(serverConfig, ParseInt(GetConnectionPort(normalDto)));
                    SetServerConfigClientId(serverConfig, GetConnectionDeviceId(normalDto));

                    // MQTT version A is written as "3.1" and B as "3.1.1". Any other enum value
                    // leaves the server config's default version.
                    switch (GetConnectionMqttVersion(normalDto))
                    {
                        case MqttVersionTypeDto.A:
                            SetServerConfigMqttVersion(serverConfig, "3.1");
                            break;
                        case MqttVersionTypeDto.B:
                            SetServerConfigMqttVersion(serverConfig, "3.1.1");
                            break;
                    }
                    SetServerConfigKeepAlive(serverConfig, ParseInt(GetConnectionKeepAlive(normalDto)));

                    // Periodic push gives mode "interval", with the cycle converted to
                    // milliseconds: 5 in seconds becomes 5000, and 200 in ms stays 200. Change
                    // push always uses an interval of 5000. Variable change push uses interval 0,
                    // and its trigger is the item id of the first monitor point matching
                    // serverEntry.MatchesConnectionTag. When no point matches, the variable is not
                    // set.
                    switch (GetConnectionPushMethod(normalDto))
                    {
                        case PushCycleTypeDto.PeriodicPush:
                            SetServerConfigPubMode(serverConfig, "interval");
                            SetServerConfigVariable(serverConfig, null);
                            switch (GetConnectionTimeUnit(normalDto))
                            {
                                case TimiUnitTypeDto.s:
                                    SetServerConfigPubInterval(serverConfig, ParseInt(GetConnectionPushCycleTime(normalDto)) * 1000);
                                    break;
                                case TimiUnitTypeDto.ms:
                                    SetServerConfigPubInterval(serverConfig, ParseInt(GetConnectionPushCycleTime(normalDto)));
                                    break;
                            }
                            break;
                        case PushCycleTypeDto.ChangePush:
                            SetServerConfigPubMode(serverConfig, "change");
                            SetServerConfigPubInterval(serverConfig, 5000);
                            SetServerConfigVariable(serverConfig, null);
                            break;
                        case PushCycleTypeDto.VariableChangePush:
                            SetServerConfigPubMode(serverConfig, "valueChanged");
                            SetServerConfigPubInterval(serverConfig, 0);
                            var builders = monitorPoints.FirstOrDefault(serverEntry.MatchesConnectionTag);
                            if (builders != null)
                            {
                                SetServerConfigVariable(serverConfig, GetMonitorPointItemId(builders));
                            }
                            break;
                    }

                    switch (GetConnectionVariableType(normalDto))
                    {
                        case VariableTypeDto.Constant:
                            // A constant client id keeps the device id already set above, and no
                            // register descriptor is written.
                            SetServerConfigClientIdType(serverConfig, 0);
                            SetServerConfigClientIdReg(serverConfig, null);
                            break;
                        // With a variable client id, the fixed id is cleared. A register
                        // descriptor is only built when the address resolves to a device of type
                        // Local; otherwise the register stays null.
                        case VariableTypeDto.Variable:
                            SetServerConfigClientIdType(serverConfig, 1);
                            SetServerConfigClientIdReg(serverConfig, null);
                            SetServerConfigClientId(serverConfig, "");
                            var variableTypeAddress = (AddressInfo)FetchAddressInfoChild(GetConnectionVariableTypeAddress(normalDto));
                            var deviceType = GetDeviceType(FindDeviceById(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId2(variableTypeAddress)));
                            if (deviceType == DeviceType.Local)
                            {
                                SetServerConfigClientIdType(serverConfig, 1);
                                SetServerConfigClientIdReg(serverConfig, new Client_d_reg());
                                SetClientRegType(GetServerConfigClientIdReg(serverConfig), GetAddressRegName(variableTypeAddress));
                                SetClientRegAddr(GetServerConfigClientIdReg(serverConfig), GetAddressMainAddress(variableTypeAddress));
                                // The maximum string length is rounded up to even and then halved.
                                // For example, 7 becomes 8 and then 4, and 10 becomes 5. The
                                // result is written as the register count.
                                var cachMaxStringLength = GetConnectionMaxStringLength(normalDto);
                                if (cachMaxStringLength % 2 != 0)
                                {
                                    cachMaxStringLength++;
                                }
                                cachMaxStringLength /= 2;
                                SetClientRegCount(GetServerConfigClientIdReg(serverConfig), cachMaxStringLength);
                            }
                            break;
                    }

                    // The authentication flag is always written. The user name and password are
                    // copied only when it is true, and otherwise those fields keep their defaults.
                    SetServerConfigWithAuthen(serverConfig, GetConnectionIsAuthentication(normalDto));
                    if (GetConnectionIsAuthentication(normalDto))
                    {
                        SetServerConfigUserName(serverConfig, GetConnectionUserName(normalDto));
                        SetServerConfigPassword(serverConfig, GetConnectionPassword(normalDto));
                    }

                    // A plain TCP connection writes "raw_tcp" and sets all three certificate
                    // fields to empty text. A secure connection writes "secure_tcp" and reads the
                    // certificate text from files in the project folder. Any other connect method
                    // leaves the connection type and the certificate fields unset.
                    switch (GetConnectionConnectMethod(normalDto))
                    {
                        case ConnectTypeDto.TCPCConnect:
                            SetServerConfigConnectionType(serverConfig, "raw_tcp");
                            SetServerConfigClientCrt(serverConfig, "");
                            SetServerConfigCaCrt(serverConfig, "");
                            SetServerConfigClientKey(serverConfig, "");
                            break;
                        case ConnectTypeDto.TCPThicken:
                            SetServerConfigConnectionType(serverConfig, "secure_tcp");
                            // This root is the build context's path itself, not its directory.
                            // Certificates are read from <path>/iotmqtt/<connection id>/<secure
                            // id>, while the output folders are built from the directory name of
                            // the same path.
                            object projectPath = ToPathString(GetValueHolderValue(buildContext));
                            string certificateFolder = "iotmqtt";
                            // secureId starts as the connection id, which fixes certificateRoot.
                            // It is then reassigned to each non-empty certificate guid to name
                            // that certificate's subfolder.
                            Guid secureId = GetConnectionId(normalDto);
                            var certificateRoot = (string)CombineThreePaths(projectPath, certificateFolder, secureId.ToString());
                            // An empty guid means no CA certificate was chosen, and the field is
                            // left unset. Otherwise every file in the subfolder whose lower-cased
                            // extension is ".crt" is read. If there are several such files, the
                            // last one read wins.
                            if (GuidsDiffer(GetConnectionCaSecure(normalDto), Guid.Empty))
                            {
                                secureId = GetConnectionCaSecure(normalDto);
                                var caFiles = (string[])GetFilePaths(CombinePaths(certificateRoot, secureId.ToString()));
                                foreach (var caFile in caFiles)
                                {
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(caFile)), ".crt"))
                                    {
                                        SetServerConfigCaCrt(serverConfig, TryGetString(caFile));
                                    }
                                }
                            }
                            // The client certificate follows the same pattern, using its own guid
                            // subfolder under the same root. The last matching .crt file in that
                            // subfolder is what ends up in the client certificate field.
                            if (GuidsDiffer(GetConnectionClientSecure(normalDto), Guid.Empty))
                            {
                                secureId = GetConnectionClientSecure(normalDto);
                                var certFiles = (string[])GetFilePaths(CombinePaths(certificateRoot, secureId.ToString()));
                                foreach (var certFile in certFiles)
                                {
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(certFile)), ".crt"))
                                    {
                                        SetServerConfigClientCrt(serverConfig, TryGetString(certFile));
                                    }
                                }
                            }
                            // The client key uses its own guid subfolder too. The same ".crt"
                            // extension filter selects which files are read into the key field,
                            // and the last match wins.
                            if (GuidsDiffer(GetConnectionSecretKey(normalDto), Guid.Empty))
                            {
                                secureId = GetConnectionSecretKey(normalDto);
                                var keyFiles = (string[])GetFilePaths(CombinePaths(certificateRoot, secureId.ToString()));
                                foreach (var keyFile in keyFiles)
                                {
                                    if (AreStringsEqual(ToLowerText(GetFileExtension(keyFile)), ".crt"))
                                    {
                                        SetServerConfigClientKey(serverConfig, TryGetString(keyFile));
                                    }
                                }
                            }
                            break;
                    }

                    SetOfflineCaching(serverConfig, GetOfflineCacheEnabled(normalDto));
                    // The storage location is written as "local", "sd" or "usb". Any other storage
                    // value leaves the store field unset.
                    switch (GetMqttStorage(normalDto))
                    {
                        case MqttStorageTypeDto.Locality:
                            SetStore(serverConfig, "local");
                            break;
                        case MqttStorageTypeDto.SDCard:
                            SetStore(serverConfig, "sd");
                            break;
                        case MqttStorageTypeDto.UDisk:
                            SetStore(serverConfig, "usb");
                            break;
                    }
                    SetOfflineCaching(serverConfig, GetOfflineCacheEnabled(normalDto));
                    // With offline caching on, the reporting interval is parsed into cache_time
                    // and the sampling interval into cache_get_time. With caching off, both are
                    // null.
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
                    // A fresh CompressInfo is attached to every server config. The compression
                    // type "brotli" is written only when the enabled flag just stored reads back
                    // as true.
                    SetCompressInfo(serverConfig, new CompressInfo());
                    SetCompressEnabled(GetCompressInfo(serverConfig), IsCompressEnabled(normalDto));
                    if (GetCompress(GetCompressInfo(serverConfig)))
                    {
                        SetCompressType(GetCompressInfo(serverConfig), "brotli");
                    }
                    SetServerConfig(iotMqttConfiguration, serverConfig);

                    // The ConfigTimeFormat JSON chooses the timestamp format. With no DTO at all,
                    // the first item passing IsSystemItem is used. With an empty collection, the
                    // first passing IsSystemEntry is used. Otherwise the first item matching the
                    // entry's own selection is used. All three searches run over the shared list
                    // loaded at the start.
                    timeEntry.timeFormatDto = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(row["ConfigTimeFormat"].ToString());
                    var timestampFormat = new Timestamp_format();
                    TimeFormatInfo defaultTimeFormat;
                    if (timeEntry.timeFormatDto == null)
                    {
                        defaultTimeFormat = timeFormatInfos.FirstOrDefault(PredicateCache.Instance.IsSystemItem);
                    }
                    else if (GetTimeFormatCount(timeEntry.timeFormatDto.TimeFormatInfoCollectionDtos) < 1)
                    {
                        defaultTimeFormat = timeFormatInfos.FirstOrDefault(PredicateCache.Instance.IsSystemEntry);
                    }
                    else
                    {
                        defaultTimeFormat = timeFormatInfos.FirstOrDefault(timeEntry.MatchesTimeFormat);
                    }
                    SetTimeFormat(timestampFormat, GetTimeFormat(defaultTimeFormat));
                    // The chosen zone is written as "utc" or "asia/shanghai", which are the only
                    // two zones the time-format loader produces.
                    switch (GetTimeZone(defaultTimeFormat))
                    {
                        case TimeZoneType.UTC:
                            SetTimeZone(timestampFormat, "utc");
                            break;
                        case TimeZoneType.Shanghai:
                            SetTimeZone(timestampFormat, "asia/shanghai");
                            break;
                    }
                    SetTimestampFormat(iotMqttConfiguration, timestampFormat);

                    var itemsConfig = new List<Items_configItem>();
                    // Each binding row for this connection becomes one item entry, holding its Id
                    // parsed as an int and its Format text unchanged.
                    var translation = (DataTable)LoadBindingType(connectionId);
                    foreach (DataRow datarow in translation.Rows)
                    {
                        var itemJsonTranslation = new Items_configItem();
                        SetItemId(itemJsonTranslation, ParseInt(datarow["Id"].ToString()));
                        SetItemFormat(itemJsonTranslation, datarow["Format"].ToString());
                        itemsConfig.Add(itemJsonTranslation);
                    }
                    iotMqttConfiguration.items_config = itemsConfig;

                    // Every data-configuration row of this HMI and connection becomes one function
                    // entry. The running counter names the entries function_1, function_2 and so
                    // on, in row order.
                    var allDataConfigRow = (DataTable)LoadDataConfiguration(hmiId, connectionId.ToString());
                    var allDataConfigRowCount = 0;
                    StringBuilder iotMqttConfigurationString = new StringBuilder();
                    foreach (DataRow commandRow in allDataConfigRow.Rows)
                    {
                        var dataConfig = new DataConfigureFilter();
                        allDataConfigRowCount++;
                        int dataConfigId = ParseInt(commandRow["Id"].ToString());
                        dataConfig.dataConfigure = JsonConvert.DeserializeObject<DataConfigureNormalDto>(commandRow["DataConfigNormal"].ToString());
                        // A publish function is named PushMonitorData and a write function
                        // WriteItem. Any other function type keeps an empty name but is still
                        // emitted.
                        string functionName = "";
                        var functionType = GetFunctionDto(dataConfig.dataConfigure);
                        if (functionType == FunctionTypeDto.Publishmonitorin)
                        {
                            functionName = "PushMonitorData";
                        }
                        else if (functionType == FunctionTypeDto.WriteMonitorin)
                        {
                            functionName = "WriteItem";
                        }
                        // Both fragments start as null and stay null when no publish or subscribe
                        // row is found. In that case the pub or sub object comes out with no
                        // members.
                        string pubConfig = null;
                        string subConfig = null;

                        // Any function type other than publish, including write, goes to the
                        // subscribe branch. Each function therefore gets at most one of pub and
                        // sub filled.
                        if (GetFunctionDto(dataConfig.dataConfigure) == FunctionTypeDto.Publishmonitorin)
                        {
                            var dataConfigurePubs = (DataTable)LoadPublishByDataConfigId(dataConfigId);
                            if (dataConfigurePubs.Rows.Count > 0)
                            {
                                // Only the first publish row of the data configuration is used,
                                // even if more rows exist.
                                var pubRow = dataConfigurePubs.Rows[0];
                                string topicStr = pubRow["Topic"].ToString();
                                bool isRetained = ParseBool(pubRow["IsRetain"].ToString());
                                var publishData = JsonConvert.DeserializeObject<List<PublishModelData>>(pubRow["ConfigPublishData"].ToString());
                                var publishFormat = new StringBuilder();
                                // The attribute types are normalized first, and then the field
                                // fragments are appended starting at 0. Two text patches follow:
                                // adjacent objects get a comma, so {"a":1}{"b":2} becomes
                                // {"a":1},{"b":2}, and an array followed by a comma and a closing
                                // brace loses that comma.
                                NormalizeMonitorAttributeTypes(publishData);
                                AppendPublishFields(publishData, 0, publishFormat);
                                if (StringContains(publishFormat.ToString(), "}{"))
                                {
                                    ReplaceInBuilder(publishFormat, "}{", "},{");
                                }
                                if (StringContains(TrimString(publishFormat.ToString()), "],}"))
                                {
                                    ReplaceInBuilder(publishFormat, "],}", "]}");
                                }

                                string topicReg = null;
                                int topicType = 0;
                                // The topic register count comes from MaxStringLength, rounded up
                                // to even and halved. For example, 9 becomes 10 and then 5.
                                int registerCount = ParseInt(pubRow["MaxStringLength"].ToString());
                                if (registerCount % 2 != 0)
                                {
                                    registerCount++;
                                }
                                registerCount /= 2;
                                // Any value other than exactly "Constant" is treated as a variable
                                // topic. The fixed topic text is then cleared. topic_reg is only
                                // filled for a device of type Local; otherwise the null topicReg is
                                // concatenated as empty text.
                                if (!AreStringsEqual(pubRow["VariableType"].ToString(), "Constant"))
                                {
                                    topicType = 1;
                                    topicStr = "";
                                    // The topic address is stored as JSON. When it deserializes to
                                    // null, the topic type stays 1 with an empty topic and no
                                    // register descriptor.
                                    var topicAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(pubRow["VariableTypeAddress"].ToString());
                                    if (topicAddressDto != null)
                                    {
                                        var topicAddress = (AddressInfo)FetchAddressInfoChild(topicAddressDto);
                                        var topicDeviceType = GetDeviceType(FindDeviceById(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId(topicAddressDto)));
                                        if (topicDeviceType == DeviceType.Local)
                                        {
                                            topicType = 1;
                                            // Builds the register descriptor as raw JSON text. For
                                            // a register named X at main address 100 with a count
                                            // of 5, the text is
                                            // {"reg_type":"X","addr":100,"nRegs":5}.
                                            topicReg = (string)ConcatStrings(new string[]
                                            {
                                                "{\"reg_type\":\"", (string)GetAddressRegName(topicAddress), "\",\"addr\":", GetAddressMainAddress(topicAddress).ToString(), ",\"nRegs\":", registerCount.ToString(), "}"
                                            });
                                        }
                                    }
                                }

                                // The cache topic fields are filled only when the connection has
                                // offline caching enabled. Otherwise all three stay at null or 0.
                                string cacheTopic = null;
                                int cacheTopicType = 0;
                                string cacheTopicReg = null;
                                if (GetOfflineCacheEnabled(serverEntry.connectionConfigNormalDto))
                                {
                                    cacheTopic = pubRow["CacheTopic"].ToString();
                                    // The cache topic works like the main topic, using the Cache
                                    // columns. Its register count is halved from
                                    // CacheMaxStringLength in the same way, and its descriptor is
                                    // built only for a Local device.
                                    int cacheRegisterCount = ParseInt(pubRow["CacheMaxStringLength"].ToString());
                                    if (cacheRegisterCount % 2 != 0)
                                    {
                                        cacheRegisterCount++;
                                    }
                                    cacheRegisterCount /= 2;
                                    if (!AreStringsEqual(pubRow["CacheVariableType"].ToString(), "Constant"))
                                    {
                                        cacheTopicType = 1;
                                        cacheTopic = "";
                                        var cacheAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(pubRow["CacheVariableTypeAddress"].ToString());
                                        if (cacheAddressDto != null)
                                        {
                                            var cacheAddress = (AddressInfo)FetchAddressInfoChild(cacheAddressDto);
                                            var cacheDeviceType = GetDeviceType(FindDeviceById(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId(cacheAddressDto)));
                                            if (cacheDeviceType == DeviceType.Local)
                                            {
                                                cacheTopicType = 1;
                                                cacheTopicReg = (string)ConcatStrings(new string[]
                                                {
                                                    "{\"reg_type\":\"", (string)GetAddressRegName(cacheAddress), "\",\"addr\":", GetAddressMainAddress(cacheAddress).ToString(), ",\"nRegs\":", cacheRegisterCount.ToString(), "}"
                                                });
                                            }
                                        }
                                    }
                                }

                                // Produces only the members of the pub object, without the outer
                                // braces, because the command wraps them in "pub":{...}. The
                                // retained flag is written as lower-case true or false, bool_flag
                                // is always 0, and trailing commas are trimmed from the format
                                // text before it is closed.
                                pubConfig = (string)ConcatStrings(new string[]
                                {
                                    "\"topic\":\"", topicStr,
                                    "\",\"topic_type\":", topicType.ToString(),
                                    ",\"topic_reg\":", topicReg,
                                    ",\"cache_topic\":\"", cacheTopic,
                                    "\",\"cache_topic_type\":", cacheTopicType.ToString(),
                                    ",\"cache_topic_reg\":", cacheTopicReg,
                                    ",\"retained\":", (string)ToLowerText(isRetained.ToString()),
                                    ",\"bool_flag\":0,\"format\":{", (string)TrimEndChars(publishFormat.ToString(), new char[] { ',' }),
                                    "}"
                                });
                            }
                        }
                        else
                        {
                            // The subscribe branch reads only the first subscribe row. It builds
                            // its format the same way as the publish branch but with its own
                            // normalizer, and it has no cache topic or retained members.
                            var dataConfigureSubs = (DataTable)LoadSubscribeByDataConfigId(dataConfigId);
                            if (dataConfigureSubs.Rows.Count > 0)
                            {
                                var subRow = dataConfigureSubs.Rows[0];
                                string subTopic = subRow["Topic"].ToString();
                                var subscribeData = JsonConvert.DeserializeObject<List<PublishModelData>>(subRow["ConfigSubscribeData"].ToString());
                                var subscribeFormat = new StringBuilder();
                                NormalizeSubscribeAttributeTypes(subscribeData);
                                AppendPublishFields(subscribeData, 0, subscribeFormat);
                                if (StringContains(subscribeFormat.ToString(), "}{"))
                                {
                                    ReplaceInBuilder(subscribeFormat, "}{", "},{");
                                }
                                if (StringContains(TrimString(subscribeFormat.ToString()), "],}"))
                                {
                                    ReplaceInBuilder(subscribeFormat, "],}", "]}");
                                }

                                string subTopicReg = null;
                                int subTopicType = 0;
                                int subRegisterCount = ParseInt(subRow["MaxStringLength"].ToString());
                                if (subRegisterCount % 2 != 0)
                                {
                                    subRegisterCount++;
                                }
                                subRegisterCount /= 2;
                                if (!AreStringsEqual(subRow["VariableType"].ToString(), "Constant"))
                                {
                                    subTopicType = 1;
                                    subTopic = "";
                                    var subAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(subRow["VariableTypeAddress"].ToString());
                                    if (subAddressDto != null)
                                    {
                                        var subAddress = (AddressInfo)FetchAddressInfoChild(subAddressDto);
                                        var subDeviceType = GetDeviceType(FindDeviceById(GetDeviceService(GetProjectServices(project)), GetAddressDeviceId(subAddressDto)));
                                        if (subDeviceType == DeviceType.Local)
                                        {
                                            subTopicType = 1;
                                            subTopicReg = (string)ConcatStrings(new string[]
                                            {
                                                "{\"reg_type\":\"", (string)GetAddressRegName(subAddress), "\",\"addr\":", GetAddressMainAddress(subAddress).ToString(), ",\"nRegs\":", subRegisterCount.ToString(), "}"
                                            });
                                        }
                                    }
                                }

                                // Like the publish fragment, this holds only the members of the
                                // sub object. The outer braces are added when the command text is
                                // assembled.
                                subConfig = (string)ConcatStrings(new string[]
                                {
                                    "\"topic\":\"", subTopic,
                                    "\",\"topic_type\":", subTopicType.ToString(),
                                    ",\"topic_reg\":", subTopicReg,
                                    ",\"format\":{", (string)TrimEndChars(subscribeFormat.ToString(), new char[] { ',' }),
                                    "}"
                                });
                            }
                        }

                        // These defaults hold when the function is not a publish function or has
                        // no push strategy of its own. pubFormatInfo is then the literal text
                        // null.
                        string variableTime = "";
                        int pubInterval = 0;
                        string triggerVariable = "";
                        string pubFormatInfo = "null";
                        // pub_way is only filled for publish functions that have their own push
                        // strategy. In every other case it is written as null.
                        if (GetFunctionDto(dataConfig.dataConfigure) == FunctionTypeDto.Publishmonitorin && GetPushStrategy(dataConfig.dataConfigure))
                        {
                            // Periodic push converts seconds to milliseconds, so 3 s gives a
                            // pub_interval of 3000. Change push uses a fixed interval of 5000.
                            // Value-changed push names the item id of the first monitor point
                            // matching dataConfig.MatchesDataConfigure, or an empty string when
                            // none matches.
                            switch (GetPushMethod(dataConfig.dataConfigure))
                            {
                                case PushCycleTypeDto.PeriodicPush:
                                    variableTime = "interval";
                                    var timeUnit = GetTimiUnit(dataConfig.dataConfigure);
                                    if (timeUnit == TimiUnitTypeDto.s)
                                    {
                                        pubInterval = ParseInt(GetPushCycleTime(dataConfig.dataConfigure)) * 1000;
                                    }
                                    else if (timeUnit == TimiUnitTypeDto.ms)
                                    {
                                        pubInterval = ParseInt(GetPushCycleTime(dataConfig.dataConfigure));
                                    }
                                    pubFormatInfo = (string)ConcatStrings(new string[] { "{\"pub_mode\":\"", variableTime, "\",\"pub_interval\":", pubInterval.ToString(), "}" });
                                    break;
                                case PushCycleTypeDto.ChangePush:
                                    variableTime = "change";
                                    pubFormatInfo = (string)ConcatThree("{\"pub_mode\":\"", variableTime, "\",\"pub_interval\": 5000}");
                                    break;
                                case PushCycleTypeDto.VariableChangePush:
                                    variableTime = "valueChanged";
                                    var mqttMonitorRow = monitorPoints.FirstOrDefault(dataConfig.MatchesDataConfigure);
                                    if (mqttMonitorRow != null)
                                    {
                                        triggerVariable = (string)GetMonitorPointItemId(mqttMonitorRow);
                                    }
                                    pubFormatInfo = (string)ConcatStrings(new string[] { "{\"pub_mode\":\"", variableTime, "\",\"variable\": \"", triggerVariable, "\"}" });
                                    break;
                            }
                        }

                        // Each command is one "function_N" member. server_mark comes from the
                        // configuration's description, and collect_way is always an interval of
                        // 5000. Every command ends with a comma, which is trimmed once all
                        // commands are joined.
                        string command = (string)ConcatStrings(new string[]
                        {
                            "\"function_", allDataConfigRowCount.ToString(),
                            "\":{\"function\":\"", functionName,
                            "\",\"server_mark\":\"", (string)GetConfigDesc(dataConfig.dataConfigure),
                            "\",\"pub_way\":", pubFormatInfo,
                            ",\"collect_way\":{\"collect_model\": \"interval\", \"collect_cycle\": 5000},\"pub\":{", pubConfig,
                            "},\"sub\":{", subConfig,
                            "}},"
                        });
                        AppendToBuilder(iotMqttConfigurationString, command);
                    }

                    // The joined members are wrapped in braces and then parsed with Json.NET into
                    // a dynamic object. Because of this, serializing the configuration emits
                    // function_config as a nested JSON object rather than a quoted string. The
                    // text must therefore be valid JSON at this point, or the parse throws.
                    iotMqttConfiguration.function_config = ConcatThree("{", TrimEndChars(iotMqttConfigurationString.ToString(), new char[] { ',' }), "}");
                    iotMqttConfiguration.function_config = JsonConvert.DeserializeObject<dynamic>((string)iotMqttConfiguration.function_config);
                    iotMqttConfigurations.Add(iotMqttConfiguration);
                    StartPerfLogging("mqtt编译完成", 0);
                }

                // All enabled connections go into one array in mqttconfig-v1.1.json, written to
                // the same MqttServerConfigs folder as UTF-8 without a byte-order mark, replacing
                // any earlier file.
                var mqttConfigJson = (string)SerializeToJson(iotMqttConfigurations);
                var mqttConfigFileName = "mqttconfig-v1.1.json";
                var mqttConfigPath = (string)CombinePaths(ToPathString(GetDirectoryName(ToPathString(GetValueHolderValue(buildContext)))), "MqttServerConfigs");
                if (!DirectoryExists(mqttConfigPath))
                {
                    EnsureDirectory(mqttConfigPath);
                }
                var mqttEncoding = new UTF8Encoding(false);
                using (var mqttStream = new FileStream((string)CombinePaths(mqttConfigPath, mqttConfigFileName), FileMode.Create, FileAccess.Write))
                using (var mqttWriter = new StreamWriter(mqttStream, mqttEncoding))
                {
                    WriteTextLine(mqttWriter, mqttConfigJson);
                }
            }

            // The project mark from ForwardCall decides which library folder is copied. The Lib
            // folder is created under the same directory as MqttServerConfigs, before the mark is
            // checked.
            var FProjectMark = (string)ForwardCall();
            var FLibPath = (string)CombinePaths(ToPathString(GetDirectoryName(ToPathString(GetValueHolderValue(buildContext)))), "Lib");
            if (!DirectoryExists(FLibPath))
            {
                EnsureDirectory(FLibPath);
            }

            string sourceFolder;
            // The marks c200s, h500s and fboxss select A7, and a8, a53, fbox and lite select A8.
            // Any other mark returns at this point, leaving an empty or unchanged Lib folder
            // behind.
            if (StringEquals(FProjectMark, "c200s") || StringEquals(FProjectMark, "h500s") || StringEquals(FProjectMark, "fboxss"))
            {
                sourceFolder = "A7";
            }
            else if (StringEquals(FProjectMark, "a8") || StringEquals(FProjectMark, "a53") || StringEquals(FProjectMark, "fbox") || StringEquals(FProjectMark, "lite"))
            {
                sourceFolder = "A8";
            }
            else
            {
                return;
            }

            // The source is the chosen subfolder of the library directory. If that subfolder is
            // missing, the build ends without copying anything.
            var FProjectPath = (string)CombinePaths(ToPathString(GetLibDirectory()), sourceFolder);
            if (!DirectoryExists(FProjectPath))
                return;
            // Combining a single element yields FLibPath itself, so the target is the same Lib
            // folder created above.
            var targetPath = (string)CombinePaths(new string[] { FLibPath });
            if (!DirectoryExists(targetPath))
            {
                EnsureDirectory(targetPath);
            }
            // Each file path returned for the source folder is copied by file name into Lib.
            // Overwrite is on, so files left by an earlier build are replaced.
            var fileList = (string[])GetFilePaths(FProjectPath);
            for (int index = 0; index < fileList.Length; index++)
            {
                string sourceFile = fileList[index];
                string fileName = (string)GetFileNameOf(sourceFile);
                string targetFile = (string)CombinePaths(targetPath, fileName);
                CopyFile(sourceFile, targetFile, true);
            }
        }
    }
}
