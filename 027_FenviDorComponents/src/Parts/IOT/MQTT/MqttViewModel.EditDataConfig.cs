/*
 * Opens the data-configuration editor for the selected MQTT data entry and rebuilds the view
 * model's state once the editor closes. UpdateDataConfigEditCommand loads the entry's combination
 * types from the database, then either its publish or its subscribe settings. Child models are
 * rebuilt from stored JSON, and each bound variable's attribute data type is corrected against the
 * current monitor points. Empty constant topics are filled from the connection's device ID before
 * DataConfigureViewModel is shown modally. After the dialog closes, state is reloaded through
 * LodingInit and RestoreInitial from a JSON snapshot of the connection taken on entry, the
 * previously checked entries are checked again, and the project's recompile flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using Torvoto.Obdetor.Commons;
using Newtonsoft.Json;
using FenviDor.DAL;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.Components.Parts.IOT.MQTT.DataView;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.SharpDevelop;
using Brushes = System.Windows.Media.Brushes;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using IoC = Torvoto.Infrastructure.IoC;
using CombinationTypeInfo = FenviDor.Components.Parts.IOT.MQTT.DataConfig.CombinationTypeInfo;

// ReSharper disable once CheckNamespace
namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {        
        #region 执行Command

        /// <summary>
        /// 数据配置的数据发生变化时更新其数据
        /// </summary>
        public void UpdateDataConfigEditCommand()
        {
            // Called first, before the MonitorPointInfo lookups further down that match stored
            // variables to monitor points by tag ID.
            GetPointInternalVariableData();

            // 获取所有选中的 
            List<int> checkedDataConfigure = new List<int>();
            // Ids are kept instead of item references so they can be matched by Id against
            // Model.DataConfigure after the dialog closes and the list has been reloaded.
            foreach (var item in Model.DataConfigure)
            {
                if (item.IsSelected)
                    checkedDataConfigure.Add(item.Id);
            }

            // 获取进入编辑的时候的快照
            ConfigureConnectionDto connectionDto = new ConfigureConnectionDto();
            // Stays empty when no connection is selected, so RestoreInitial then receives an empty
            // string.
            string jsonConfigBefore = string.Empty;
            if (ConnectionConfigNormal != null)
            {
                // The snapshot is taken before the dialog opens, so RestoreInitial gets the
                // connection settings as they were on entry, not as edited.
                ConnectionConfigNormal.Save(connectionDto);
                jsonConfigBefore = JsonConvert.SerializeObject(connectionDto);
            }

            // The window manager comes from Caliburn's container, while the address device manager
            // below comes from the Torvoto IoC alias.
            IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            // dataConfig is dereferenced below without a null check, so an entry must be selected
            // before this command runs.
            var dataConfig = DataConfigureSelectedItem;
            // With no connection selected the list shows every connection's entries, so the
            // entry's own connection is used.
            var connection = ConnectionConfigNormal ?? Model.ConfigureConnection.First(x => x.Id == dataConfig.ConnId);

            #region 获取组合内容类型
            // Combination types are looked up by connection id. The collection is replaced rather
            // than appended to, so repeated edits of the same entry don't accumulate duplicates.
            var dtbl = IotMqttDAL.GetBinationType(connection.Id);
            dataConfig.CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
            foreach (DataRow item in dtbl.Rows)
            {
                CombinationTypeInfo model =
                    FenviDor.Components.Parts.IOT.MQTT.DataConfig.CombinationTypeInfo.CreateAsChild();
                // Every column is read through ToString and then converted, so Id must hold
                // integer text, and IsSystem must hold "True" or "False" in any letter case; other
                // text throws FormatException.
                model.Id = Convert.ToInt32(item["Id"].ToString());
                model.Name = item["Name"].ToString();
                model.Describe = item["Describe"].ToString();
                model.Format = item["Format"].ToString();
                model.IsSystem = Convert.ToBoolean(item["IsSystem"].ToString());
                dataConfig.CombinationTypeDatas.Add(model);
            }
            #endregion

            // 编辑Publish的各项配置
            if (dataConfig.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
            {
                #region 获取 ConfigPublishInfoData

                // Only Publishmonitorin takes this branch; any other Function value is treated as
                // a subscribe entry and loads the subscribe table instead.
                DataTable dt = IotMqttDAL.GetPublishByDataConfigId(dataConfig.Id);
                // Only the first row is read and any further rows are ignored. With no rows,
                // ConfigPublishInfoData keeps whatever object it already held.
                if (dt.Rows.Count > 0)
                {
                    # region 赋值根类

                    // A new child object replaces the previous one, so fields not set below keep
                    // the defaults of CreateAsChild.
                    dataConfig.ConfigPublishInfoData = ConfigPublishInfo.CreateAsChild();
                    dataConfig.ConfigPublishInfoData.Id = Convert.ToInt32(dt.Rows[0]["Id"].ToString());
                    dataConfig.ConfigPublishInfoData.DataConfigId = Convert.ToInt32(dt.Rows[0]["DataConfigId"].ToString());
                    // ConfigId must be GUID text; Guid.Parse throws otherwise. The ConnectId
                    // column is stored in ConnId.
                    dataConfig.ConfigPublishInfoData.ConfigId = Guid.Parse(dt.Rows[0]["ConfigId"].ToString());
                    dataConfig.ConfigPublishInfoData.ConnId = Convert.ToInt32(dt.Rows[0]["ConnectId"].ToString());
                    dataConfig.ConfigPublishInfoData.Topic = dt.Rows[0]["Topic"].ToString();
                    dataConfig.ConfigPublishInfoData.VariablesCount = Convert.ToInt32(dt.Rows[0]["VariablesCount"].ToString());
                    dataConfig.ConfigPublishInfoData.IsRetain = Convert.ToBoolean(dt.Rows[0]["IsRetain"].ToString());
                    // The string comparison is ordinal and case-sensitive: only the exact text
                    // "Constant" gives Constant, and anything else, including empty or "constant",
                    // gives Variable.
                    if (dt.Rows[0]["VariableType"].ToString() == "Constant")
                    {
                        dataConfig.ConfigPublishInfoData.VariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataConfig.ConfigPublishInfoData.VariableType = VariableType.Variable;
                    }
                    // MaxStringLength, like the other counts, must be integer text for
                    // Convert.ToInt32 to succeed.
                    dataConfig.ConfigPublishInfoData.MaxStringLength = Convert.ToInt32(dt.Rows[0]["MaxStringLength"].ToString());

                    // Default address for the variable topic: a word address
                    // with every optional field of the address editor hidden. It is tied to the
                    // local device.
                    AddressInfo info = AddressInfo.CreateAsChild();
                    // Built before the stored value is examined so it can serve as the fallback
                    // whenever nothing usable is stored.
                    info = AddressInfo.CreateAsChild();
                    info.AddressType = AddressType.Word;
                    info.AddressLabelIsVisible = false;
                    info.DataTypeIsVisible = false;
                    info.SpeedIsVisible = false;
                    info.SysRegIsVisible = false;
                    info.UseAddressReferenceIsVisible = false;
                    info.UseStationReferenceIsVisible = false;
                    info.WordCountIsVisible = false;

                    // The default address is bound to the local device reported by the address
                    // device manager.
                    var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    info.LocalDeviceInfo = deviceInfo;
                    // Three outcomes: an empty column keeps the default; JSON that deserializes to
                    // null, such as the text "null", gets a freshly built default of the same
                    // shape; anything else is turned into an AddressInfo through FetchAsChild.
                    if (string.IsNullOrEmpty(dt.Rows[0]["VariableTypeAddress"].ToString()))
                        dataConfig.ConfigPublishInfoData.VariableTypeAddress = info;
                    else
                    {
                        AddressInfoDto model = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["VariableTypeAddress"].ToString());
                        if (model == null)
                        {
                            info = AddressInfo.CreateAsChild();
                            info.AddressType = AddressType.Word;
                            info.AddressLabelIsVisible = false;
                            info.DataTypeIsVisible = false;
                            info.SpeedIsVisible = false;
                            info.SysRegIsVisible = false;
                            info.UseAddressReferenceIsVisible = false;
                            info.UseStationReferenceIsVisible = false;
                            info.WordCountIsVisible = false;
                            deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            info.LocalDeviceInfo = deviceInfo;
                            dataConfig.ConfigPublishInfoData.VariableTypeAddress = info;
                        }
                        else info = AddressInfo.FetchAsChild(model);
                    }
                    // This final assignment covers all three paths, so VariableTypeAddress always
                    // ends up holding the address chosen above.
                    dataConfig.ConfigPublishInfoData.VariableTypeAddress = info;
                    // A new collection is created before filling, so variables from an earlier
                    // load are dropped.
                    dataConfig.ConfigPublishInfoData.ConfigPublishVariableData = new ObservableCollection<ConfigPublishVariableInfo>();
                    // JsonConfig is copied as raw text and not parsed here.
                    dataConfig.ConfigPublishInfoData.JsonConfig = dt.Rows[0]["JsonConfig"].ToString();
                    // The ConfigPublishData column holds a JSON array of variable DTOs; each one
                    // becomes a child model, kept in stored order.
                    foreach (ConfigPublishVariableDto item in JsonConvert.DeserializeObject<List<ConfigPublishVariableDto>>(dt.Rows[0]["ConfigPublishData"].ToString()))
                    {
                        ConfigPublishVariableInfo model = FenviDor.Components.Parts.IOT.MQTT.DataConfig.ConfigPublishVariableInfo.FetchAsChild(item);
                        // Each variable takes the entry's ConnId, so all of them point at the same
                        // connection as the entry itself.
                        model.ConnId = dataConfig.ConnId;
                        dataConfig.ConfigPublishInfoData.ConfigPublishVariableData.Add(model);
                    }

                    // Correction pass: a VariableId of "0" means no tag is bound, and such
                    // variables keep their stored data type.
                    foreach (ConfigPublishVariableInfo item in dataConfig.ConfigPublishInfoData.ConfigPublishVariableData)
                    {
                        // 如果存储了标签ID,则校正属性数据类型
                        if (item.VariableId != "0")
                        {
                            // Only Monitor and TextMonitor are corrected; variables with any other
                            // MoniInterType keep their stored AttributeData.
                            switch (item.MoniInterType)
                            {
                                // 如果存储的是点监测,还需要判断如果数据类型不匹配,则要进行设置
                                case MonitorInternalType.Monitor:
                                    // 当前绑定点值的监测点信息
                                    FenviDor.Models.HMI.MqttModel.MqttAddressMonitorPointInfoModel mqttAddressMonitorPointInfo = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);


                                    // The match compares TagId.ToString() with the stored
                                    // VariableId string, so "12" matches TagId 12. When no monitor
                                    // point matches, the stored type is left unchanged.
                                    if (mqttAddressMonitorPointInfo != null)
                                    {
                                        // 参数分类
                                        switch (mqttAddressMonitorPointInfo.AddressType)
                                        {
                                            // 参数监测点
                                            case AddressType.FromStation:
                                                // 参数监测点值类型非数组数组时判断是否是数组数据类型
                                                switch (item.AttributeData)
                                                {
                                                    // Parameter points keep the array kinds Array and
                                                    // 自定义数组 as stored. Any other stored type is replaced
                                                    // by the type GetDataTypeSync derives from the
                                                    // point's DataType.
                                                    case AttributeDataType.Array:
                                                    case AttributeDataType.自定义数组: 
                                                        break;
                                                    default:
                                                        // For example, a stored scalar type on a FromStation
                                                        // point is overwritten with the point's own data
                                                        // type, which keeps the variable in step with the
                                                        // point if the point changed.
                                                        item.AttributeData = GetDataTypeSync(mqttAddressMonitorPointInfo.DataType);                                                    
                                                        break;
                                                }
                                                break;
                                            // 内部变量也
                                            case AddressType.Word:
                                                // 内部变量值类型为数组数据类型时按监测点数据类型设置
                                                switch (item.AttributeData)
                                                {
                                                    // Internal Word variables follow the opposite rule:
                                                    // the four array kinds are replaced by the point's
                                                    // data type, and scalar types are kept as stored.
                                                    case AttributeDataType.Array:
                                                    case AttributeDataType.字符数组:
                                                    case AttributeDataType.自定义数组:
                                                    case AttributeDataType.二进制数组:
                                                        item.AttributeData = GetDataTypeSync(mqttAddressMonitorPointInfo.DataType);
                                                        break;
                                                }

                                                break;
                                        }
                                    }
                                    break;
                                // 文本监测
                                case MonitorInternalType.TextMonitor:
                                    // Text monitors must be 字符数组 or Array. Any other stored type,
                                    // such as a scalar, is forced to 字符数组.
                                    if (item.AttributeData != AttributeDataType.字符数组 && item.AttributeData != AttributeDataType.Array)
                                        item.AttributeData = AttributeDataType.字符数组;
                                    break;
                            }
                        }


                        // Array entries are passed to PubLishDataType only when the variable has
                        // at least one.
                        if (item.ConfigPublishArrarData.Count > 0)
                            PubLishDataType(item.ConfigPublishArrarData);
                    }
                    // The cache fields are parsed by the same rules as the main topic: exact
                    // "Constant" text, integer length, and a three-way address fallback.
                    dataConfig.ConfigPublishInfoData.CacheTopic = dt.Rows[0]["CacheTopic"].ToString();
                    if (dt.Rows[0]["CacheVariableType"].ToString() == "Constant")
                    {
                        dataConfig.ConfigPublishInfoData.CacheVariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataConfig.ConfigPublishInfoData.CacheVariableType = VariableType.Variable;
                    }
                    dataConfig.ConfigPublishInfoData.CacheMaxStringLength = Convert.ToInt32(dt.Rows[0]["CacheMaxStringLength"].ToString());

                    // The default cache address has the same shape as the main default: a Word
                    // address with every optional editor field hidden.
                    AddressInfo cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                    cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                    cacheTaholdingages.AddressType = AddressType.Word;
                    cacheTaholdingages.AddressLabelIsVisible = false;
                    cacheTaholdingages.DataTypeIsVisible = false;
                    cacheTaholdingages.SpeedIsVisible = false;
                    cacheTaholdingages.SysRegIsVisible = false;
                    cacheTaholdingages.UseAddressReferenceIsVisible = false;
                    cacheTaholdingages.UseStationReferenceIsVisible = false;
                    cacheTaholdingages.WordCountIsVisible = false;

                    var cacheDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    cacheTaholdingages.LocalDeviceInfo = cacheDeviceInfo;

                    // Empty text keeps the default, JSON that deserializes to null gets a new
                    // default, and any other value goes through FetchAsChild.
                    if (string.IsNullOrEmpty(dt.Rows[0]["CacheVariableTypeAddress"].ToString()))
                        dataConfig.ConfigPublishInfoData.CacheVariableTypeAddress = cacheTaholdingages;
                    else
                    {
                        AddressInfoDto model = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["CacheVariableTypeAddress"].ToString());
                        if (model == null)
                        {
                            cacheTaholdingages = AddressInfo.CreateAsChild();
                            cacheTaholdingages.AddressType = AddressType.Word;
                            cacheTaholdingages.AddressLabelIsVisible = false;
                            cacheTaholdingages.DataTypeIsVisible = false;
                            cacheTaholdingages.SpeedIsVisible = false;
                            cacheTaholdingages.SysRegIsVisible = false;
                            cacheTaholdingages.UseAddressReferenceIsVisible = false;
                            cacheTaholdingages.UseStationReferenceIsVisible = false;
                            cacheTaholdingages.WordCountIsVisible = false;
                            deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            cacheTaholdingages.LocalDeviceInfo = deviceInfo;
                            dataConfig.ConfigPublishInfoData.CacheVariableTypeAddress = cacheTaholdingages;
                        }
                        else cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.FetchAsChild(model);
                    }

                    // The final assignment again covers all three paths.
                    dataConfig.ConfigPublishInfoData.CacheVariableTypeAddress = cacheTaholdingages;

                    #endregion
                }

                #endregion
            }
            else
            {
                #region 获取 ConfigSubscribeData

                // The subscribe branch mirrors the publish branch, with subscribe tables, DTOs and
                // model types.
                DataTable dt = IotMqttDAL.GetSubscribeByDataConfigId(dataConfig.Id);
                // Only the first row is used. With no rows, ConfigSubscribeData keeps its previous
                // object.
                if (dt.Rows.Count > 0)
                {
                    # region 赋值根类

                    dataConfig.ConfigSubscribeData = ConfigSubscribeInfo.CreateAsChild();
                    dataConfig.ConfigSubscribeData.Id = Convert.ToInt32(dt.Rows[0]["Id"].ToString());
                    dataConfig.ConfigSubscribeData.DataConfigId = Convert.ToInt32(dt.Rows[0]["DataConfigId"].ToString());
                    // ConfigId must parse as a GUID, and the numeric columns must hold integer
                    // text, or the conversion throws.
                    dataConfig.ConfigSubscribeData.ConfigId = Guid.Parse(dt.Rows[0]["ConfigId"].ToString());
                    dataConfig.ConfigSubscribeData.ConnId = Convert.ToInt32(dt.Rows[0]["ConnectId"].ToString());
                    dataConfig.ConfigSubscribeData.Topic = dt.Rows[0]["Topic"].ToString();
                    dataConfig.ConfigSubscribeData.VariablesCount = Convert.ToInt32(dt.Rows[0]["VariablesCount"].ToString());                    
                    // The variable collection is created before the loop below fills it, so no
                    // earlier variables carry over.
                    dataConfig.ConfigSubscribeData.ConfigSubscribeVariableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                    dataConfig.ConfigSubscribeData.JsonConfig = dt.Rows[0]["JsonConfig"].ToString();
                    // The compare is ordinal and case-sensitive: only exact "Constant" yields
                    // Constant, and all other text yields Variable.
                    if (dt.Rows[0]["VariableType"].ToString() == "Constant")
                        dataConfig.ConfigSubscribeData.VariableType = VariableType.Constant;
                    else
                        dataConfig.ConfigSubscribeData.VariableType = VariableType.Variable;
                    dataConfig.ConfigSubscribeData.MaxStringLength = Convert.ToInt32(dt.Rows[0]["MaxStringLength"].ToString());

                    // The default Word address, tied to the local device, is kept unless the
                    // stored JSON yields an object.
                    AddressInfo taholdingages = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                    taholdingages.AddressType = AddressType.Word;
                    taholdingages.AddressLabelIsVisible = false;
                    taholdingages.DataTypeIsVisible = false;
                    taholdingages.SpeedIsVisible = false;
                    taholdingages.SysRegIsVisible = false;
                    taholdingages.UseAddressReferenceIsVisible = false;
                    taholdingages.UseStationReferenceIsVisible = false;
                    taholdingages.WordCountIsVisible = false;
                    var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    taholdingages.LocalDeviceInfo = deviceInfo;
                    // As on the publish side and for the cache address, stored JSON that deserializes
                    // to null keeps the default address built above.
                    if (string.IsNullOrEmpty(dt.Rows[0]["VariableTypeAddress"].ToString()))
                    {
                        dataConfig.ConfigSubscribeData.VariableTypeAddress = taholdingages;
                    }
                    else
                    {
                        AddressInfoDto model = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["VariableTypeAddress"].ToString());
                        if (model != null) taholdingages = FenviDor.Models.HMI.AddressInfo.FetchAsChild(model);
                    }
                    dataConfig.ConfigSubscribeData.VariableTypeAddress = taholdingages;

                    // Each subscribe variable DTO in the stored JSON array becomes a child model
                    // in stored order, and each takes the entry's ConnId.
                    foreach (ConfigSubscribeVariableDto item in JsonConvert.DeserializeObject<List<ConfigSubscribeVariableDto>>(dt.Rows[0]["ConfigSubscribeData"].ToString()))
                    {
                        ConfigSubscribeVariableInfo model = FenviDor.Components.Parts.IOT.MQTT.DataConfig.ConfigSubscribeVariableInfo.FetchAsChild(item);
                        model.ConnId = dataConfig.ConnId;
                        dataConfig.ConfigSubscribeData.ConfigSubscribeVariableData.Add(model);
                    }


                    // Same correction as on the publish side: untagged variables ("0") are
                    // skipped, and tagged ones are checked against the monitor point found by tag
                    // ID.
                    foreach (ConfigSubscribeVariableInfo item in dataConfig.ConfigSubscribeData.ConfigSubscribeVariableData)
                    {
                        // 如果存储了标签ID,则校正属性数据类型
                        if (item.VariableId != "0")
                        {
                            // Monitor and TextMonitor are the only types handled; other monitor
                            // kinds keep their stored type.
                            switch (item.MoniInterType)
                            {
                                // 如果存储的是点监测,还需要判断如果数据类型不匹配,则要进行设置
                                case MonitorInternalType.Monitor:
                                    // An unmatched VariableId leaves AttributeData as stored.
                                    var mqttAddressMonitorPointInfo = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                                    if (mqttAddressMonitorPointInfo != null)
                                    {
                                        // 参数分类
                                        switch (mqttAddressMonitorPointInfo.AddressType)
                                        {
                                            // 参数监测点
                                            case AddressType.FromStation:
                                                // 参数监测点值类型非数组数组时判断是否是数组数据类型
                                                switch (item.AttributeData)
                                                {
                                                    // FromStation points keep Array and 自定义数组, and every
                                                    // other type is reset from the point's DataType.
                                                    case AttributeDataType.Array:
                                                    case AttributeDataType.自定义数组: 
                                                        break;
                                                    default:
                                                        item.AttributeData = GetDataTypeSync(mqttAddressMonitorPointInfo.DataType);                                                    
                                                        break;
                                                }
                                                break;
                                            // 内部变量也
                                            case AddressType.Word:
                                                // 内部变量值类型为数组数据类型时按监测点数据类型设置
                                                switch (item.AttributeData)
                                                {
                                                    // Word variables stored with an array kind are reset
                                                    // to the point's data type, and scalar kinds stay.
                                                    case AttributeDataType.Array:
                                                    case AttributeDataType.字符数组:
                                                    case AttributeDataType.自定义数组:
                                                    case AttributeDataType.二进制数组:
                                                        item.AttributeData = GetDataTypeSync(mqttAddressMonitorPointInfo.DataType);
                                                        break;
                                                }

                                                break;
                                        }
                                    }
                                    break;
                                // 文本监测
                                case MonitorInternalType.TextMonitor:
                                    // Text monitors are limited to Array or 字符数组, and anything
                                    // else becomes 字符数组.
                                    if (item.AttributeData != AttributeDataType.Array && item.AttributeData != AttributeDataType.字符数组)
                                        item.AttributeData = AttributeDataType.字符数组;
                                    break;
                            }
                        }


                        // Only non-empty array entries are handed to SubscribeDataType.
                        if (item.ConfigSubscribeArrarData.Count > 0)
                        {
                            SubscribeDataType(item.ConfigSubscribeArrarData);
                        }
                    }
                    // Cache topic fields follow the same parsing rules as the main subscribe
                    // topic.
                    dataConfig.ConfigSubscribeData.CacheTopic = dt.Rows[0]["CacheTopic"].ToString();
                    if (dt.Rows[0]["CacheVariableType"].ToString() == "Constant")
                    {
                        dataConfig.ConfigSubscribeData.CacheVariableType = VariableType.Constant;
                    }
                    else
                    {
                        dataConfig.ConfigSubscribeData.CacheVariableType = VariableType.Variable;
                    }
                    dataConfig.ConfigSubscribeData.CacheMaxStringLength = Convert.ToInt32(dt.Rows[0]["CacheMaxStringLength"].ToString());

                    // Default cache address, identical in shape to the publish cache default.
                    AddressInfo cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                    cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                    cacheTaholdingages.AddressType = AddressType.Word;
                    cacheTaholdingages.AddressLabelIsVisible = false;
                    cacheTaholdingages.DataTypeIsVisible = false;
                    cacheTaholdingages.SpeedIsVisible = false;
                    cacheTaholdingages.SysRegIsVisible = false;
                    cacheTaholdingages.UseAddressReferenceIsVisible = false;
                    cacheTaholdingages.UseStationReferenceIsVisible = false;
                    cacheTaholdingages.WordCountIsVisible = false;

                    var cacheDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    cacheTaholdingages.LocalDeviceInfo = cacheDeviceInfo;

                    // Empty cache address text keeps the default. JSON that yields null rebuilds
                    // the default, and other JSON goes through FetchAsChild.
                    if (string.IsNullOrEmpty(dt.Rows[0]["CacheVariableTypeAddress"].ToString()))
                    {
                        dataConfig.ConfigSubscribeData.CacheVariableTypeAddress = cacheTaholdingages;
                    }
                    else
                    {
                        AddressInfoDto model = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["CacheVariableTypeAddress"].ToString());
                        if (model == null)
                        {
                            cacheTaholdingages = AddressInfo.CreateAsChild();
                            cacheTaholdingages.AddressType = AddressType.Word;
                            cacheTaholdingages.AddressLabelIsVisible = false;
                            cacheTaholdingages.DataTypeIsVisible = false;
                            cacheTaholdingages.SpeedIsVisible = false;
                            cacheTaholdingages.SysRegIsVisible = false;
                            cacheTaholdingages.UseAddressReferenceIsVisible = false;
                            cacheTaholdingages.UseStationReferenceIsVisible = false;
                            cacheTaholdingages.WordCountIsVisible = false;
                            deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            cacheTaholdingages.LocalDeviceInfo = deviceInfo;
                            dataConfig.ConfigSubscribeData.CacheVariableTypeAddress = cacheTaholdingages;
                        }
                        else cacheTaholdingages = FenviDor.Models.HMI.AddressInfo.FetchAsChild(model);
                    }

                    // The final assignment covers every path above.
                    dataConfig.ConfigSubscribeData.CacheVariableTypeAddress = cacheTaholdingages;

                    #endregion
                }

                #endregion
            }

            #region 如果是连接配置是常量时,始发Topic使用常量
            // For a constant connection, an empty constant topic on either side is filled with the
            // connection's DeviceID. For example, with DeviceID "dev01" and an empty constant
            // publish topic, the topic becomes "dev01", while a topic already set, such as
            // "plant/a", is kept.
            if (connection.ConnectionConfigNormal.VariableType == VariableType.Constant)
            {
                // 发布主题
                if (dataConfig.ConfigPublishInfoData.VariableType == VariableType.Constant && string.IsNullOrEmpty(dataConfig.ConfigPublishInfoData.Topic))
                {
                    dataConfig.ConfigPublishInfoData.Topic = connection.ConnectionConfigNormal.DeviceID;
                }

                // 订阅主题
                if (dataConfig.ConfigSubscribeData.VariableType == VariableType.Constant && string.IsNullOrEmpty(dataConfig.ConfigSubscribeData.Topic))
                {
                    // 如果是常量,直接赋值
                    dataConfig.ConfigSubscribeData.Topic = connection.ConnectionConfigNormal.DeviceID;
                }
            }
            #endregion

            // The editor receives the entry and the connection's offline-cache flag.
            DataConfigureViewModel dataConfigureViewModel = new DataConfigureViewModel(dataConfig, connection.ConnectionConfigNormal.IsEnableOfflineCache);
            // ShowDialog blocks until the window closes. Its result is not inspected, so the
            // reload below runs whether the user confirmed or cancelled.
            windowManager.ShowDialog(dataConfigureViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // 清空加载的旧数据
            LodingInit();
            // Restores state from the snapshot taken on entry, which is empty when no connection
            // was selected.
            RestoreInitial(jsonConfigBefore);

            // Fallback selection: the last entry, or null when the list is empty. The loop below
            // overrides it when a previously checked entry still exists.
            DataConfigureSelectedItem = Model.DataConfigure.LastOrDefault();

            // Each id checked before editing is checked again if it is still in the list, and the
            // last one found becomes the selected item. For example, with ids 3 and 7 checked and
            // 7 removed, only 3 is re-checked and selected.
            foreach (int item in checkedDataConfigure)
            {
                int index = Model.DataConfigure.FindIndex(x => x.Id == item);
                if (index != -1)
                {
                    Model.DataConfigure[index].IsSelected = true;
                    DataConfigureSelectedItem = Model.DataConfigure[index];
                }
            }

            // The delete and update enable states depend on selection, which has just been
            // rebuilt, so bindings are told to re-read them.
            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
            // Select-all is cleared even when every entry ends up checked again.
            IsIsCheckedSelectAll = false;

            // Sets the project service's IsRecompileBuild flag after each edit, whether or not
            // anything changed.
            FsProjectService.IsRecompileBuild = true;
        }
        #endregion
    }
}
