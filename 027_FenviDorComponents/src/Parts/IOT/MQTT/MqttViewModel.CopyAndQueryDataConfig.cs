/*
 * Keeps the MQTT data configurations of the view model in line with the database in three ways.
 * First, it corrects the attribute types of a subscription variable tree against the known monitor
 * points. Second, it copies each selected data configuration into new rows, together with its
 * publish or subscribe record and that record's link rows. Third, it rebuilds Model.DataConfigure
 * from the database, with an optional description filter. CopyDataConfig reads Model.DataConfigure
 * while it inserts rows. Only after its loop ends does it reload through LodingInit and
 * RestoreInitial, move the selection and raise the enable-flag notifications that QueryDataConfig
 * raises as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.View;
using Newtonsoft.Json;
using ContinuousLinq;
using FenviDor.Services.Fs;
using FenviDor.IotMqtt.DataConfigDto;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Project;
using FenviDor.Components.Common;
using FenviDor.IotMqtt.ConnectionConfigDto;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// 订阅数据类型数据矫正
        /// </summary>
        /// <param name="ConfigSubscribeArrarData"></param>
        private void SubscribeDataType(ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeArrarData)
        {
            // Walks the tree depth first. Each item's own type is corrected before its children
            // are visited, so a parent never depends on how its children turned out.
            foreach (var item in ConfigSubscribeArrarData)
            {
                // An item whose VariableId is the string "0" keeps its AttributeData as it is, but
                // the recursion below still reaches its children.
                if (item.VariableId != "0")
                {
                    switch (item.MoniInterType)
                    {
                        //常规变量
                        case MonitorInternalType.Monitor:
                            // The match compares TagId as a string against VariableId, and the
                            // first match wins. When no monitor point matches, the item is left
                            // untouched.
                            MqttAddressMonitorPointInfoModel deviceAddressModule = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                            //不为null，进行对比数据类型赋值
                            if (deviceAddressModule != null)
                            {
                                // Only DeviceAddress and Word are handled; any other AddressType
                                // leaves AttributeData unchanged.
                                switch (deviceAddressModule.AddressType)
                                {
                                    //地址
                                    case AddressType.DeviceAddress:
                                        //数组和集合不进行转换
                                        if (item.AttributeData != AttributeDataType.CollectionTypeID
                                            && item.AttributeData != AttributeDataType.Array)
                                        {
                                            // For a device address, a scalar entry takes the type
                                            // derived from the point's DataType, so a String entry
                                            // bound to a Bool point becomes Boolean. Array and
                                            // collection entries keep their shape.
                                            item.AttributeData = GetDataTypeSync(deviceAddressModule.DataType);
                                        }
                                        break;
                                    //标签
                                    case AddressType.Word:
                                        //只对数组和集合进行转换
                                        if (item.AttributeData == AttributeDataType.Array
                                            || item.AttributeData == AttributeDataType.CollectionTypeID
                                            || item.AttributeData == AttributeDataType.DictionaryTypeID
                                            || item.AttributeData == AttributeDataType.StructureTypeID)
                                        {
                                            // For a Word point the rule is reversed: only the
                                            // container kinds (array, collection, dictionary,
                                            // structure) are replaced, and a scalar type set by
                                            // the user stays. A Word point of DataType STRUCT, for
                                            // example, turns an Array entry into CollectionTypeID.
                                            item.AttributeData = GetDataTypeSync(deviceAddressModule.DataType);
                                        }
                                        break;
                                }
                            }
                            break;
                        //辅助变量
                        case MonitorInternalType.Internal:
                            // An internal variable may only be Array or NumericTypeID. Any other
                            // type, such as Boolean, is forced to NumericTypeID, while an Array
                            // entry stays an Array.
                            if (item.AttributeData == AttributeDataType.Array
                                || item.AttributeData == AttributeDataType.NumericTypeID)
                            {
                            }
                            else
                            {
                                item.AttributeData = AttributeDataType.NumericTypeID;
                            }

                            break;
                    }
                }

                //集合，递归
                if (item.ConfigSubscribeArrarData.Count > 0)
                {
                    // Recurses into the child collection. The check reads Count directly, so the
                    // code expects every item to have a non-null child collection.
                    SubscribeDataType(item.ConfigSubscribeArrarData);
                }
            }
        }

        /// <summary>
        /// 获取实际数据类型
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        AttributeDataType GetDataTypeSync(DataType dataType)
        {
            // Int is the fallback for any DataType not listed in the switch, so a new enum value
            // silently maps to Int.
            var newValueTypeId = AttributeDataType.Int;
            // Several source types share one target. Byte, Word, DWord and Int32 go to Int; LWord
            // and LReal go to Decimal; USINT and UInt go to NumericTypeID; Int64 and String go to
            // String; TIME and REAL go to TimeSpanTypeID.
            switch (dataType)
            {
                case DataType.Bool:
                    newValueTypeId = AttributeDataType.Boolean;
                    break;
                case DataType.Byte:
                    newValueTypeId = AttributeDataType.Int;
                    break;
                case DataType.Word:
                    newValueTypeId = AttributeDataType.Int;
                    break;
                case DataType.DWord:
                    newValueTypeId = AttributeDataType.Int;
                    break;
                case DataType.LWord:
                    newValueTypeId = AttributeDataType.Decimal;
                    break;
                case DataType.LReal:
                    newValueTypeId = AttributeDataType.Decimal;
                    break;
                case DataType.SInt:
                    newValueTypeId = AttributeDataType.GuidTypeID;
                    break;
                case DataType.Int:
                    newValueTypeId = AttributeDataType.DateTime;
                    break;
                case DataType.Int32:
                    newValueTypeId = AttributeDataType.Int;
                    break;
                case DataType.Int64:
                    newValueTypeId = AttributeDataType.String;
                    break;
                case DataType.String:
                    newValueTypeId = AttributeDataType.String;
                    break;
                case DataType.TIME:
                    newValueTypeId = AttributeDataType.TimeSpanTypeID;
                    break;
                case DataType.REAL:
                    newValueTypeId = AttributeDataType.TimeSpanTypeID;
                    break;
                case DataType.USINT:
                    newValueTypeId = AttributeDataType.NumericTypeID;
                    break;
                case DataType.UInt:
                    newValueTypeId = AttributeDataType.NumericTypeID;
                    break;
                // STRUCT is the only value that maps to CollectionTypeID, which the device-address
                // rule in SubscribeDataType then treats as a container and leaves alone.
                case DataType.STRUCT:
                    newValueTypeId = AttributeDataType.CollectionTypeID;
                    break;
            }
            return newValueTypeId;
        }

        #region 配置拷贝

        /// <summary>
        /// 配置拷贝
        /// </summary>
        public void CopyDataConfig()
        {

            // The wait dialog wraps all database work and is disposed at the end of the using
            // block. If any conversion below throws, the dialog still closes and the exception
            // leaves the method.
            using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Copying}")))
            {
                ConfigureConnectionDto connectionConfigDto = new ConfigureConnectionDto();
                string rvalue = string.Empty;
                // The current connection settings are captured as JSON before the loop, so that
                // RestoreInitial can use them after the reload. The string stays empty when there
                // is no connection.
                if (ConnectionConfigNormal != null)
                {
                    ConnectionConfigNormal.Save(connectionConfigDto);
                    rvalue = JsonConvert.SerializeObject(connectionConfigDto);
                }

                // Only entries with IsSelected are copied, and each one becomes a separate new
                // row. The collection is not replaced until LodingInit runs after the loop.
                foreach (var dataConfig in Model.DataConfigure)
                {
                    #region 配置原数据有效
                    //已选中
                    if (dataConfig.IsSelected)
                    {
                        #region 数据信息配置

                        bool isSuccess = false;

                        // The source Id is kept because the source publish or subscribe record and
                        // its link rows are read by this old id.
                        int OldDataCfgId = dataConfig.Id;
                        int newDataConfigId = 0;
                        int binationMaxId = 0;
                        int subscribeMaxId = 0;
                        //添加
                        DataConfigureNormalDto IotMqttData = new DataConfigureNormalDto();
                        // The normal settings are copied into a fresh DTO and given a new Guid, so
                        // the copy does not share its identity with the source.
                        dataConfig.DataConfigureNormalInfo.Save(IotMqttData);
                        IotMqttData.Id = Guid.NewGuid();
                        // This object carries only ConfigId and ConnId into the insert; the
                        // settings themselves travel as dataJson.
                        DataConfigureDto IotMqtt = new DataConfigureDto();
                        IotMqtt.ConfigId = dataConfig.ConfigId;
                        IotMqtt.ConnId = dataConfig.ConnId;

                        IotMqttData.ConfigDesc = IotMqttData.ConfigDesc + "_copy";


                        #region 查重
                        List<Int64> list = new List<Int64>();
                        Int64 sameIndex = 0;
                        bool isHaveConfigDesc = false;

                        // Candidates for a name clash come from the same connection. The third
                        // argument is passed as 0.
                        DataTable dataDescCfg = IotMqttDAL.GetDataConfigurationExistByDesc(dataConfig.ConnId, IotMqttData.ConfigDesc, 0);
                        {
                            if (dataDescCfg.Rows.Count > 0)
                            {
                                //查询
                                foreach (DataRow item in dataDescCfg.Rows)
                                {
                                    var pubCfg = JsonConvert.DeserializeObject<DataConfigureNormalDto>(item["DataConfigNormal"].ToString());
                                    // The test uses Contains, not equality. For a base name
                                    // "Temp_copy", the names "Temp_copy", "Temp_copy2",
                                    // "Temp_copy_copy" and "XTemp_copy5" all count as matches.
                                    if (pubCfg.ConfigDesc.Contains(IotMqttData.ConfigDesc))
                                    {
                                        isHaveConfigDesc = true;
                                        // A 0 is added for every match, so a match without a
                                        // numeric suffix still pushes the result to at least 1.
                                        list.Add(0);
                                        // The number is taken only from digits at the very end
                                        // after "_copy". "Temp_copy12" yields 12, while
                                        // "Temp_copy12a" yields nothing beyond the 0 already
                                        // added.
                                        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(pubCfg.ConfigDesc, @"_copy(\d+)$");
                                        if (m.Success)
                                        {
                                            string str = m.Groups[1].Value;
                                            Int64 numResult = 0;
                                            // A run of digits too large for Int64 fails TryParse
                                            // and is ignored, so that row contributes only its 0.
                                            if (Int64.TryParse(str, out numResult))
                                            {
                                                list.Add(numResult);
                                            }
                                        }

                                    }

                                }
                            }
                        }
                        if (isHaveConfigDesc)
                        {
                            // Worked example: if "Temp_copy" and "Temp_copy2" already exist, the
                            // list is {0, 0, 2}, so the copy is named "Temp_copy3". If only
                            // "Temp_copy" exists, the list is {0} and the name becomes
                            // "Temp_copy1".
                            sameIndex = list.Max() + 1;
                            IotMqttData.ConfigDesc = IotMqttData.ConfigDesc + string.Format("{0}", sameIndex);
                        }
                        #endregion

                        #region 关联数据清除
                        // Without variable-change push the trigger tag is reset to 0. With
                        // variable-change push the TagId stays, but the address mode is reset to
                        // RawPlcValue.
                        if (IotMqttData.PushMethodDto != PushCycleTypeDto.VariableChangePush)
                        {
                            IotMqttData.TagId = 0;
                        }
                        else
                        {
                            IotMqttData.AddressMonitorDto = AddressMonitorInternalTypeDto.RawPlcValue;
                        }
                        #endregion

                        // Serialization happens after the rename and the clearing, so the stored
                        // JSON carries the final description and the reset fields.
                        string dataJson = JsonConvert.SerializeObject(IotMqttData);
                        
                        #endregion

                        // The four trailing arguments are passed as null. isSuccess decides
                        // whether the publish or subscribe record is copied at all.
                        isSuccess = IotMqttDAL.AddDataConfiguration(IotMqtt.ConfigId.ToString(), IotMqtt.ConnId.ToString(), dataJson, null, null, null, null);

                        #region 发布数据
                        // Only FunctionDto Publishmonitorin takes the publish path; every other
                        // function value falls to the subscribe path below.
                        if (IotMqttData.FunctionDto == FunctionTypeDto.Publishmonitorin)
                        {
                            if (isSuccess)
                            {
                                //获取当前最大Id
                                newDataConfigId = IotMqttDAL.GetDataConfigMaxId();

                                //数据配置使用的变量
                                var monitorDataConfigUse = IotMqttDAL.GetIotMqttMonitorPointUseData(newDataConfigId);
                                // The id read just above, the current maximum data config id, is
                                // taken as the id of the row just inserted. If a monitor-point-use
                                // row exists for it, the first one is deleted before the trigger
                                // tag is linked again.
                                if (monitorDataConfigUse.Rows.Count > 0)
                                {
                                    //清除
                                    IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(monitorDataConfigUse.Rows[0]["Id"]));
                                }

                                //策略推送
                                if (IotMqttData.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                {
                                    // The trigger tag is linked only for variable-change push,
                                    // which matches the earlier step where TagId was kept only in
                                    // that case.
                                    IotMqttDAL.AddMonitorPointUseByDataConfigId(dataConfig.ConnId, newDataConfigId, IotMqttData.TagId);
                                }

                                #region 发布

                                // Only the first publish row of the source is copied. When the
                                // source has none, the copy consists of the data config row alone.
                                DataTable dt = IotMqttDAL.GetPublishByDataConfigId(OldDataCfgId);


                                if (dt.Rows.Count > 0)
                                {
                                    // This is the id of the source publish row, used later to read
                                    // the link rows that belong to it.
                                    int id = Convert.ToInt32(dt.Rows[0]["Id"].ToString());
                                    ConfigPublishDto m = new ConfigPublishDto();
                                    m.DataConfigId = newDataConfigId;
                                    // The copy gets a new PublishId. ConfigId comes from the
                                    // source publish row, and ConnId comes from the data
                                    // configuration.
                                    m.PublishId = System.Guid.NewGuid();
                                    m.ConfigId = Guid.Parse(dt.Rows[0]["ConfigId"].ToString());
                                    m.ConnId = dataConfig.ConnId;
                                    m.Topic = dt.Rows[0]["Topic"].ToString();
                                    m.VariablesCount = Convert.ToInt32(dt.Rows[0]["VariablesCount"]);
                                    m.IsRetain = Convert.ToBoolean(dt.Rows[0]["IsRetain"].ToString());
                                    string ConfigPublishData = dt.Rows[0]["ConfigPublishData"].ToString();
                                    m.JsonConfig = dt.Rows[0]["JsonConfig"].ToString();
                                    // The stored text is compared with the name of the enum
                                    // member. Any other text, including an empty one, becomes
                                    // Variable.
                                    if (dt.Rows[0]["VariableType"].ToString() == VariableTypeDto.Constant.ToString())
                                    {
                                        m.VariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        m.VariableType = VariableTypeDto.Variable;
                                    }
                                    // Convert.ToInt32 on an empty or non-numeric column throws
                                    // FormatException. That ends the whole copy, and rows already
                                    // inserted stay in place.
                                    m.MaxStringLength = Convert.ToInt32(dt.Rows[0]["MaxStringLength"].ToString());

                                    AddressInfoDto filtrateAddressDto = new AddressInfoDto();
                                    // An empty address column leads to a default Word address
                                    // built from the local device, with every editor option
                                    // hidden.
                                    if (string.IsNullOrEmpty(dt.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo _data = AddressInfo.CreateAsChild();
                                        _data.AddressType = AddressType.Word;
                                        _data.AddressLabelIsVisible = false;
                                        _data.DataTypeIsVisible = false;
                                        _data.SpeedIsVisible = false;
                                        _data.SysRegIsVisible = false;
                                        _data.UseAddressReferenceIsVisible = false;
                                        _data.UseStationReferenceIsVisible = false;
                                        _data.WordCountIsVisible = false;
                                        // The address device manager is resolved from the
                                        // container each time this branch runs.
                                        AddressDeviceInfo _localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        _data.LocalDeviceInfo = _localDeviceInfo;
                                        _data.Save(m.VariableTypeAddress);

                                    }
                                    else
                                    {
                                        filtrateAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["VariableTypeAddress"].ToString());
                                    }
                                    m.VariableTypeAddress = filtrateAddressDto;
                                    // The address is passed to AddDataPublish as JSON text, not as
                                    // an object.
                                    string VariableTypeAddress = JsonConvert.SerializeObject(m.VariableTypeAddress);





                                    // The cache topic, type, length and address are copied with
                                    // the same rules as the main fields above.
                                    m.CacheTopic = dt.Rows[0]["CacheTopic"].ToString();
                                    if (dt.Rows[0]["CacheVariableType"].ToString() == VariableTypeDto.Constant.ToString())
                                    {
                                        m.CacheVariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        m.CacheVariableType = VariableTypeDto.Variable;
                                    }
                                    m.CacheMaxStringLength = Convert.ToInt32(dt.Rows[0]["CacheMaxStringLength"].ToString());

                                    AddressInfoDto cacheFiltrateAddressDto = new AddressInfoDto();
                                    // Same rule as the main address: an empty column leads to a
                                    // default Word address for the local device.
                                    if (string.IsNullOrEmpty(dt.Rows[0]["CacheVariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo _data = AddressInfo.CreateAsChild();
                                        _data.AddressType = AddressType.Word;
                                        _data.AddressLabelIsVisible = false;
                                        _data.DataTypeIsVisible = false;
                                        _data.SpeedIsVisible = false;
                                        _data.SysRegIsVisible = false;
                                        _data.UseAddressReferenceIsVisible = false;
                                        _data.UseStationReferenceIsVisible = false;
                                        _data.WordCountIsVisible = false;
                                        AddressDeviceInfo _localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        _data.LocalDeviceInfo = _localDeviceInfo;
                                        _data.Save(m.CacheVariableTypeAddress);

                                    }
                                    else
                                    {
                                        cacheFiltrateAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["CacheVariableTypeAddress"].ToString());
                                    }
                                    m.CacheVariableTypeAddress = cacheFiltrateAddressDto;
                                    string CacheVariableTypeAddress = JsonConvert.SerializeObject(m.CacheVariableTypeAddress);

                                    // The ConfigPublishData JSON is passed on exactly as read from
                                    // the source row. isSuccess now reflects this insert and
                                    // controls whether the link rows are copied.
                                    isSuccess = IotMqttDAL.AddDataPublish(m.DataConfigId, m.ConfigId.ToString(), m.ConnId.ToString(), m.Topic, m.VariablesCount, m.IsRetain, ConfigPublishData, m.JsonConfig, m.VariableType.ToString(), m.MaxStringLength, VariableTypeAddress, m.CacheTopic, m.CacheVariableType.ToString(), m.CacheMaxStringLength, CacheVariableTypeAddress);
                                    if (isSuccess)
                                    {
                                        // The highest publish id is taken as the id of the publish
                                        // row just inserted, and the new link rows point to it.
                                        binationMaxId = IotMqttDAL.GetIotMqttDataPublishMaxId();
                                        // Bination link rows are read by the old data config id
                                        // and the source publish id. Rows with a BinationTypeId of
                                        // 0 are skipped.
                                        DataTable binationTypeRows = IotMqttDAL.GetPublishIdBinationTypeByDataId(OldDataCfgId, id);
                                        foreach (DataRow item in binationTypeRows.Rows)
                                        {
                                            int tagid = Convert.ToInt32(item["BinationTypeId"].ToString());
                                            if (tagid != 0)
                                            {
                                                // The new link points to the new data config and the
                                                // new publish row, with 0 in the subscribe slot.
                                                IotMqttDAL.AddBinationTypeUse(tagid, newDataConfigId, binationMaxId, 0);
                                            }
                                        }

                                        // Monitor-point link rows are copied the same way. An
                                        // empty MonitorPointId is skipped, and -1 fills the
                                        // subscribe slot.
                                        DataTable monitorPointRows = IotMqttDAL.GetPublishIdMonitorPointByDataId(OldDataCfgId, id);
                                        foreach (DataRow item in monitorPointRows.Rows)
                                        {
                                            string tagid = item["MonitorPointId"].ToString();
                                            if (!string.IsNullOrEmpty(tagid))
                                            {
                                                IotMqttDAL.AddMonitorPointUse(tagid, newDataConfigId, binationMaxId, -1);
                                            }
                                        }
                                    }
                                }

                                #endregion

                            }


                        #endregion

                        }
                        #region 订阅数据
                        else
                        {
                            // The subscribe path follows the same steps as the publish path: set
                            // up the trigger link, copy the first source subscribe row, then copy
                            // its link rows.
                            if (isSuccess)
                            {
                                //获取当前最大Id
                                newDataConfigId = IotMqttDAL.GetDataConfigMaxId();

                                //数据配置使用的变量
                                var monitorDataConfigUse = IotMqttDAL.GetIotMqttMonitorPointUseData(newDataConfigId);
                                if (monitorDataConfigUse.Rows.Count > 0)
                                {
                                    //清除
                                    IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(monitorDataConfigUse.Rows[0]["Id"]));
                                }

                                if (IotMqttData.FunctionDto == FunctionTypeDto.Publishmonitorin && IotMqttData.PushStrategy && IotMqttData.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                {

                                    IotMqttDAL.AddMonitorPointUseByDataConfigId(dataConfig.ConnId, newDataConfigId, IotMqttData.TagId);
                                }

                                #region 订阅

                                // Only the first subscribe row of the source is copied. Without
                                // one, the copy consists of the data config row alone.
                                DataTable dt = IotMqttDAL.GetSubscribeByDataConfigId(OldDataCfgId);
                                if (dt.Rows.Count > 0)
                                {
                                    int id = Convert.ToInt32(dt.Rows[0]["Id"].ToString());
                                    // Unlike the publish copy, no new Guid is assigned here; only
                                    // the ids and the copied fields are set.
                                    ConfigSubscribeDto m = new ConfigSubscribeDto();
                                    m.DataConfigId = newDataConfigId;
                                    m.ConfigId = Guid.Parse(dt.Rows[0]["ConfigId"].ToString());
                                    m.ConnId = dataConfig.ConnId;
                                    m.Topic = dt.Rows[0]["Topic"].ToString();
                                    m.VariablesCount = Convert.ToInt32(dt.Rows[0]["VariablesCount"].ToString());
                                    string ConfigSubscribeData = dt.Rows[0]["ConfigSubscribeData"].ToString();
                                    m.JsonConfig = dt.Rows[0]["JsonConfig"].ToString();
                                    // The same name comparison applies: any text other than the
                                    // Constant name becomes Variable.
                                    if (dt.Rows[0]["VariableType"].ToString() == VariableTypeDto.Constant.ToString())
                                    {
                                        m.VariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        m.VariableType = VariableTypeDto.Variable;
                                    }
                                    m.MaxStringLength = Convert.ToInt32(dt.Rows[0]["MaxStringLength"].ToString());

                                    AddressInfoDto filtrateAddressDto = new AddressInfoDto();
                                    // An empty address column again leads to a default Word
                                    // address for the local device.
                                    if (string.IsNullOrEmpty(dt.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo _data = AddressInfo.CreateAsChild();
                                        _data.AddressType = AddressType.Word;
                                        _data.AddressLabelIsVisible = false;
                                        _data.DataTypeIsVisible = false;
                                        _data.SpeedIsVisible = false;
                                        _data.SysRegIsVisible = false;
                                        _data.UseAddressReferenceIsVisible = false;
                                        _data.UseStationReferenceIsVisible = false;
                                        _data.WordCountIsVisible = false;
                                        AddressDeviceInfo _localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        _data.LocalDeviceInfo = _localDeviceInfo;
                                        _data.Save(m.VariableTypeAddress);

                                    }
                                    else
                                    {
                                        filtrateAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["VariableTypeAddress"].ToString());
                                    }
                                    m.VariableTypeAddress = filtrateAddressDto;
                                    string VariableTypeAddress = JsonConvert.SerializeObject(m.VariableTypeAddress);





                                    // The cache fields are copied with the same rules as the main
                                    // subscribe fields.
                                    m.CacheTopic = dt.Rows[0]["CacheTopic"].ToString();
                                    if (dt.Rows[0]["CacheVariableType"].ToString() == VariableTypeDto.Constant.ToString())
                                    {
                                        m.CacheVariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        m.CacheVariableType = VariableTypeDto.Variable;
                                    }
                                    m.CacheMaxStringLength = Convert.ToInt32(dt.Rows[0]["CacheMaxStringLength"].ToString());

                                    AddressInfoDto cacheFiltrateAddressDto = new AddressInfoDto();
                                    if (string.IsNullOrEmpty(dt.Rows[0]["CacheVariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo _data = AddressInfo.CreateAsChild();
                                        _data.AddressType = AddressType.Word;
                                        _data.AddressLabelIsVisible = false;
                                        _data.DataTypeIsVisible = false;
                                        _data.SpeedIsVisible = false;
                                        _data.SysRegIsVisible = false;
                                        _data.UseAddressReferenceIsVisible = false;
                                        _data.UseStationReferenceIsVisible = false;
                                        _data.WordCountIsVisible = false;
                                        AddressDeviceInfo _localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        _data.LocalDeviceInfo = _localDeviceInfo;
                                        _data.Save(m.CacheVariableTypeAddress);

                                    }
                                    else
                                    {
                                        cacheFiltrateAddressDto = JsonConvert.DeserializeObject<AddressInfoDto>(dt.Rows[0]["CacheVariableTypeAddress"].ToString());
                                    }
                                    m.CacheVariableTypeAddress = cacheFiltrateAddressDto;
                                    string CacheVariableTypeAddress = JsonConvert.SerializeObject(m.CacheVariableTypeAddress);

                                    // The ConfigSubscribeData JSON is copied as it was read. A
                                    // failed insert skips the link copies below.
                                    isSuccess = IotMqttDAL.AddDataSubscribe(m.DataConfigId, m.ConfigId.ToString(), m.ConnId.ToString(), m.Topic, m.VariablesCount, ConfigSubscribeData, m.JsonConfig, m.VariableType.ToString(), m.MaxStringLength, VariableTypeAddress, m.CacheTopic, m.CacheVariableType.ToString(), m.CacheMaxStringLength, CacheVariableTypeAddress);
                                    if (isSuccess)
                                    {

                                        // The highest subscribe id is taken as the id of the
                                        // subscribe row just inserted.
                                        subscribeMaxId = IotMqttDAL.GetIotMqttDataSubscribeMaxId();
                                        DataTable binationTypeRows = IotMqttDAL.GetSubscribeBinationTypeByDataId(OldDataCfgId, id);
                                        foreach (DataRow item in binationTypeRows.Rows)
                                        {
                                            int tagid = Convert.ToInt32(item["BinationTypeId"].ToString());
                                            if (tagid != 0)
                                            {
                                                // The publish slot is 0 and the subscribe slot holds
                                                // the new subscribe id, the mirror of the publish
                                                // path.
                                                IotMqttDAL.AddBinationTypeUse(tagid, newDataConfigId, 0, subscribeMaxId);
                                            }
                                        }

                                        DataTable monitorPointRows = IotMqttDAL.GetSubscribeMonitorPointByDataId(OldDataCfgId, id);
                                        foreach (DataRow item in monitorPointRows.Rows)
                                        {
                                            string tagid = item["MonitorPointId"].ToString();
                                            if (!string.IsNullOrEmpty(tagid))
                                            {
                                                // Monitor-point links get -1 in the publish slot. An
                                                // empty MonitorPointId is skipped.
                                                IotMqttDAL.AddMonitorPointUse(tagid, newDataConfigId, -1, subscribeMaxId);
                                            }
                                        }
                                    }
                                }

                                #endregion

                            }
                        }
                        #endregion
                    }
                #endregion
                }
                // The reload and restore run once, after every copy, with the connection JSON
                // captured before the loop. The selection then moves to the last entry of the
                // reloaded list.
                LodingInit();
                RestoreInitial(rvalue);
                DataConfigureSelectedItem = Model.DataConfigure.LastOrDefault();

                // These enable flags depend on the selection, so they are raised again after it
                // changes.
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                // The stored configuration has changed, so the project is marked for a recompile.
                FsProjectService.IsRecompileBuild = true;
                IsIsCheckedSelectAll = false;
            }


            // The success message appears after the dialog has closed. It is shown even when
            // nothing was selected or an insert returned false.
            string strCaption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            MessageBox.Show(StringParser.Parse("${res:iotmqtt.Mqtt.Success.copy.it}"), strCaption);
        }
      


        #endregion

        #region 查询
        public void QueryDataConfig()
        {
            //数据过滤
            ObservableCollection<DataConfigureInfo> currtcDataConfigureInfo = new ObservableCollection<DataConfigureInfo>();
            // With no current connection, an empty string is passed as the connection filter.
            DataTable dt = IotMqttDAL.GetDataConfiguration(ConfigId, connectionConfigNormal == null ? "" : connectionConfigNormal.Id.ToString());
            if (dt.Rows.Count > 0)
            {
                int index = 0;
                foreach (DataRow item in dt.Rows)
                {

                    // The connection of each row is looked up by its ConnectId. A row whose
                    // connection is not found is left out entirely and does not use up an index.
                    DataTable dtConn = IotMqttDAL.GetIotMqttConfigConnectionById(Convert.ToInt32(item["ConnectId"].ToString()));
                    if (dtConn.Rows.Count > 0)
                    {
                        ConnectionConfigNormalDto connConfigNormal = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(dtConn.Rows[0]["ConfigNormal"].ToString());


                        // The index starts at 1 and counts only kept rows. For rows A, B and C
                        // where B's connection is missing, A gets 1 and C gets 2.
                        index++;
                        DataConfigureDto IotMqtt = new DataConfigureDto()
                        {
                            Id = Convert.ToInt32(item["Id"].ToString()),
                            ConfigId = Guid.Parse(item["ConfigId"].ToString()),
                            ConnId = Convert.ToInt32(item["ConnectId"].ToString()),
                            DataConfigureNormalDto = JsonConvert.DeserializeObject<DataConfigureNormalDto>(item["DataConfigNormal"].ToString()),
                        };
                        DataConfigureInfo dw = DataConfigureInfo.FetchAsChild(IotMqtt, index);
                        // ConnName stays empty unless the connection JSON deserializes to an
                        // object. A stored JSON null therefore leaves it blank.
                        dw.DataConfigureNormalInfo.ConnName = "";
                        if (connConfigNormal != null)
                        {
                            dw.DataConfigureNormalInfo.ConnName = connConfigNormal.FileName;
                        }

                        // The shown count is the sum of the first publish row and the first
                        // subscribe row. For a publish count of 3 and no subscribe row, the count
                        // is 3 + 0 = 3.
                        int countPublish = 0;
                        int countSubscribe = 0;
                        DataTable publishRows = IotMqttDAL.GetPublishByDataConfigId(IotMqtt.Id);
                        if (publishRows.Rows.Count > 0)
                        {
                            countPublish = Convert.ToInt32(publishRows.Rows[0]["VariablesCount"]);
                        }
                        DataTable subscribeRows = IotMqttDAL.GetSubscribeByDataConfigId(IotMqtt.Id);
                        if (subscribeRows.Rows.Count > 0)
                        {
                            countSubscribe = Convert.ToInt32(subscribeRows.Rows[0]["VariablesCount"]);
                        }
                        dw.VariablesCount = countPublish + countSubscribe;
                        currtcDataConfigureInfo.Add(dw);


                    }
                }
            }

            //描述过滤
            if (!string.IsNullOrWhiteSpace(DataConfigDescribe))
            {
                // The description filter runs after all rows are built. It uses a case-sensitive
                // Contains, and text that is empty or only whitespace skips the filter.
                var filterdataConfigs = from x in currtcDataConfigureInfo
                                        where x.DataConfigureNormalInfo.ConfigDesc.Contains(this.DataConfigDescribe)
                                        select x;
                currtcDataConfigureInfo = filterdataConfigs.ToObservableCollection();
            }

            // The whole collection is replaced, not updated in place, and the selection moves to
            // its last entry, or null when it is empty.
            this.Model.DataConfigure = currtcDataConfigureInfo;
            DataConfigureSelectedItem = Model.DataConfigure.LastOrDefault();

            //封装的有关删除，修改屏蔽属性的只读项
            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);

            // Select-all is cleared because the entries that were checked no longer exist after
            // the reload.
            IsIsCheckedSelectAll = false;

        }
        #endregion
    }
}
