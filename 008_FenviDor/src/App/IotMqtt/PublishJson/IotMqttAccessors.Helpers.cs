// The accessors' object-typed helpers that its partial halves call, each doing what the helper of the same name in
// Accessors/PropertyAccessors does (the BuildContext version of this IoT/MQTT JSON build, which declares them and stays
// out of the build with the rest of that version).
namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {
        internal static object CombinePaths(object a, object b) { return System.IO.Path.Combine((string)a, (string)b); }
        internal static object ConcatStrings(object a) { return string.Concat((string[])a); }
        internal static void CopyFile(object a, object b, bool c) { System.IO.File.Copy((string)a, (string)b, c); }
        internal static bool DirectoryExists(object a) { return System.IO.Directory.Exists((string)a); }
        internal static bool GetCompress(object a) { return ((FenviDor.Build.IotMqttBuilder.CompressInfo)a).compress; }
        internal static object GetCompressInfo(object a) { return ((FenviDor.Build.IotMqttBuilder.Server_config)a).compress_info; }
        internal static object GetConnectionDeviceId(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).DeviceID; }
        internal static object GetConnectionFileName(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).FileName; }
        internal static object GetConnectionIp(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Ip; }
        internal static object GetConnectionKeepAlive(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).KeepAlive; }
        internal static FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto GetConnectionMqttVersion(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MqttVersionDto; }
        internal static object GetConnectionPort(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Port; }
        internal static FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto GetConnectionProxyPlatform(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ProxyPlatformDto; }
        internal static object GetConnectionPushCycleTime(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).PushCycleTime; }
        internal static FenviDor.IotMqtt.TypeDto.PushCycleTypeDto GetConnectionPushMethod(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).PushMethodDto; }
        internal static object GetCurrentHmiInfo() { return FenviDor.Project.FsProjectService.GetCurrentHMIInfo(); }
        internal static object GetFileExtension(object a) { return System.IO.Path.GetExtension((string)a); }
        internal static object GetHmiConfig(object a) { return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig; }
        internal static object GetLibDirectory() { return FenviDor.PathManager.LibDirectory; }
        internal static FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto GetMqttStorage(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MqttStorageDto; }
        internal static bool GetOfflineCacheEnabled(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsEnableOfflineCache; }
        internal static object GetPushCycleTime(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushCycleTime; }
        internal static bool GetPushStrategy(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushStrategy; }
        internal static object GetReportingInterval(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ReportingInterval; }
        internal static object GetSamplingInterval(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).SamplingInterval; }
        internal static int GetSubCpuCount(object a) { return ((System.Collections.ICollection)a).Count; }
        internal static object GetSubCpuRuntime(object a) { return ((FenviDor.Models.HMI.SubCPU)a).Runtime; }
        internal static object GetTimeFormat(object a) { return ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)a).TimeFormat; }
        internal static FenviDor.Components.Parts.IOT.MQTT.Common.TimeZoneType GetTimeZone(object a) { return ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)a).TimeZone; }
        internal static object ReplaceInBuilder(object a, object b, object c) { return ((System.Text.StringBuilder)a).Replace((string)b, (string)c); }
        internal static void SetCompressInfo(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).compress_info = (FenviDor.Build.IotMqttBuilder.CompressInfo)b; }
        internal static void SetCompressType(object a, object b) { ((FenviDor.Build.IotMqttBuilder.CompressInfo)a).type = (string)b; }
        internal static void SetItemFormat(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Items_configItem)a).format = (string)b; }
        internal static void SetOfflineCaching(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).offline_caching = value; }
        internal static void SetRegisterName(object target, object value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)target).name = (string)value; } // SetRegistersItemName
        internal static void SetServerConfig(object a, object b) { ((FenviDor.Build.IotMqttBuilder.IotMqttConfiguration)a).server_config = (FenviDor.Build.IotMqttBuilder.Server_config)b; }
        internal static void SetServerConfigClientId(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id = (string)b; }
        internal static void SetServerConfigKeepAlive(object a, int value) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).keepalive = value; }
        internal static void SetServerConfigMqttVersion(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).mqtt_version = (string)b; }
        internal static void SetServerConfigName(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).config_name = (string)b; }
        internal static void SetServerConfigPlatform(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).platform = (string)b; }
        internal static void SetServerConfigPort(object a, int b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).server_port = b; }
        internal static void SetServerConfigPubMode(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).pub_mode = (string)b; }
        internal static void SetServerConfigUrl(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).server_url = (string)b; }
        internal static void SetServerConfigVariable(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).variable = (string)b; }
        internal static void SetStore(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).store = (string)b; }
        internal static void SetTimeFormat(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Timestamp_format)a).time_format = (string)b; }
        // PropertyAccessors' SetTimeZone takes a TimeFormatInfo; both versions call it with the timestamp format and a zone name.
        internal static void SetTimeZone(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Timestamp_format)a).time_zone = (string)b; }
        internal static void SetTimestampFormat(object a, object b) { ((FenviDor.Build.IotMqttBuilder.IotMqttConfiguration)a).timestamp_format = (FenviDor.Build.IotMqttBuilder.Timestamp_format)b; }
        internal static object ToLowerText(object a) { return ((string)a).ToLower(); }
        internal static object TrimEndChars(object a, object b) { return ((string)a).TrimEnd((char[])b); }

        // Called here under other names; each is the PropertyAccessors helper named after it (the same call at the
        // same line of that version).
        internal static object EnsureDirectory(object a) { return System.IO.Directory.CreateDirectory((string)a); } // CreateDirectory
        internal static object GetAddressRegName(object a) { return ((FenviDor.Models.HMI.AddressInfo)a).RegName; } // GetRegName
        internal static System.Guid GetConnectionCaSecure(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).CASecure; } // GetCaSecure
        internal static System.Guid GetConnectionClientSecure(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ClientSecure; } // GetClientSecure
        internal static FenviDor.IotMqtt.TypeDto.ConnectTypeDto GetConnectionConnectMethod(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ConnectMethodDto; } // GetConnectMethod
        internal static bool GetConnectionIsAuthentication(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsAuthentication; } // GetAuthenticationFlag
        internal static int GetConnectionMaxStringLength(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MaxStringLength; } // GetMaxStringLength
        internal static object GetConnectionPassword(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Password; } // GetPassword
        internal static System.Guid GetConnectionSecretKey(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Secretkey; } // GetSecretKey
        internal static FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto GetConnectionTimeUnit(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).TimiUnitDto; } // GetConnectionTimiUnit
        internal static object GetConnectionUserName(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).UserName; } // GetUserName
        internal static FenviDor.Components.Common.VariableTypeDto GetConnectionVariableType(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).VariableType; } // GetVariableType
        internal static object GetFilePaths(object a) { return System.IO.Directory.GetFiles((string)a); } // ListFiles
        internal static object GetMonitorPointItemId(object a) { return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Item_id; } // GetItemId
        internal static object GetServerConfigClientIdReg(object a) { return ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_reg; } // GetClientIdReg
        internal static int GetTimeFormatCount(object a) { return ((System.Collections.Generic.List<FenviDor.IotMqtt.ConnectionConfigDto.TimeFormatInfoDto>)a).Count; } // GetListCount
        internal static bool GuidsDiffer(System.Guid a, System.Guid b) { return a != b; } // IsGuidDifferent
        internal static bool IsCompressEnabled(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsEnableCompress; } // GetCompressEnabled
        internal static object LoadDataConfiguration(object a, object b) { return FenviDor.DAL.IotMqttDAL.GetDataConfiguration((string)a, (string)b); } // FetchDataConfiguration
        internal static object LoadPublishByDataConfigId(int a) { return FenviDor.DAL.IotMqttDAL.GetPublishByDataConfigId(a); } // FetchPublishByDataConfigId
        internal static object LoadSubscribeByDataConfigId(int a) { return FenviDor.DAL.IotMqttDAL.GetSubscribeByDataConfigId(a); } // FetchSubscribeByDataConfigId
        internal static void SetClientRegAddr(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).addr = value; } // SetAddr
        internal static void SetClientRegCount(object a, int value) { ((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).nRegs = value; } // SetRegCount
        internal static void SetClientRegType(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).reg_type = (string)b; } // SetRegType
        internal static void SetCompressEnabled(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.CompressInfo)a).compress = value; } // SetCompress
        internal static void SetServerConfigCaCrt(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).ca_crt = (string)b; } // SetCaCrt
        internal static void SetServerConfigClientCrt(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_crt = (string)b; } // SetClientCrt
        internal static void SetServerConfigClientIdReg(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_reg = (FenviDor.Build.IotMqttBuilder.Client_d_reg)b; } // SetClientIdReg
        internal static void SetServerConfigClientIdType(object a, int value) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_type = value; } // SetClientIdType
        internal static void SetServerConfigClientKey(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_key = (string)b; } // SetClientKey
        internal static void SetServerConfigConnectionType(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).connection_type = (string)b; } // SetConnectionType
        internal static void SetServerConfigPassword(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).password = (string)b; } // SetPassword
        internal static void SetServerConfigPubInterval(object a, int value) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).pub_interval = value; } // SetPubInterval
        internal static void SetServerConfigUserName(object a, object b) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).username = (string)b; } // SetUsername
        internal static void SetServerConfigWithAuthen(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.Server_config)a).with_authen = value; } // SetWithAuthen
        internal static void StartPerfLogging(object a, int b) { FenviDor.Utility.PerfLog.StartPerfLog((string)a, b); } // StartPerfLog
        internal static bool StringContains(object a, object b) { return ((string)a).Contains((string)b); } // ContainsText
        internal static bool StringEquals(object a, object b) { return ((string)a).Equals((string)b); } // EqualsText
        internal static object ToPathString(object a) { return (string)(Torvoto.PathName)a; } // PathToString
        internal static object TrimString(object a) { return ((string)a).Trim(); } // TrimText

        // Helpers .Build.cs, .PublishFields.cs and .ConfigurationLoading.cs call under names PropertyAccessors gives
        // other names (its name after //).
        internal static object AppendToBuilder(object a, object b) { return ((System.Text.StringBuilder)a).Append((string)b); } // AppendText
        internal static object CombinePaths(object a) { return System.IO.Path.Combine((string[])a); } // the parts of a path array
        internal static object CombineThreePaths(object a, object b, object c) { return System.IO.Path.Combine((string)a, (string)b, (string)c); } // CombinePaths
        internal static object ConcatThree(object a, object b, object c) { return string.Concat((string)a, (string)b, (string)c); }
        internal static System.Guid GetAddressDeviceId(object a) { return ((FenviDor.Models.HMI.AddressInfoDto)a).DeviceId; }
        internal static object GetConfigDesc(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).ConfigDesc; } // GetConfigDescription
        internal static System.Guid GetConnectionId(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Id; } // GetId
        internal static object GetConnectionVariableTypeAddress(object a) { return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).VariableTypeAddress; } // GetVariableTypeAddress
        // The project's bin folder (the MqttServerConfigs and Lib folders sit in it), as the camera builder resolves its Lib.
        internal static object GetDirectoryName(object a) { return PathUtilities.PathProvider.BinDirectory((string)a); } // ConvertValue
        internal static object GetFileNameOf(object a) { return System.IO.Path.GetFileName((string)a); } // GetFileNameOnly
        internal static FenviDor.IotMqtt.TypeDto.FunctionTypeDto GetFunctionDto(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).FunctionDto; } // GetFunctionType
        internal static object GetHmiConfigFromProject(object a) { return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig; } // GetHmiConfig
        internal static object GetHmiRuntime(object a) { return ((FenviDor.HMIWizard.Configurations.HMIConfig)a).Runtime; }
        internal static FenviDor.IotMqtt.TypeDto.PushCycleTypeDto GetPushMethod(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushMethodDto; } // GetPushCycleType
        internal static FenviDor.Hmi.Device.Configuration.AddressWidthType GetRegisterAddressWidth(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).AddressWidth; } // GetRegisterInfoAddressWidth
        internal static uint GetRegisterBigEndian(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).BigEndian; } // GetRegisterInfoBigEndian
        internal static bool GetRegisterHasSubAddr(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).HasSubAddr; } // GetRegisterInfoHasSubAddr
        internal static bool GetRegisterHasSubIndex(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).HasSubIndex; } // GetRegisterInfoHasSubIndex
        internal static uint GetRegisterId(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).Id; } // GetRegisterInfoId
        internal static FenviDor.Hmi.Device.Configuration.AddressingModeType GetRegisterMainAddressingMode(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).MainAddressingMode; } // GetRegisterInfoMainAddressingMode
        internal static FenviDor.Hmi.Device.Configuration.HexType GetRegisterMainHexType(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).MainType; } // GetRegisterInfoMainType
        internal static uint GetRegisterMaxAddress(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).MaxAddress; } // GetRegisterInfoMaxAddress
        internal static object GetRegisterName2(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).Name; } // GetRegisterInfoName
        internal static uint GetRegisterSubAddrLen(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).SubAddrLen; } // GetRegisterInfoSubAddrLen
        internal static uint GetRegisterSubIndexMax(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexMax; } // GetRegisterInfoSubIndexMax
        internal static uint GetRegisterSubIndexMin(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexMin; } // GetRegisterInfoSubIndexMin
        internal static FenviDor.Hmi.Device.Configuration.HexType GetRegisterSubIndexType(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).SubIndexType; } // GetRegisterInfoSubIndexType
        internal static FenviDor.Hmi.Device.Configuration.HexType GetRegisterSubType(object a) { return ((FenviDor.Models.HMI.RegisterInfo)a).SubType; } // GetRegisterInfoSubType
        internal static int GetSerialDataBits(object a) { return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).DataBits; } // GetSerialSettingDataBits
        internal static FenviDor.Hmi.Device.ParityType GetSerialParityType(object a) { return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).ParityType; } // GetSerialSettingParity
        internal static int GetSerialStopBits(object a) { return ((FenviDor.HMIWizard.Configurations.SerialSetting)a).StopBits; } // GetSerialSettingStopBits
        internal static FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto GetTimiUnit(object a) { return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).TimiUnitDto; } // GetTimeUnitType
        internal static object LoadBindingType(int a) { return FenviDor.DAL.IotMqttDAL.GetBinationType(a); }
        internal static object LoadMonitorPointAllUse() { return FenviDor.DAL.IotMqttDAL.GetMonitorPointAllUse(); }
        internal static object LoadMqttLibraryInternalVariable() { return FenviDor.DAL.IotMqttDAL.GetMqttLibraryInternalVariable(); }
        internal static object ReadAllTextFile(object a) { return System.IO.File.ReadAllText((string)a); }
        internal static object SerializeToJson(object a) { return Newtonsoft.Json.JsonConvert.SerializeObject(a); }
        internal static void SetItemId(object a, int b) { ((FenviDor.Build.IotMqttBuilder.Items_configItem)a).id = b; }
        internal static void SetMonitorPlcId(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.MqttMonitorBuild)a).plcId = value; } // SetMqttPlcId
        internal static void SetRegisterAddressWidth(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).addressWidth = value; } // SetRegistersItemAddressWidth
        internal static void SetRegisterBigEndian(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).bigEndian = value; } // SetRegistersItemBigEndian
        internal static void SetRegisterHasSubAddress(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).hasSubAddress = value; } // SetRegistersItemHasSubAddress
        internal static void SetRegisterHasSubIndex(object a, bool value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).hasSubIndex = value; } // SetRegistersItemHasSubIndex
        internal static void SetRegisterId(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).id = value; } // SetRegistersItemId
        internal static void SetRegisterMainAddrWidth(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainAddrWidth = value; } // SetRegistersItemMainAddrWidth
        internal static void SetRegisterMainAddress(object a, FenviDor.Hmi.Device.Configuration.AddressingModeType value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainAddress = value; } // SetRegistersItemMainAddress
        internal static void SetRegisterMainType(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).mainType = value; } // SetRegistersItemMainType
        internal static void SetRegisterMaxAddress(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).maxAddress = value; } // SetRegistersItemMaxAddress
        internal static void SetRegisterSubAddressLength(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subAddressLength = value; } // SetRegistersItemSubAddressLength
        internal static void SetRegisterSubIndexMax(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexMax = value; } // SetRegistersItemSubIndexMax
        internal static void SetRegisterSubIndexMin(object a, uint value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexMin = value; } // SetRegistersItemSubIndexMin
        internal static void SetRegisterSubIndexType(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subIndexType = value; } // SetRegistersItemSubIndexType
        internal static void SetRegisterSubType(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.RegistersItem)a).subType = value; } // SetRegistersItemSubType
        internal static void SetSerialDataBits(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).dataBits = value; }
        internal static void SetSerialParity(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).parity = value; }
        internal static void SetSerialStopBits(object a, int value) { ((FenviDor.Build.IotMqttBuilder.IotMqtt.Serial)a).stopBits = value; }
        internal static void WriteTextLine(object a, object b) { ((System.IO.TextWriter)a).WriteLine((string)b); } // WriteLine2

        // The predicate holders the halves construct and pass to FirstOrDefault: each keeps the value its predicates
        // compare, and matches as the lambdas of .PublishFields.cs do (monitor points by the database id the dialogs store, internal
        // variables by id, a trigger tag by its tag id).
        private sealed class MqttServerEntry
        {
            public FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto connectionConfigNormalDto;

            // The monitor point a connection's value-change push is triggered by.
            public bool MatchesConnectionTag(FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo point) { return point.TagId == connectionConfigNormalDto.TagId; }
        }

        private sealed class TimeFormatEntry
        {
            public FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigTimeFormatDto timeFormatDto;

            // A time format the connection's own format list names.
            public bool MatchesTimeFormat(FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo info)
            {
                return System.Linq.Enumerable.Any(timeFormatDto.TimeFormatInfoCollectionDtos, d => d.TimeId == info.TimeId);
            }
        }

        private sealed class DataConfigureFilter
        {
            public FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto dataConfigure;

            // The monitor point a data configuration's value-change push is triggered by.
            public bool MatchesDataConfigure(FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo point) { return point.TagId == dataConfigure.TagId; }
        }

        private sealed class PredicateCache
        {
            public static readonly PredicateCache Instance = new PredicateCache();

            // The system time format, the fallback when a connection names none.
            public bool IsSystemItem(FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo info) { return info.IsSystem; }

            public bool IsSystemEntry(FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo info) { return info.IsSystem; }
        }

        private sealed class ModelInternalFilter
        {
            public FenviDor.IotMqtt.ConnectionConfigDto.PublishModelData modelData;

            public bool MatchesMonitorPoint(FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo point) { return point.TagId.ToString() == modelData.VariableId; }

            public bool MatchesInternalVariable(FenviDor.Build.IotMqttBuilder.InternalVariableBuilderInfo variable) { return variable.Id == System.Convert.ToInt32(modelData.VariableId); }
        }

        private sealed class ArrayItemContext
        {
            public FenviDor.IotMqtt.ConnectionConfigDto.PublishModelData modelData;

            public bool MatchesMonitorVariable(FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo point) { return point.TagId.ToString() == modelData.VariableId; }

            public bool MatchesInternalTag(FenviDor.Build.IotMqttBuilder.InternalVariableBuilderInfo variable) { return variable.Id == System.Convert.ToInt32(modelData.VariableId); }
        }
    }

    // NullToEmpty, which .ConfigurationLoading.cs calls on a row's text: the text, or "" for null; EscapeJson, which the
    // field writers call on a text they put between quotes: the text with its backslashes and quotes escaped, or "".
    internal static class IotMqttStringExtensions
    {
        internal static string NullToEmpty(this string value) { return value ?? string.Empty; }
        internal static string EscapeJson(this string value) { return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\""); }
    }
}
