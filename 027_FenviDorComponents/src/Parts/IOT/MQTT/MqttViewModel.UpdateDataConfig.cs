/*
 * Opens the edit dialog for the selected MQTT data-configuration entry, then reloads the list and
 * puts back its selection. UpdateDataConfig records which rows are checked and serializes the
 * current connection settings. It loads the connection's combination types and either the publish
 * or the subscribe record for the entry through IotMqttDAL, and rebuilds child business objects
 * from the row's columns and JSON text. Each bound variable's AttributeData is then adjusted to
 * suit its monitor point or internal variable. After the modal dialog closes it marks the project
 * for recompile, calls LodingInit, restores the connection settings from the saved JSON and
 * reselects rows by Id. PubLishDataType applies the same AttributeData rules to nested publish
 * arrays, recursing to any depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using FenviDor.IotMqtt;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.IOT.MQTT.DataView;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using FenviDor.View;
using Newtonsoft.Json;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.Project;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Reflection;
using FenviDor.Models;
using FenviDor.Hmi.Components.Common;
using System.Xml.Serialization;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Macro;

using ICSharpCode.SharpDevelop;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// DataConfigureSelectedItem must be set before this runs, because every later step reads
        /// and writes through it. The entry is edited in place, so the dialog receives the same
        /// object that was filled here.
        /// </summary>
        public void UpdateDataConfig()
        {
            // Runs before any other step, ahead of the MonitorPointInfo lookups further down.
            GetPointInternalVariableData();
            // Maps each AttributeDataType member's DescriptionAttribute text to the member's name.
            // A member with no DescriptionAttribute is keyed by its own name. Dictionary.Add
            // throws ArgumentException if two members resolve to the same key.
            Dictionary<string, string> attributeDataTypeDic = new Dictionary<string, string>();
            foreach (var item in Enum.GetValues(typeof(Common.AttributeDataType)))
            {
                // Reflection on the boxed enum value finds the public static field that declares
                // that member, which is where the DescriptionAttribute sits.
                var fieldInfo = item.GetType().GetField(item.ToString());
                var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                var desc = attributes.FirstOrDefault()?.Description ?? item.ToString();
                var value = (int)item;
                attributeDataTypeDic.Add(desc, ((Common.AttributeDataType)item).ToString());
            }
            // Checked rows are recorded by Id, not by reference. After the reload at the end, the
            // loop there finds rows again by Id in Model.DataConfigure and checks them.
            var selectedIds = new List<int>();
            foreach (var item in Model.DataConfigure)
            {
                if (item.IsSelected)
                {
                    selectedIds.Add(item.Id);
                }
            }
            // The connection settings are saved to a DTO and serialized now, before the dialog can
            // change anything. RestoreInitial receives this text after LodingInit. When
            // ConnectionConfigNormal is null the text stays empty.
            var connect = new ConfigureConnectionDto();
            string jsonString = string.Empty;
            if (ConnectionConfigNormal != null)
            {
                ConnectionConfigNormal.Save(connect);
                jsonString = JsonConvert.SerializeObject(connect);
            }
            // The window manager is resolved from Caliburn.Micro's container, which is separate
            // from the Torvoto IoC used below for the device manager.
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            // 绑定组合参数数据源
            var dataInfo = this.DataConfigureSelectedItem;
            // With no connection selected the list shows every connection's entries, so the
            // entry's own connection is used.
            var connection = ConnectionConfigNormal ?? Model.ConfigureConnection.First(x => x.Id == dataInfo.ConnId);
            // Combination types are read per connection, so entries of different connections can
            // see different lists.
            DataTable combinationDts = IotMqttDAL.GetBinationType(connection.Id);
            // 组合数据
            dataInfo.CombinationTypeDatas = new ObservableCollection<DataConfig.CombinationTypeInfo>();
            // Every column goes through ToString before conversion, so a DBNull cell becomes an
            // empty string. Convert.ToInt32 and Convert.ToBoolean then throw FormatException on
            // it.
            foreach (DataRow combination in combinationDts.Rows)
            {
                var combinationTypeDto = DataConfig.CombinationTypeInfo.CreateAsChild();
                combinationTypeDto.Id = Convert.ToInt32(combination["Id"].ToString());
                combinationTypeDto.Name = combination["Name"].ToString();
                combinationTypeDto.Describe = combination["Describe"].ToString();
                combinationTypeDto.Format = combination["Format"].ToString();
                combinationTypeDto.IsSystem = Convert.ToBoolean(combination["IsSystem"].ToString());
                dataInfo.CombinationTypeDatas.Add(combinationTypeDto);
            }

            // A publish-monitoring entry loads its publish record. Every other Function value
            // takes the subscribe path.
            if (dataInfo.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
            {
                DataTable ConfigPublish = IotMqttDAL.GetPublishByDataConfigId(dataInfo.Id);
                // Only the first row is read. When no publish row exists, ConfigPublishInfoData is
                // left as it already was on the entry.
                if (ConfigPublish.Rows.Count > 0)
                {
                    dataInfo.ConfigPublishInfoData = ConfigPublishInfo.CreateAsChild();
                    dataInfo.ConfigPublishInfoData.Id = Convert.ToInt32(ConfigPublish.Rows[0]["Id"]
                        .ToString());
                    dataInfo.ConfigPublishInfoData.DataConfigId = Convert.ToInt32(ConfigPublish.Rows[0]["DataConfigId"]
                        .ToString());
                    // Guid.Parse throws FormatException if the stored ConfigId is not valid GUID
                    // text.
                    dataInfo.ConfigPublishInfoData.ConfigId = Guid.Parse(ConfigPublish.Rows[0]["ConfigId"]
                        .ToString());
                    dataInfo.ConfigPublishInfoData.ConnId = Convert.ToInt32(ConfigPublish.Rows[0]["ConnectId"]
                        .ToString());
                    dataInfo.ConfigPublishInfoData.Topic = ConfigPublish.Rows[0]["Topic"]
                        .ToString();
                    dataInfo.ConfigPublishInfoData.VariablesCount = Convert.ToInt32(ConfigPublish.Rows[0]["VariablesCount"]
                        .ToString());
                    dataInfo.ConfigPublishInfoData.IsRetain = Convert.ToBoolean(ConfigPublish.Rows[0]["IsRetain"]
                        .ToString());
                    // The comparison is exact and case-sensitive. Any other text, including an
                    // empty cell, gives VariableType.Variable.
                    if (ConfigPublish.Rows[0]["VariableType"].ToString() == "Constant")
                    {
                        dataInfo.ConfigPublishInfoData.VariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataInfo.ConfigPublishInfoData.VariableType = VariableType.Variable;
                    }
                    dataInfo.ConfigPublishInfoData.MaxStringLength = Convert.ToInt32(ConfigPublish.Rows[0]["MaxStringLength"]
                        .ToString()); 
                    // Builds the default address: a Word address with every optional editor field
                    // hidden, bound to the local device. It is used when the column holds no
                    // usable JSON.
                    AddressInfo variableTypeAddress = AddressInfo.CreateAsChild();
                    variableTypeAddress = AddressInfo.CreateAsChild();
                    variableTypeAddress.AddressType = AddressType.Word;
                    variableTypeAddress.AddressLabelIsVisible = false;
                    variableTypeAddress.DataTypeIsVisible = false;
                    variableTypeAddress.SpeedIsVisible = false;
                    variableTypeAddress.SysRegIsVisible = false;
                    variableTypeAddress.UseAddressReferenceIsVisible = false;
                    variableTypeAddress.UseStationReferenceIsVisible = false;
                    variableTypeAddress.WordCountIsVisible = false;
                    // The local device info comes from the Torvoto container's
                    // IAddressDeviceManager and is attached so the address editor knows the
                    // device.
                    var localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    variableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                    // An empty VariableTypeAddress column means no address was ever saved, so the
                    // default Word address is used.
                    if (String.IsNullOrEmpty(ConfigPublish.Rows[0]["VariableTypeAddress"]
                        .ToString()))
                    {
                        dataInfo.ConfigPublishInfoData.VariableTypeAddress = variableTypeAddress;
                    }
                    else
                    { 
                        // Json.NET returns null for the literal text null. That case falls back to
                        // a freshly built default address, just like an empty column.
                        var fromJson =
                            JsonConvert.DeserializeObject<AddressInfoDto>(ConfigPublish.Rows[0]["VariableTypeAddress"]
                                .ToString());
                        if (fromJson == null)
                        {
                            variableTypeAddress = AddressInfo.CreateAsChild();
                            variableTypeAddress.AddressType = AddressType.Word;
                            variableTypeAddress.AddressLabelIsVisible = false;
                            variableTypeAddress.DataTypeIsVisible = false;
                            variableTypeAddress.SpeedIsVisible = false;
                            variableTypeAddress.SysRegIsVisible = false;
                            variableTypeAddress.UseAddressReferenceIsVisible = false;
                            variableTypeAddress.UseStationReferenceIsVisible = false;
                            variableTypeAddress.WordCountIsVisible = false;
                            localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            variableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                            dataInfo.ConfigPublishInfoData.VariableTypeAddress = variableTypeAddress;
                        }
                        else
                        { 
                            // A stored address is rebuilt as a child object from its DTO. The
                            // hidden-field flags set on the default are not applied to it.
                            variableTypeAddress = AddressInfo.FetchAsChild(fromJson);
                        }
                    }
                    // Whichever address was chosen above is assigned here, so the publish record
                    // always ends up with a non-null VariableTypeAddress.
                    dataInfo.ConfigPublishInfoData.VariableTypeAddress = variableTypeAddress;
                    dataInfo.ConfigPublishInfoData.ConfigPublishVariableData = new ObservableCollection<ConfigPublishVariableInfo>();
                    // JsonConfig is kept as raw text. It is not parsed here.
                    dataInfo.ConfigPublishInfoData.JsonConfig = ConfigPublish.Rows[0]["JsonConfig"].ToString();
                    // ConfigPublishData holds a JSON array of variable DTOs. Each DTO becomes a
                    // child ConfigPublishVariableInfo.
                    var listDt = JsonConvert.DeserializeObject<List<IotMqtt.DataConfigDto.ConfigPublishVariableDto>>(ConfigPublish.Rows[0]["ConfigPublishData"]
                        .ToString());
                    foreach (IotMqtt.DataConfigDto.ConfigPublishVariableDto item in listDt)
                    {
                        var configPublishVariableInfo = DataConfig.ConfigPublishVariableInfo.FetchAsChild(item);
                        // ConnId is taken from the data-configuration entry, not from the row's
                        // ConnectId column.
                        configPublishVariableInfo.ConnId = dataInfo.ConnId;
                        dataInfo.ConfigPublishInfoData.ConfigPublishVariableData.Add(configPublishVariableInfo);
                    }
                    // Adjusts AttributeData so it fits the variable's source. Entries whose
                    // VariableId is "0" keep their AttributeData, but their nested arrays are
                    // still processed further down.
                    foreach (var item in dataInfo.ConfigPublishInfoData.ConfigPublishVariableData)
                    {
                        if (item.VariableId != "0")
                        {
                            // MonitorInternalType values other than Monitor and Internal leave
                            // AttributeData unchanged.
                            switch (item.MoniInterType)
                            {
                                case MonitorInternalType.Monitor:
                                    // The point is matched by comparing the string form of TagId
                                    // to VariableId. If no point matches, AttributeData is left as
                                    // loaded.
                                    var addressVariableInfo =
                                        MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                                    if (addressVariableInfo != null)
                                    {
                                        // A Bit point keeps Boolean or String. Any other type is
                                        // replaced by the result of GetDataTypeSync for the
                                        // point's DataType. For example, a Bit point saved as Long
                                        // is switched to whatever GetDataTypeSync returns.
                                        if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Bit)
                                        {
                                            if (item.AttributeData != AttributeDataType.Boolean && item.AttributeData != AttributeDataType.String)
                                            {
                                                item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                            }
                                        }
                                        else if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Word)
                                        {
                                            // A Word point loses Boolean, String, Condition and
                                            // Int, which are replaced from the point's DataType;
                                            // all other types are kept. Points of any other
                                            // AddressType are not touched.
                                            if (item.AttributeData == AttributeDataType.Boolean || item.AttributeData == AttributeDataType.String || item.AttributeData == AttributeDataType.Condition || item.AttributeData == AttributeDataType.Int)
                                                item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                        }
                                    }
                                    break;
                                case MonitorInternalType.Internal:
                                    // An internal variable may be String or Long. Anything else is
                                    // forced to Long; for example, Int becomes Long.
                                    if (item.AttributeData != AttributeDataType.String && item.AttributeData != AttributeDataType.Long)
                                    {
                                        item.AttributeData = AttributeDataType.Long;
                                    }

                                    break;
                            }
                        }
                        // Array entries carry their own children. PubLishDataType applies the same
                        // rules to them at every nesting level.
                        if (item.ConfigPublishArrarData.Count > 0)
                        {
                            PubLishDataType(item.ConfigPublishArrarData);
                        }

                    }
                    // The cache fields mirror the main topic fields. The same exact "Constant"
                    // test applies, and an empty cell again throws in Convert.ToInt32.
                    dataInfo.ConfigPublishInfoData.CacheTopic = ConfigPublish.Rows[0]["CacheTopic"].ToString();
                    if (ConfigPublish.Rows[0]["CacheVariableType"].ToString() == "Constant")
                    {
                        dataInfo.ConfigPublishInfoData.CacheVariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataInfo.ConfigPublishInfoData.CacheVariableType = VariableType.Variable;
                    }
                    dataInfo.ConfigPublishInfoData.CacheMaxStringLength =
                        Convert.ToInt32(ConfigPublish.Rows[0]["CacheMaxStringLength"].ToString());
                    //加载传送地址 传送地址的类型都默认为整数 不可为空
                    AddressInfo CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                    CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                    CacheVariableTypeAddress.AddressType = AddressType.Word;
                    CacheVariableTypeAddress.AddressLabelIsVisible = false;
                    CacheVariableTypeAddress.DataTypeIsVisible = false;
                    CacheVariableTypeAddress.SpeedIsVisible = false;
                    CacheVariableTypeAddress.SysRegIsVisible = false;
                    CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                    CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                    CacheVariableTypeAddress.WordCountIsVisible = false;
                    localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                    // The cache address follows the same fallback as VariableTypeAddress: an empty
                    // column or JSON null gives the default Word address, and anything else is
                    // fetched from the DTO.
                    if (string.IsNullOrEmpty(ConfigPublish.Rows[0]["CacheVariableTypeAddress"]
                        .ToString()))
                    {
                        dataInfo.ConfigPublishInfoData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                    }
                    else
                    {
                        var fromJson =
                            JsonConvert.DeserializeObject<AddressInfoDto>(ConfigPublish.Rows[0]["CacheVariableTypeAddress"].ToString());
                        if (fromJson == null)
                        {
                            CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                            CacheVariableTypeAddress.AddressType = AddressType.Word;
                            CacheVariableTypeAddress.AddressLabelIsVisible = false;
                            CacheVariableTypeAddress.DataTypeIsVisible = false;
                            CacheVariableTypeAddress.SpeedIsVisible = false;
                            CacheVariableTypeAddress.SysRegIsVisible = false;
                            CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                            CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                            CacheVariableTypeAddress.WordCountIsVisible = false;
                            localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                            dataInfo.ConfigPublishInfoData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                        }
                        else
                        {
                            CacheVariableTypeAddress = AddressInfo.FetchAsChild(fromJson);
                        }
                    }
                    // This assignment makes sure the publish record always ends up with a non-null
                    // CacheVariableTypeAddress.
                    dataInfo.ConfigPublishInfoData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                }
            }
            else
            {
                // The subscribe path mirrors the publish path field for field, but it reads
                // GetSubscribeByDataConfigId and fills ConfigSubscribeData. With no row,
                // ConfigSubscribeData is left unchanged.
                DataTable configSubscribe = IotMqttDAL.GetSubscribeByDataConfigId(dataInfo.Id);
                if (configSubscribe.Rows.Count > 0)
                {
                    dataInfo.ConfigSubscribeData = ConfigSubscribeInfo.CreateAsChild();
                    dataInfo.ConfigSubscribeData.Id = Convert.ToInt32(configSubscribe.Rows[0]["Id"]
                        .ToString());
                    dataInfo.ConfigSubscribeData.DataConfigId = Convert.ToInt32(configSubscribe.Rows[0]["DataConfigId"]
                        .ToString());
                    dataInfo.ConfigSubscribeData.ConfigId = Guid.Parse(configSubscribe.Rows[0]["ConfigId"]
                        .ToString());
                    // The stored ConnectId is copied onto the record. Each subscribe variable
                    // below still gets the entry's ConnId instead.
                    dataInfo.ConfigSubscribeData.ConnId = Convert.ToInt32(configSubscribe.Rows[0]["ConnectId"].ToString());
                    dataInfo.ConfigSubscribeData.Topic = configSubscribe.Rows[0]["Topic"].ToString();
                    dataInfo.ConfigSubscribeData.VariablesCount = Convert.ToInt32(configSubscribe.Rows[0]["VariablesCount"].ToString());
                    dataInfo.ConfigSubscribeData.ConfigSubscribeVariableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                    dataInfo.ConfigSubscribeData.JsonConfig = configSubscribe.Rows[0]["JsonConfig"].ToString();
                    if (configSubscribe.Rows[0]["VariableType"].ToString() == "Constant")
                    {
                        dataInfo.ConfigSubscribeData.VariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataInfo.ConfigSubscribeData.VariableType = VariableType.Variable;
                    }
                    dataInfo.ConfigSubscribeData.MaxStringLength = Convert.ToInt32(configSubscribe.Rows[0]["MaxStringLength"].ToString());
                    //加载传送地址 传送地址的类型都默认为整数 不可为空
                    AddressInfo variableTypeAddress = AddressInfo.CreateAsChild();
                    variableTypeAddress.AddressType = AddressType.Word;
                    variableTypeAddress.AddressLabelIsVisible = false;
                    variableTypeAddress.DataTypeIsVisible = false;
                    variableTypeAddress.SpeedIsVisible = false;
                    variableTypeAddress.SysRegIsVisible = false;
                    variableTypeAddress.UseAddressReferenceIsVisible = false;
                    variableTypeAddress.UseStationReferenceIsVisible = false;
                    variableTypeAddress.WordCountIsVisible = false;
                    var localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    variableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                    // An empty column keeps the default Word address built just above.
                    if (string.IsNullOrEmpty(configSubscribe.Rows[0]["VariableTypeAddress"].ToString()))
                    {
                        dataInfo.ConfigSubscribeData.VariableTypeAddress = variableTypeAddress;
                    }
                    else
                    {
                        var fromJson = JsonConvert.DeserializeObject<AddressInfoDto>(configSubscribe.Rows[0]["VariableTypeAddress"].ToString());
                        // Unlike the publish path, a JSON null result does not build a second
                        // default. The default built above is kept as it is.
                        if (fromJson != null)
                        {
                            variableTypeAddress = AddressInfo.FetchAsChild(fromJson);
                        }
                    }
                    dataInfo.ConfigSubscribeData.VariableTypeAddress = variableTypeAddress;
                    // ConfigSubscribeData is deserialized into DTOs. Each DTO becomes a child
                    // ConfigSubscribeVariableInfo carrying the entry's ConnId.
                    List<IotMqtt.DataConfigDto.ConfigSubscribeVariableDto> listDt = JsonConvert.DeserializeObject<List<IotMqtt.DataConfigDto.ConfigSubscribeVariableDto>>(configSubscribe.Rows[0]["ConfigSubscribeData"].ToString());
                    foreach (IotMqtt.DataConfigDto.ConfigSubscribeVariableDto item in listDt)
                    {
                        var configSubscribeVariableInfo = ConfigSubscribeVariableInfo.FetchAsChild(item);
                        configSubscribeVariableInfo.ConnId = dataInfo.ConnId;
                        dataInfo.ConfigSubscribeData.ConfigSubscribeVariableData.Add(configSubscribeVariableInfo);
                    }
                    // The same AttributeData rules as on the publish side: Bit points keep only
                    // Boolean or String, Word points drop Boolean, String, Condition and Int, and
                    // internal variables become Long unless they are String or Long.
                    foreach (var item in dataInfo.ConfigSubscribeData.ConfigSubscribeVariableData)
                    {
                        if (item.VariableId != "0")
                        {
                            switch (item.MoniInterType)
                            {
                                case MonitorInternalType.Monitor:
                                    var addressVariableInfo =
                                        MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                                    if (addressVariableInfo != null)
                                    {
                                        if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Bit)
                                        {
                                            if (item.AttributeData != AttributeDataType.Boolean && item.AttributeData != AttributeDataType.String)
                                            {
                                                item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                            }
                                        }
                                        else if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Word)
                                        {
                                            if (item.AttributeData == AttributeDataType.Boolean || item.AttributeData == AttributeDataType.String || item.AttributeData == AttributeDataType.Condition || item.AttributeData == AttributeDataType.Int)
                                                item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                        }
                                    }
                                    break;
                                case MonitorInternalType.Internal:
                                    if (item.AttributeData != AttributeDataType.String && item.AttributeData != AttributeDataType.Long)
                                    {
                                        item.AttributeData = AttributeDataType.Long;
                                    }

                                    break;
                            }
                        }
                        // Nested subscribe arrays are handed to SubscribeDataType.
                        if (item.ConfigSubscribeArrarData.Count > 0)
                        {
                            SubscribeDataType(item.ConfigSubscribeArrarData);
                        }

                    }
                    // The cache topic, its variable type and its maximum string length are read
                    // like their publish counterparts, with non-"Constant" text mapping to
                    // Variable.
                    dataInfo.ConfigSubscribeData.CacheTopic = configSubscribe.Rows[0]["CacheTopic"].ToString();
                    if (configSubscribe.Rows[0]["CacheVariableType"].ToString() == "Constant")
                    {
                        dataInfo.ConfigSubscribeData.CacheVariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataInfo.ConfigSubscribeData.CacheVariableType = VariableType.Variable;
                    }
                    dataInfo.ConfigSubscribeData.CacheMaxStringLength =
                        Convert.ToInt32(configSubscribe.Rows[0]["CacheMaxStringLength"].ToString());
                    //加载传送地址 传送地址的类型都默认为整数 不可为空
                    AddressInfo CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                    CacheVariableTypeAddress.AddressType = AddressType.Word;
                    CacheVariableTypeAddress.AddressLabelIsVisible = false;
                    CacheVariableTypeAddress.DataTypeIsVisible = false;
                    CacheVariableTypeAddress.SpeedIsVisible = false;
                    CacheVariableTypeAddress.SysRegIsVisible = false;
                    CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                    CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                    CacheVariableTypeAddress.WordCountIsVisible = false;
                    localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                    // The cache address on the subscribe side uses the full fallback. An empty
                    // column or JSON null both give a fresh default Word address.
                    if (string.IsNullOrEmpty(configSubscribe.Rows[0]["CacheVariableTypeAddress"]
                        .ToString()))
                    {
                        dataInfo.ConfigSubscribeData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                    }
                    else
                    {
                        var fromJson =
                            JsonConvert.DeserializeObject<AddressInfoDto>(configSubscribe.Rows[0]["CacheVariableTypeAddress"].ToString());
                        if (fromJson == null)
                        {
                            CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                            CacheVariableTypeAddress.AddressType = AddressType.Word;
                            CacheVariableTypeAddress.AddressLabelIsVisible = false;
                            CacheVariableTypeAddress.DataTypeIsVisible = false;
                            CacheVariableTypeAddress.SpeedIsVisible = false;
                            CacheVariableTypeAddress.SysRegIsVisible = false;
                            CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                            CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                            CacheVariableTypeAddress.WordCountIsVisible = false;
                            localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                            dataInfo.ConfigSubscribeData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                        }
                        else
                        {
                            CacheVariableTypeAddress = AddressInfo.FetchAsChild(fromJson);
                        }
                    }
                    // This assignment makes sure the subscribe record always ends up with a
                    // non-null CacheVariableTypeAddress.
                    dataInfo.ConfigSubscribeData.CacheVariableTypeAddress = CacheVariableTypeAddress;
                }
            }

            // When the connection uses a constant variable type, a constant-typed topic that is
            // still empty defaults to the connection's DeviceID. Topics that are already set are
            // kept. This runs after loading, so it only fills gaps left in the stored records.
            if (connection.ConnectionConfigNormal.VariableType == VariableType.Constant)
            {
                if (dataInfo.ConfigPublishInfoData.VariableType == VariableType.Constant && string.IsNullOrEmpty(dataInfo.ConfigPublishInfoData.Topic))
                {
                    dataInfo.ConfigPublishInfoData.Topic = connection.ConnectionConfigNormal.DeviceID;
                }
                if (dataInfo.ConfigSubscribeData.VariableType == VariableType.Constant && string.IsNullOrEmpty(dataInfo.ConfigSubscribeData.Topic))
                {
                    dataInfo.ConfigSubscribeData.Topic = connection.ConnectionConfigNormal.DeviceID;
                }
            }

            // The dialog is given the entry and the connection's offline-cache flag. ShowDialog
            // blocks until the window closes, so everything below runs afterwards.
            var dataConfigViewModel = new DataConfigureViewModel(dataInfo, connection.ConnectionConfigNormal.IsEnableOfflineCache);
            windowManager.ShowDialog(dataConfigViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            this.IsIsCheckedSelectAll = MontorsIsCheckedSelectAll;
            // The recompile flag is set whenever the dialog closes, however it was closed.
            FsProjectService.IsRecompileBuild = true;
            // The list is reloaded first and the saved connection settings are restored after it.
            // In the reverse order the reload could replace the restored settings.
            LodingInit();
            RestoreInitial(jsonString);
            // LastOrDefault is only the fallback. The loop below replaces it with each previously
            // checked row it finds, so the last surviving id wins. For example, with selectedIds
            // [3, 7] the row with Id 7 ends up selected; if Id 7 no longer exists, Id 3 does.
            DataConfigureSelectedItem = Model.DataConfigure.LastOrDefault();
            foreach (var id in selectedIds)
            {
                // FindIndex returns -1 for an id whose row disappeared during the reload, and that
                // id is skipped.
                var selectItem = Model.DataConfigure.FindIndex(x => x.Id == id);
                if (selectItem != -1)
                {
                    Model.DataConfigure[selectItem].IsSelected = true;
                    DataConfigureSelectedItem = Model.DataConfigure[selectItem];
                }
            }
            // The delete and update enabled states depend on the selection, which has just
            // changed, so bindings are told to re-read them.
            this.NotifyOfPropertyChange(() => this.IsDataConfigDelEnabled);
            this.NotifyOfPropertyChange(() => this.IsDataConfigUpdEnabled);

        }


        /// <summary>
        /// Applies the AttributeData rules of UpdateDataConfig to one level of publish array
        /// entries, then recurses into each entry's own array. The depth follows the nesting of the
        /// loaded data. Entries are changed in place, and nothing is returned.
        /// </summary>
        private void PubLishDataType(ObservableCollection<ConfigPublishVariableInfo> ConfigPublishArrarData)
        {
            foreach (var item in ConfigPublishArrarData)
            {
                // A VariableId of "0" skips the type adjustment for this entry only; its children
                // are still visited.
                if (item.VariableId != "0")
                {
                    switch (item.MoniInterType)
                    {
                        case MonitorInternalType.Monitor:
                            // A point is found by the string form of its TagId. With no match, the
                            // entry keeps its loaded type.
                            var addressVariableInfo =
                                MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                            if (addressVariableInfo != null)
                            {
                                if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Bit)
                                {
                                    if (item.AttributeData != AttributeDataType.Boolean && item.AttributeData != AttributeDataType.String)
                                    {
                                        item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                    }
                                }
                                else if (addressVariableInfo.AddressType == FenviDor.Hmi.Address.AddressType.Word)
                                {
                                    // Word points replace Boolean, String, Condition and Int with
                                    // the type derived from the point's DataType. Other types stay
                                    // as they are.
                                    if (item.AttributeData == AttributeDataType.Boolean || item.AttributeData == AttributeDataType.String || item.AttributeData == AttributeDataType.Condition || item.AttributeData == AttributeDataType.Int)
                                        item.AttributeData = GetDataTypeSync((addressVariableInfo.DataType));
                                }
                            }
                            break;
                        case MonitorInternalType.Internal:
                            // Internal variables keep String or Long and are otherwise forced to
                            // Long.
                            if (item.AttributeData != AttributeDataType.String && item.AttributeData != AttributeDataType.Long)
                            {
                                item.AttributeData = AttributeDataType.Long;
                            }

                            break;
                    }
                }
                // Recursion stops at entries whose ConfigPublishArrarData is empty.
                if (item.ConfigPublishArrarData.Count > 0)
                {
                    PubLishDataType(item.ConfigPublishArrarData);
                }

            }
        }
    }
}
