/*
 * Saves the MQTT data configuration being edited in this dialog when the user confirms, then flags
 * the project for recompilation and closes the dialog. Ok first checks the description and the
 * variable names. It then inserts or updates the data configuration row, whose id becomes p, and
 * rebuilds the publish or subscribe row under p. The type and address bindings collected from the
 * variables are written last. The counters i, p, q and j record how far the save got, so the
 * failure paths can delete what was already written. UpdateSetSubscribeBinTypeId prepares the
 * subscribe variable tree before it is serialized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Windows.Threading;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using MessageBox = System.Windows.MessageBox;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, IHandle<IotPublishMessage>
    {
        /// <summary>
        /// 确定
        /// </summary>
        public void Ok()
        {
            // The change is raised before IsOkEnabled is read so its bindings re-query it. When it
            // is false nothing is saved and the dialog stays open.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (IsOkEnabled)
            {
                // The description is trimmed in the model so the duplicate lookup and the stored
                // JSON use the same text. For example, " Line1 " is checked and saved as "Line1".
                Model.DataConfigureNormalInfo.ConfigDesc = Model.DataConfigureNormalInfo.ConfigDesc.Trim();
                //检查配置文件名称是否存在
                DataTable dataConfigTable =
                    IotMqttDAL.GetDataConfigurationExistByDesc(Model.ConnId,Model.DataConfigureNormalInfo.ConfigDesc.Trim(),Model.Id);
                // Rows from the lookup are only candidates. Each row's stored JSON is read back
                // and its ConfigDesc compared with ==, an ordinal, case-sensitive match, and only
                // an exact hit blocks the save.
                if (dataConfigTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataConfigTable.Rows)
                    {
                        // The description lives inside the JSON held in the DataConfigNormal
                        // column, so it must be deserialized before it can be compared.
                        DataConfigureNormalDto dataConfigureNormalDto =
                            JsonConvert.DeserializeObject<DataConfigureNormalDto>(row["DataConfigNormal"].ToString());
                        if (dataConfigureNormalDto.ConfigDesc == Model.DataConfigureNormalInfo.ConfigDesc)
                        {
                            string dialogTitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                            // The duplicate name is put into the localized message. The return
                            // happens before anything is written, so the database and the dialog
                            // are left as they were.
                            MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.The.configuration.file.name.ConfigDesc.already.exists}"),
                                    dataConfigureNormalDto.ConfigDesc), dialogTitle);
                            return;
                        }
                    }
                }


                // Progress markers for the failure cleanup: p and i hold the data configuration
                // id, q the publish row id and j the subscribe row id. Each starts at 0 and stays
                // 0 if its step is never reached, so the cleanup calls get 0 for those steps.
                bool bl = false;
                int i = 0;
                int j = 0;
                int q = 0;
                int p = 0;
                try
                {
                    string name = string.Empty;
                    // mqBool is cleared before the name check and read right after it, so a true
                    // value left from an earlier attempt cannot block this save.
                    mqBool = false;
                    Model.DataConfigureNormalInfo.ConfigDesc = Model.DataConfigureNormalInfo.ConfigDesc.Trim();
                    // The cycle time text is trimmed only when push is enabled with the periodic
                    // method. Other push methods leave PushCycleTime as entered.
                    if (Model.DataConfigureNormalInfo.PushStrategy)
                    {
                        switch (Model.DataConfigureNormalInfo.PushMethod)
                        {
                            case PushCycleType.PeriodicPush:
                                Model.DataConfigureNormalInfo.PushCycleTime = Model.DataConfigureNormalInfo.PushCycleTime.Trim();
                                break;
                        }
                    }

                    // Publish configurations check the publish variable tree and every other
                    // function checks the subscribe tree. A duplicate name is shown in the message
                    // and the method returns before any write.
                    if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
                    {
                        //检查属性名称是否重名
                        GetCheckPubData(Model.ConfigPublishInfoData.ConfigPublishVariableData, ref name);
                        if (mqBool)
                        {
                            string dialogTitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                            MessageBox.Show(string.Format(StringParser.Parse("${res:FenviDor.Variable.name.already.exists.in.the.same.level}"),
                                    name), dialogTitle);
                            name = string.Empty;
                            return;
                        }
                    }
                    else
                    {
                        //检查属性名称是否重名
                        GetCheckSubData(Model.ConfigSubscribeData.ConfigSubscribeVariableData, ref name);
                        if (mqBool)
                        {
                            string dialogTitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                            MessageBox.Show(string.Format(StringParser.Parse("${res:FenviDor.Variable.name.already.exists.in.the.same.level}"),
                                    name), dialogTitle);
                            name = string.Empty;
                            return;
                        }
                    }
                    // Id 0 marks a configuration not yet stored, so it is inserted and its new id
                    // fetched. A nonzero Id is updated in place and reused as p.
                    if (Model.Id == 0)
                    {
                        //保存功能 没有ID的时候Do()
                        IotMqttDAL.DelDataConfiguration(Model.Id);
                        DataConfigureDto dataConfigureDto = new DataConfigureDto();
                        dataConfigureDto.ConfigId = Model.ConfigId;
                        dataConfigureDto.ConnId = Model.ConnId;
                        Model.DataConfigureNormalInfo.Id = Guid.NewGuid();
                        // The DTO starts empty and is filled by Save below. For a subscribe
                        // configuration the push settings are reset in the model first, so the
                        // inserted JSON carries push strategy off, PeriodicPush, seconds, TagId 0
                        // and Blue.
                        dataConfigureDto.DataConfigureNormalDto = new DataConfigureNormalDto();
                        //如果数据功能是订阅的话
                        if (Model.DataConfigureNormalInfo.Function == FunctionType.WriteMonitorin)
                        {
                            //清除保存的数据推送策略
                            Model.DataConfigureNormalInfo.PushStrategy = false;
                            Model.DataConfigureNormalInfo.PushMethod = PushCycleType.PeriodicPush;
                            Model.DataConfigureNormalInfo.TimiUnit = TimiUnitType.s;
                            Model.DataConfigureNormalInfo.TagId = 0;
                            Model.DataConfigureNormalInfo.AddressMonitor = AddressMonitorInternalType.Blue;
                        }
                        Model.DataConfigureNormalInfo.Save(dataConfigureDto.DataConfigureNormalDto);
                        // Only one trigger reference is kept. A variable-change push keeps TagId
                        // and zeroes AddressMonitorDto, and any other method keeps
                        // AddressMonitorDto and zeroes TagId. For example, PeriodicPush with TagId
                        // 7 is stored with TagId 0.
                        if (dataConfigureDto.DataConfigureNormalDto.PushMethodDto !=
                            PushCycleTypeDto.VariableChangePush)
                        {

                            dataConfigureDto.DataConfigureNormalDto.TagId = 0;
                        }
                        else
                        {
                            dataConfigureDto.DataConfigureNormalDto.AddressMonitorDto = 0;
                        }
                        string dataConfigureStr = JsonConvert.SerializeObject(dataConfigureDto.DataConfigureNormalDto);
                        // The insert stores the normal settings as one JSON string. If it fails,
                        // the user is told and the method returns before p is set, so the rollback
                        // path is not used.
                        bl = IotMqttDAL.AddDataConfiguration(dataConfigureDto.ConfigId.ToString(), dataConfigureDto.ConnId.ToString(), dataConfigureStr, null, null, null, null);
                        if (!bl)
                        {
                            string dialogatitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                            MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Adding.failed.Please.try.again.later}"), dialogatitle);
                            return;
                        }
                        //数据id
                        p = IotMqttDAL.GetDataConfigMaxId();
                        i = p;
                        //查询IOtmqttMonitorPointUse表
                        DataTable iotMqttMonitorPointUseTable = IotMqttDAL.GetIotMqttMonitorPointUseData(p);
                        // An existing monitor point entry for p is removed first, and only the
                        // first returned row is deleted. A new entry linking the connection, p and
                        // the chosen TagId is added only for a publish configuration with push
                        // strategy on and variable-change push.
                        if (iotMqttMonitorPointUseTable.Rows.Count > 0)
                        {
                            IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(iotMqttMonitorPointUseTable.Rows[0]["Id"]));
                        }
                        if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin && Model.DataConfigureNormalInfo.PushStrategy &&
                            dataConfigureDto.DataConfigureNormalDto.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                        {
                            IotMqttDAL.AddMonitorPointUseByDataConfigId(Model.ConnId, p, Model.DataConfigureNormalInfo.TagId);
                        }
                    }
                    else
                    {
                        //编辑有ID的时候Do()
                        DataConfigureDto dataConfigureDto = new DataConfigureDto();
                        dataConfigureDto.ConfigId = Model.ConfigId;
                        dataConfigureDto.ConnId = Model.ConnId;
                        dataConfigureDto.DataConfigureNormalDto = new DataConfigureNormalDto();
                        // The edit path builds the same normal-settings DTO as the insert path,
                        // including the TagId or AddressMonitorDto rule below.
                        Model.DataConfigureNormalInfo.Save(dataConfigureDto.DataConfigureNormalDto);
                        if (dataConfigureDto.DataConfigureNormalDto.PushMethodDto !=
                            PushCycleTypeDto.VariableChangePush)
                        {

                            dataConfigureDto.DataConfigureNormalDto.TagId = 0;
                        }
                        else
                        {
                            dataConfigureDto.DataConfigureNormalDto.AddressMonitorDto = 0;
                        }



                        // Here the reset runs after Save, so it changes only the model. The JSON
                        // serialized below keeps what Save copied.
                        if (Model.DataConfigureNormalInfo.Function == FunctionType.WriteMonitorin)
                        {
                            Model.DataConfigureNormalInfo.PushStrategy = false;
                            Model.DataConfigureNormalInfo.PushMethod = PushCycleType.PeriodicPush;
                            Model.DataConfigureNormalInfo.TimiUnit = TimiUnitType.s;
                            Model.DataConfigureNormalInfo.TimiUnit = TimiUnitType.s;
                            Model.DataConfigureNormalInfo.TagId = 0;
                            Model.DataConfigureNormalInfo.AddressMonitor = AddressMonitorInternalType.Blue;
                        }

                        string dataConfigureStr = JsonConvert.SerializeObject(dataConfigureDto.DataConfigureNormalDto);
                        bl = IotMqttDAL.UpdateDataConfiguration(dataConfigureDto.ConfigId.ToString(), dataConfigureDto.ConnId.ToString(), dataConfigureStr, Model.Id);
                        // An updated row keeps its id, so p comes from Model.Id. bl from the
                        // update is replaced by the publish or subscribe insert result when either
                        // branch below runs.
                        p = Model.Id;
                        i = p;
                        DataTable iotMqttMonitorPointUseTable = IotMqttDAL.GetIotMqttMonitorPointUseData(p);
                        if (iotMqttMonitorPointUseTable.Rows.Count > 0)
                        {
                            IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(iotMqttMonitorPointUseTable.Rows[0]["Id"]));
                        }
                        if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin && Model.DataConfigureNormalInfo.PushStrategy &&
                            dataConfigureDto.DataConfigureNormalDto.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                        {
                            IotMqttDAL.AddMonitorPointUseByDataConfigId(Model.ConnId, p, Model.DataConfigureNormalInfo.TagId);
                        }
                    }
                    //清除数据用到的类型和地址表
                    IotMqttDAL.DeletePublishByDataId(p);
                    IotMqttDAL.DeleteSubscribeByDataId(p);
                    IotMqttDAL.DeleteBinationTypeUseByDataId(p);
                    IotMqttDAL.DeleteMonitorPointUseByDataId(p);

                    //存放类型接口数据
                    List<MqttAttbultKeyValues> mqTypeAttbuiltKeyValue = new List<MqttAttbultKeyValues>();

                    //存放地址接口数据
                    List<MqttAttbultKeyValues> mqAddressAttbuiltKeyValue = new List<MqttAttbultKeyValues>();
                    // The entry is added again because the cleanup by data id removed it. This
                    // test uses the model's PushMethod instead of the DTO's.
                    if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin && Model.DataConfigureNormalInfo.PushStrategy &&
                        Model.DataConfigureNormalInfo.PushMethod == PushCycleType.VariableChangePush)
                    {
                        IotMqttDAL.AddMonitorPointUseByDataConfigId(Model.ConnId, p, Model.DataConfigureNormalInfo.TagId);
                    }
                    // The publish record is filled by Save, then its keys, topic, retain flag and
                    // sizes are set explicitly. Topics are also trimmed in the model, so the
                    // dialog shows what was stored.
                    if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
                    {
                        //如果功能类型是发布名称的时候Do()
                        ConfigPublishDto s = new ConfigPublishDto();
                        Model.ConfigPublishInfoData.Save(s);
                        s.DataConfigId = p;
                        s.PublishId = Guid.NewGuid();
                        s.ConfigId = Model.ConfigId;
                        s.ConnId = Model.ConnId;
                        Model.ConfigPublishInfoData.Topic = Model.ConfigPublishInfoData.Topic.Trim();
                        s.Topic = Model.ConfigPublishInfoData.Topic;
                        s.IsRetain = Model.ConfigPublishInfoData.IsRetain;
                        s.VariablesCount = Model.ConfigPublishInfoData.VariablesCount;
                        s.VariableType = Model.ConfigPublishInfoData.VariableType.ToDto();
                        s.MaxStringLength = Model.ConfigPublishInfoData.MaxStringLength;
                        // A missing type address is created as a word address bound to the local
                        // device, with all its editing options hidden, so Save below always has a
                        // source. The DTO gets an empty AddressInfoDto to receive it.
                        if (Model.ConfigPublishInfoData.VariableTypeAddress == null)
                        {
                            Model.ConfigPublishInfoData.VariableTypeAddress = AddressInfo.CreateAsChild();
                            Model.ConfigPublishInfoData.VariableTypeAddress.AddressType = AddressType.Word;
                            Model.ConfigPublishInfoData.VariableTypeAddress.AddressLabelIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.DataTypeIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.SpeedIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.SysRegIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                            Model.ConfigPublishInfoData.VariableTypeAddress.WordCountIsVisible = false;
                            var localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            Model.ConfigPublishInfoData.VariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                        }
                        if (s.VariableTypeAddress == null)
                        {
                            s.VariableTypeAddress = new AddressInfoDto();
                        }
                        Model.ConfigPublishInfoData.VariableTypeAddress.Save(s.VariableTypeAddress);
                        string configPublishVariableTypeAddress = JsonConvert.SerializeObject(s.VariableTypeAddress);
                        // The variable DTO list goes through UpdateSetPublishBinTypeId before
                        // serialization, so whatever it sets ends up in the stored JSON.
                        UpdateSetPublishBinTypeId(s.ConfigPublishVariableDto);
                        string pubDto = JsonConvert.SerializeObject(s.ConfigPublishVariableDto);
                        Model.ConfigPublishInfoData.CacheTopic = Model.ConfigPublishInfoData.CacheTopic.Trim();
                        s.CacheTopic = Model.ConfigPublishInfoData.CacheTopic;
                        s.CacheVariableType = Model.ConfigPublishInfoData.CacheVariableType.ToDto();
                        s.CacheMaxStringLength = Model.ConfigPublishInfoData.CacheMaxStringLength;


                        // The cache address gets the same default as the type address when it is
                        // missing.
                        if (Model.ConfigPublishInfoData.CacheVariableTypeAddress == null)
                        {
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressType = AddressType.Word;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.SpeedIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.SysRegIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.WordCountIsVisible = false;
                            var localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            Model.ConfigPublishInfoData.CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                        }
                        if (s.CacheVariableTypeAddress == null)
                        {
                            s.CacheVariableTypeAddress = new AddressInfoDto();
                        }
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.Save(s.CacheVariableTypeAddress);
                        string configPubCacheVariableTypeAddress = JsonConvert.SerializeObject(s.CacheVariableTypeAddress);
                        // Variable types are stored by their enum names. The two addresses and the
                        // variable tree are stored as JSON strings.
                        bl = IotMqttDAL.AddDataPublish(s.DataConfigId, s.ConfigId.ToString(), s.ConnId.ToString(),
                            s.Topic, s.VariablesCount, s.IsRetain, pubDto, s.JsonConfig,
                            s.VariableType.ToString(), s.MaxStringLength, configPublishVariableTypeAddress,
                            s.CacheTopic, s.CacheVariableType.ToString(), s.CacheMaxStringLength, configPubCacheVariableTypeAddress);
                        if (bl)
                        {
                            // As with the data configuration, the new publish row id is read as
                            // the table's largest id. It becomes q, the key that every collected
                            // publish binding carries.
                            q = IotMqttDAL.GetIotMqttDataPublishMaxId();
                            foreach (var tt in Model.ConfigPublishInfoData.ConfigPublishVariableData)
                            {
                                // Variables with an empty Guid are skipped together with their
                                // nested arrays. Each kept variable adds a type binding with
                                // PubSubType 1 (publish) to its BinationTypeId.
                                if (tt.Id != Guid.Empty)
                                {
                                    MqttAttbultKeyValues variableTypeAttbult = new MqttAttbultKeyValues
                                    {
                                        PubSubType = 1,//2是订阅，1是发布
                                        PubsubId = q,
                                        ValueId = tt.BinationTypeId.ToString()
                                    };
                                    mqTypeAttbuiltKeyValue.Add(variableTypeAttbult);
                                    if (tt.MoniInterType == MonitorInternalType.Monitor)
                                    {
                                        // For monitored variables an empty VariableId becomes "0",
                                        // and "0" adds no address binding. For example, "" becomes
                                        // "0" and is skipped, while "15" is collected.
                                        if (string.IsNullOrEmpty(tt.VariableId))
                                            tt.VariableId = "0";
                                        if (tt.VariableId != "0")
                                        {
                                            MqttAttbultKeyValues addressAttbult = new MqttAttbultKeyValues()
                                            {
                                                PubSubType = 1,/*2是订阅，1是发布 */
                                                PubsubId = q,
                                                ValueId = tt.VariableId
                                            };
                                            mqAddressAttbuiltKeyValue.Add(addressAttbult);
                                        }
                                    }
                                    // Nested array entries are walked by GetPublishBinationTypeId.
                                    // It receives both lists and q, so their bindings land in the
                                    // same collections.
                                    if (tt.ConfigPublishArrarData.Count > 0)
                                        GetPublishBinationTypeId(tt.ConfigPublishArrarData, mqTypeAttbuiltKeyValue, mqAddressAttbuiltKeyValue, q);
                                }
                            }
                        }
                    }
                    if (Model.DataConfigureNormalInfo.Function == FunctionType.WriteMonitorin)
                    {
                        //如果功能类型是订阅名称的时候Do()
                        ConfigSubscribeDto s = new ConfigSubscribeDto();
                        // The subscribe record mirrors the publish one without a retain flag and
                        // is written under the same p.
                        Model.ConfigSubscribeData.Save(s);
                        s.DataConfigId = p;
                        s.SubscribeId = Guid.NewGuid();
                        s.ConfigId = Model.ConfigId;
                        s.ConnId = Model.ConnId;
                        Model.ConfigSubscribeData.Topic = Model.ConfigSubscribeData.Topic.Trim();
                        s.Topic = Model.ConfigSubscribeData.Topic;
                        s.VariableType = Model.ConfigSubscribeData.VariableType.ToDto();
                        s.MaxStringLength = Model.ConfigSubscribeData.MaxStringLength;

                        // Missing type and cache addresses get the same hidden-option word address
                        // on the local device as in the publish path.
                        if (Model.ConfigSubscribeData.VariableTypeAddress == null)
                        {
                            Model.ConfigSubscribeData.VariableTypeAddress = AddressInfo.CreateAsChild();
                            Model.ConfigSubscribeData.VariableTypeAddress.AddressType = AddressType.Word;
                            Model.ConfigSubscribeData.VariableTypeAddress.AddressLabelIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.DataTypeIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.SpeedIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.SysRegIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                            Model.ConfigSubscribeData.VariableTypeAddress.WordCountIsVisible = false;
                            var localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            Model.ConfigSubscribeData.VariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                        }
                        if (s.VariableTypeAddress == null)
                        {
                            s.VariableTypeAddress = new AddressInfoDto();
                        }
                        Model.ConfigSubscribeData.VariableTypeAddress.Save(s.VariableTypeAddress);
                        string configSubscribeVariableTypeAddress = JsonConvert.SerializeObject(s.VariableTypeAddress);

                        Model.ConfigSubscribeData.CacheTopic = Model.ConfigSubscribeData.CacheTopic.Trim();
                        s.CacheTopic = Model.ConfigSubscribeData.CacheTopic;
                        s.CacheVariableType = Model.ConfigSubscribeData.CacheVariableType.ToDto();
                        s.CacheMaxStringLength = Model.ConfigSubscribeData.CacheMaxStringLength;

                        if (Model.ConfigSubscribeData.CacheVariableTypeAddress == null)
                        {
                            Model.ConfigSubscribeData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressType = AddressType.Word;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.SpeedIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.SysRegIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.WordCountIsVisible = false;
                            var localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                            Model.ConfigSubscribeData.CacheVariableTypeAddress.LocalDeviceInfo = localDeviceInfo;
                        }
                        if (s.CacheVariableTypeAddress == null)
                        {
                            s.CacheVariableTypeAddress = new AddressInfoDto();
                        }
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.Save(s.CacheVariableTypeAddress);
                        string configSubscribeCacheVariableTypeAddress = JsonConvert.SerializeObject(s.CacheVariableTypeAddress);

                        // Names are trimmed and binding type names filled in before the tree is
                        // serialized into the subscribe row.
                        UpdateSetSubscribeBinTypeId(s.ConfigSubscribeVariableDto);
                        string subscribeDto = JsonConvert.SerializeObject(s.ConfigSubscribeVariableDto);
                        bl = IotMqttDAL.AddDataSubscribe(s.DataConfigId, s.ConfigId.ToString(), s.ConnId.ToString(),
                            s.Topic, s.VariablesCount,
                            subscribeDto, s.JsonConfig, s.VariableType.ToString(), s.MaxStringLength, configSubscribeVariableTypeAddress,
                            s.CacheTopic, s.CacheVariableType.ToString(), s.CacheMaxStringLength, configSubscribeCacheVariableTypeAddress);
                        if (bl)
                        {
                            // j is the new subscribe row id, read as the table's largest id. Its
                            // bindings carry PubSubType 2.
                            j = IotMqttDAL.GetIotMqttDataSubscribeMaxId();
                            foreach (var dd in Model.ConfigSubscribeData.ConfigSubscribeVariableData)
                            {
                                // The same skip and "0" rules as the publish loop apply. Nested
                                // arrays are handed to GetSubscribeBinationTypeId with j.
                                if (dd.Id != Guid.Empty)
                                {
                                    //取得订阅数据里面的属性类型和开发端绑定集合
                                    MqttAttbultKeyValues variableTypeAttbult = new MqttAttbultKeyValues()
                                    {
                                        PubsubId = j,
                                        PubSubType = 2,
                                        ValueId = dd.BinationTypeId.ToString()
                                    };
                                    mqTypeAttbuiltKeyValue.Add(variableTypeAttbult);
                                    if (dd.MoniInterType == MonitorInternalType.Monitor)
                                    {
                                        if (string.IsNullOrEmpty(dd.VariableId))
                                            dd.VariableId = "0";
                                        if (dd.VariableId != "0")
                                        {
                                            //变量和设备绑定集合
                                            MqttAttbultKeyValues addressAttbult = new MqttAttbultKeyValues()
                                            {
                                                PubsubId = j,
                                                PubSubType = 2,
                                                ValueId = dd.VariableId
                                            };
                                            mqAddressAttbuiltKeyValue.Add(addressAttbult);
                                        }
                                    }
                                    if (dd.ConfigSubscribeArrarData.Count > 0)
                                        GetSubscribeBinationTypeId(dd.ConfigSubscribeArrarData, mqTypeAttbuiltKeyValue, mqAddressAttbuiltKeyValue, j);
                                }
                            }
                        }
                    }
                    // bl holds the result of the last write attempted. When a publish or subscribe
                    // insert fails, no bindings were collected. The cleanup deletes by i, q and j,
                    // and each of them is 0 if its step was never reached.
                    if (!bl)
                    {
                        string dialogatitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Adding.failed.Please.try.again.later}"), dialogatitle);
                        //事务回滚
                        IotMqttDAL.DelTransactionDelete(i);
                        //清除保存发布名称的类型表
                        IotMqttDAL.DeletePublishBinationTypeUse(q);
                        //清除保存订阅名称的类型表
                        IotMqttDAL.DeleteSubscribeBinationTypeUse(j);
                        //清除发布名称的地址表
                        IotMqttDAL.DeletePublishMonitorPointUse(q);

                        return;
                    }

                    //存放类型
                    foreach (MqttAttbultKeyValues mqTypeAttbult in mqTypeAttbuiltKeyValue)
                    {
                        // Bindings with PubsubId 0 are skipped. Publish bindings pass q as the
                        // publish key and 0 for subscribe, and subscribe bindings pass 0 and their
                        // own id. ValueId goes through Convert.ToInt32, so a non-numeric value
                        // throws into the catch below, which rolls back.
                        if (mqTypeAttbult.PubsubId != 0)
                        {
                            if (mqTypeAttbult.PubSubType == 1)//2是订阅，1是发布
                            {
                                IotMqttDAL.AddBinationTypeUse(Convert.ToInt32(mqTypeAttbult.ValueId), p, q, 0);
                            }
                            else
                            {
                                IotMqttDAL.AddBinationTypeUse(Convert.ToInt32(mqTypeAttbult.ValueId), p, 0, mqTypeAttbult.PubsubId);
                            }
                        }
                    }
                    //存放地址
                    foreach (MqttAttbultKeyValues mqAddressAttbult in mqAddressAttbuiltKeyValue)
                    {
                        // Address bindings mark the unused side with -1 rather than 0. For
                        // example, a publish binding with PubsubId 12 is written as (ValueId, p,
                        // 12, -1).
                        if (mqAddressAttbult.PubSubType == 1)//2是订阅，1是发布
                        {
                            IotMqttDAL.AddMonitorPointUse(mqAddressAttbult.ValueId, p, mqAddressAttbult.PubsubId, -1);
                        }
                        else
                        {
                            IotMqttDAL.AddMonitorPointUse(mqAddressAttbult.ValueId, p, -1, mqAddressAttbult.PubsubId);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception in the save, including from the DAL calls or the Int32
                    // conversions, shows the same failure message. The cleanup then runs with
                    // whatever i, q and j reached. For example, a throw after the publish insert
                    // has q set while j is still 0.
                    string dialogatitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Adding.failed.Please.try.again.later}"), dialogatitle);
                    //事务回滚
                    IotMqttDAL.DelTransactionDelete(i);
                    //清除保存发布名称的类型表
                    IotMqttDAL.DeletePublishBinationTypeUse(q);
                    //清除保存订阅名称的类型表
                    IotMqttDAL.DeleteSubscribeBinationTypeUse(j);
                    //清除发布名称的地址表
                    IotMqttDAL.DeletePublishMonitorPointUse(q);

                    return;
                }

                //触发编译
                FsProjectService.IsRecompileBuild = true;
                // Recompilation is flagged only after a completed save, and the dialog then closes
                // with a true result. Every failure path above returns first and leaves the dialog
                // open.
                TryClose(true);
            }
        }

        /// <summary>
        /// 更新设置订阅的BinTypeId属性值
        /// </summary>
        /// <param name="subscribeVariableDtos"></param>
        private void UpdateSetSubscribeBinTypeId(List<ConfigSubscribeVariableDto> subscribeVariableDtos)
        {
            // The subscribe variable tree is walked depth first and the DTOs are changed in place.
            // For each entry with a non-empty Guid, MQTTName is trimmed, and the Name column of
            // the first matching row is copied into BinationTypeName. When no row is found, the
            // existing name stays.
            foreach (ConfigSubscribeVariableDto subscribeVariableDto in subscribeVariableDtos)
            {
                if (subscribeVariableDto.Id != Guid.Empty)
                {
                    // MQTTName must not be null here, because Trim would throw. Called from Ok,
                    // that exception reaches Ok's catch, which rolls the save back.
                    subscribeVariableDto.MQTTName = subscribeVariableDto.MQTTName.Trim();
                    //通过BinationTypeId获得BinationTypeName
                    DataTable dtBinationType = IotMqttDAL.GetBinationTypeById(subscribeVariableDto.BinationTypeId);
                    if (dtBinationType.Rows.Count > 0)
                    {
                        subscribeVariableDto.BinationTypeName = dtBinationType.Rows[0]["Name"].ToString();
                    }
                    // Nested array entries get the same trimming and name lookup. Entries under a
                    // skipped empty-Guid parent are never visited.
                    if (subscribeVariableDto.ConfigSubscribeArrarDataDto.Count > 0)
                        UpdateSetSubscribeBinTypeId(subscribeVariableDto.ConfigSubscribeArrarDataDto);
                }
            }
        }
    }
}
