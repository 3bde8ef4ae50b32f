/*
 * Copies the selected MQTT connection into a new connection, including its data configurations,
 * their publish or subscribe settings, the rows linking them to bination types and monitor points,
 * and its certificate folders. The source connection's fields are saved into a fresh DTO with a
 * new Guid and a name made unique by a "_copy" suffix, then inserted. The new row's id is read
 * back as the table's maximum id. Each source data configuration is then re-inserted under that
 * id, followed by its single publish or subscribe row and that row's links, each new id again read
 * back as a maximum id right after its insert. ConnectionConfigNormal.Id is switched from the
 * source id to the new id midway, so the source id must be captured first, and one colorDic is
 * shared by every helper call in the loop. The list is then reloaded and the last entry selected,
 * and certificate subfolders are copied last in a separate wait dialog.
 */
using System;
using Csla;
using System.Windows;
using Torvoto.Infrastructure;
using FenviDor.Cache;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Linq;
using FenviDor.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using FenviDor.DAL;
using FenviDor.Device;
using System.Text.RegularExpressions;
using FenviDor.HMI.Controls;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Model;
using TextBox = System.Windows.Controls.TextBox;
using Path = System.IO.Path;
using log4net.Repository;
using Newtonsoft.Json.Linq;
using Object = System.Object;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        public void CopyConfigurationConnection()
        {
            // An Id of 0 is treated as "nothing selected": a localized tip is shown and the method
            // returns before any database or file work.
            if (ConnectionConfigNormal.Id == 0)
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");

                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Please.select.the.data.to.be.copied}"), s);
                return;
            }
            // The copy is refused once more than 10 connections exist, so a count of exactly 10
            // still allows one more copy, giving 11.
            if (Model.ConfigureConnection.Count > 10)
            {
                var ss = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");

                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Configure.up.to.new.connections}"), ss);
                return;
            }
            // Assigned inside the first using block and read by the certificate copy further down.
            // newConfigId holds the source's inner Id and names the source certificate folder;
            // newConnId holds the copy's new Guid and names the destination folder.
            string newConfigId, newConnId;
            // The wait dialog stays up for the whole database copy and is closed when this using
            // block is disposed, even if an exception leaves the block.
            using (FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Copying}")))
            {
                // Captured before anything else changes, because the certificate step needs the
                // source's inner Id to find the folder to copy from.
                newConfigId = ConnectionConfigNormal.ConnectionConfigNormal.Id.ToString();
                bool addconnectionresult = false;
                var addData = new ConfigureConnectionDto();
               
                addData.ConfigId = Guid.Parse(ConfigId);
                addData.ConnectionConfigNormalDto = new FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto();
                // Save fills the new DTO from the source connection's settings; the fields set
                // afterwards override what was copied.
                ConnectionConfigNormal.ConnectionConfigNormal.Save(addData.ConnectionConfigNormalDto);
                // A fresh Guid keeps the copy's identity distinct from the source's, and the same
                // value later names its certificate folder.
                addData.ConnectionConfigNormalDto.Id = Guid.NewGuid();
                newConnId = addData.ConnectionConfigNormalDto.Id.ToString();
                // Every copy first gets "_copy" appended; a number may be added below if that name
                // is already in use.
                addData.ConnectionConfigNormalDto.FileName = addData.ConnectionConfigNormalDto.FileName + "_copy";

                List<long> digits = new List<long>();
                long num = 0;
                bool iscontains = false;
                // Rows are looked up by the candidate name, and each row's stored JSON is
                // deserialized so its FileName can be tested with Contains.
                var DtIotMqttConfigConnection = IotMqttDAL.GetIotMqttConfigConnectionByName(addData.ConnectionConfigNormalDto.FileName, 0);
                foreach (DataRow dr in DtIotMqttConfigConnection.Rows)
                {
                    var ConnectionConfigNormalData = JsonConvert.DeserializeObject<FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto>(dr["ConfigNormal"].ToString());
                    // Every row whose FileName contains the candidate adds a 0, so the maximum is
                    // at least 0 once there is any match. For example, with source "Conn1",
                    // existing "Conn1_copy" and "Conn1_copy2" give {0, 0, 2}, a maximum of 2 and
                    // the new name "Conn1_copy3".
                    if (ConnectionConfigNormalData.FileName.Contains(addData.ConnectionConfigNormalDto.FileName))
                    {
                        iscontains = true;
                        digits.Add(0);
                        // Only a number at the very end after "_copy" is counted. A name such as
                        // "Conn1_copyX" still adds the 0 above but no number of its own.
                        Match matchd = Regex.Match(ConnectionConfigNormalData.FileName, @"_copy(\d+)$");
                        if (matchd.Success)
                        {
                            string digitsd = matchd.Groups[1].Value;
                            long digitsValue = 0;
                            if (long.TryParse(digitsd, out digitsValue))
                            {
                                digits.Add(digitsValue);
                            }
                        }
                    }
                }

                // With no matching row the name stays "Conn1_copy" with no number. With matches
                // but no numeric suffix, the maximum is 0 and the name becomes "Conn1_copy1".
                if (iscontains)
                {
                    num = digits.Max() + 1;
                    addData.ConnectionConfigNormalDto.FileName = addData.ConnectionConfigNormalDto.FileName + string.Format("{0}", num);
                }

                // The copy always starts with IsEnableSetConn off, whatever the source had.
                addData.ConnectionConfigNormalDto.IsEnableSetConn = false;
                addData.ConnectionConfigTimeFormatDto = new FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigTimeFormatDto();
                // The time-format settings are copied the same way as the base settings and get
                // their own new Guid.
                ConnectionConfigNormal.ConnectionConfigTimeFormat.Save(addData.ConnectionConfigTimeFormatDto);
                addData.ConnectionConfigTimeFormatDto.Id = Guid.NewGuid(); 


                // A tag is kept only for variable-change push: any other push method clears TagId
                // to 0. Variable-change push instead fixes the monitor address type to String. The
                // same rule is applied to each data configuration inside the loop.
                if (addData.ConnectionConfigNormalDto.PushMethodDto != PushCycleTypeDto.VariableChangePush)
                {
                    addData.ConnectionConfigNormalDto.TagId = 0;
                }
                else
                {
                    addData.ConnectionConfigNormalDto.AddressMonitorDto = AddressMonitorInternalTypeDto.String;
                }

                // The base and time-format settings are stored as JSON strings. The null passed in
                // third position leaves that column unset for the copy.
                var jsonBaseData = JsonConvert.SerializeObject(addData.ConnectionConfigNormalDto);
                var jsonExtendedData = JsonConvert.SerializeObject(addData.ConnectionConfigTimeFormatDto);
    
                addconnectionresult= IotMqttDAL.AddIotMqttConfigConnection(ConfigId, jsonBaseData, null, jsonExtendedData);



                // Created once for the whole copy and passed to every UpdateSetPublishBinTypeId
                // and UpdateSetSubscribeBinTypeId call, so whatever those helpers record in it is
                // shared across all data configurations.
                var colorDic = new Dictionary<string, int>();

                // When the connection insert fails, no data configurations are copied, but the
                // flag reset, recompile request, certificate copy and final message below still
                // run.
                if (addconnectionresult)
                {
                    // The source's database id must be kept here. The next line overwrites
                    // ConnectionConfigNormal.Id, and the source's data configurations are read by
                    // this saved id.
                    int idConn = ConnectionConfigNormal.Id;
                    // The new row's id is taken as the table's current maximum id, which matches
                    // the copy only if it is the most recent insert.
                    ConnectionConfigNormal.Id = IotMqttDAL.GetIotMqttConfigConnectionMaxId();
                    // Any monitor-point-use rows already tied to the new id are removed first, so
                    // only the one added for variable-change push remains.
                    if (IotMqttDAL.GetIotMqttMonitorPointUse(ConnectionConfigNormal.Id).Rows.Count > 0)
                        IotMqttDAL.DeleteMonitorPointUseByConnId(ConnectionConfigNormal.Id, 1);
                    if (addData.ConnectionConfigNormalDto.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                        IotMqttDAL.AddMonitorPointUseByConnId(ConnectionConfigNormal.Id, addData.ConnectionConfigNormalDto.TagId);

                    IotMqttDAL.DeletetMqttTimeFormatUse(ConnectionConfigNormal.Id);
                    // Only the first time-format entry's TimeId is recorded. FirstOrDefault's
                    // result is dereferenced, so the copied time format must hold at least one
                    // entry.
                    IotMqttDAL.AddMqttTimeFormatUse(addData.ConnectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos.FirstOrDefault().TimeId, ConnectionConfigNormal.Id);

                    // Each data configuration of the source connection is copied in turn. Every
                    // iteration reads and writes database rows under the new connection id now in
                    // ConnectionConfigNormal.Id.
                    DataTable dt = IotMqttDAL.GetDataConfigurationByConnId(idConn);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Kept so the source data configuration's publish or subscribe row, and
                        // that row's links, can be found after the copy gets its new id.
                        int oldIotMqtDataId = Convert.ToInt32(dr["Id"].ToString());
                        int newIotMqtMonitorPointDataId = 0;

                       
                        int newIotMqttDataSubscribeId = 0;
                        // The stored DataConfigNormal JSON is the editable copy; its changes below
                        // go only into the new row.
                        var subscribeData = JsonConvert.DeserializeObject<DataConfigureNormalDto>(dr["DataConfigNormal"].ToString());
                        if (subscribeData.PushMethodDto != PushCycleTypeDto.VariableChangePush)
                        {
                            subscribeData.TagId = 0;
                        }
                        else
                        {
                            subscribeData.AddressMonitorDto = AddressMonitorInternalTypeDto.String;
                        }


                        // A WriteMonitorin configuration has its push settings reset to fixed
                        // values: no push strategy, change push, milliseconds, cycle time "0", no
                        // tag and a String monitor address. This overrides the variable-change
                        // rule applied just above.
                        if (subscribeData.FunctionDto == FunctionTypeDto.WriteMonitorin)
                        {
                            subscribeData.PushStrategy = false;
                            subscribeData.PushMethodDto = PushCycleTypeDto.ChangePush;
                            subscribeData.TimiUnitDto = TimiUnitTypeDto.ms;
                            subscribeData.PushCycleTime = "0";
       
                            subscribeData.TagId = 0;
                            subscribeData.AddressMonitorDto = AddressMonitorInternalTypeDto.String;

                        }

                        // A new Guid keeps the copied data configuration separate from the
                        // source's.
                        subscribeData.Id = Guid.NewGuid();
                        subscribeData.ConfigDesc = subscribeData.ConfigDesc;
                        var ConfigDescribes = new List<long>();
                        long configDescd = 0;
                        bool iscontainsd = false;
                        // Descriptions are checked within the new connection only, so
                        // configurations copied earlier in this loop can collide with this one.
                        DataTable DtIotMqttDataConfigurationNormal = IotMqttDAL.GetDataConfigurationExistByDesc(ConnectionConfigNormal.Id, subscribeData.ConfigDesc, 0);
                        // Unlike the connection name, no "_copy" is added first; only a number is
                        // appended. For example, an existing "Temp" gives {0} and the new
                        // description "Temp1", while "Temp" plus "Temp_copy2" give {0, 0, 2} and
                        // "Temp3".
                        if (DtIotMqttDataConfigurationNormal.Rows.Count > 0)
                        {
                            foreach (DataRow drt in DtIotMqttDataConfigurationNormal.Rows)
                            {
                                var subscribeDataSubscribes = JsonConvert.DeserializeObject<DataConfigureNormalDto>(drt["DataConfigNormal"].ToString());
                                if (subscribeDataSubscribes.ConfigDesc.Contains(subscribeData.ConfigDesc))
                                {
                                    iscontainsd = true;
                                    ConfigDescribes.Add(0);
                                    Match matchd = Regex.Match(subscribeDataSubscribes.ConfigDesc, @"_copy(\d+)$");
                                    if (matchd.Success)
                                    {
                                        string digitsd = matchd.Groups[1].Value;
                                        long digitsValue = 0;
                                        if (long.TryParse(digitsd, out digitsValue))
                                        {
                                            ConfigDescribes.Add(digitsValue);
                                        }
                                    }
                                }
                            }
                        }

                        if (iscontainsd)
                        {
                            configDescd = ConfigDescribes.Max() + 1;
                            subscribeData.ConfigDesc = subscribeData.ConfigDesc +
                                                       string.Format("{0}", configDescd);
                        }

                    
                        // Only ConfigId and ConnId of this DTO are used, to supply the two id
                        // arguments of the insert below.
                        var addDataConfigSubscribe = new DataConfigureDto();
                        addDataConfigSubscribe.ConfigId = addData.ConfigId;
                        addDataConfigSubscribe.ConnId = ConnectionConfigNormal.Id;
                
                        string strJsonFunctionData;

                        strJsonFunctionData = JsonConvert.SerializeObject(subscribeData); 
                        // The same result variable is reused, so the checks below reflect this
                        // data configuration's insert, not the connection insert.
                        addconnectionresult = IotMqttDAL.AddDataConfiguration(
         addDataConfigSubscribe.ConfigId.ToString(), addDataConfigSubscribe.ConnId.ToString(), strJsonFunctionData, null, null, null, null);
        
                        // Publish-monitoring configurations copy their publish row; every other
                        // function, including WriteMonitorin, goes through the subscribe branch.
                        if (subscribeData.FunctionDto == FunctionTypeDto.Publishmonitorin)
                        {
                            if (addconnectionresult)
                            {
                                // The new data configuration's id is again read as the current
                                // maximum id, so this must follow the insert directly.
                                newIotMqttDataSubscribeId = IotMqttDAL.GetDataConfigMaxId(); ;

                                // At most the first existing monitor-point-use row for the new id
                                // is removed before a fresh one may be added.
                                DataTable dtMonitorPointUseData = IotMqttDAL.GetIotMqttMonitorPointUseData(newIotMqttDataSubscribeId);
                                if (dtMonitorPointUseData.Rows.Count > 0)
                                    IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(dtMonitorPointUseData.Rows[0]["Id"]));
                                // A monitor point is tied to the data configuration only when the
                                // push strategy is on and the method is variable-change push,
                                // using the tag kept by the rules above.
                                if (subscribeData.FunctionDto == FunctionTypeDto.Publishmonitorin && subscribeData.PushStrategy && subscribeData.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                {
                                    IotMqttDAL.AddMonitorPointUseByDataConfigId(addDataConfigSubscribe.ConnId, newIotMqttDataSubscribeId, subscribeData.TagId);
                                }

                                newIotMqtMonitorPointDataId = newIotMqttDataSubscribeId;

                                //发布配置复制
                                DataTable publishdt = IotMqttDAL.GetPublishByDataConfigId(oldIotMqtDataId);
                                // Only the first publish row of the source data configuration is
                                // copied; with none, the data configuration is copied without one.
                                if (publishdt.Rows.Count > 0)
                                {
                                    // The source publish row's id, used with oldIotMqtDataId to
                                    // find the bination-type and monitor-point links that belong
                                    // to it.
                                    int oldDataConfigId = Convert.ToInt32(publishdt.Rows[0]["Id"].ToString());
                                    var model = new ConfigPublishDto();
                                    model.DataConfigId = newIotMqtMonitorPointDataId;
                                    model.PublishId = Guid.NewGuid();

                                    // ConfigId is taken from the source publish row, not from
                                    // addData.
                                    model.ConfigId = Guid.Parse(publishdt.Rows[0]["ConfigId"].ToString());
                                    model.ConnId = ConnectionConfigNormal.Id;
                                    model.Topic = publishdt.Rows[0]["Topic"].ToString();
                                    if (publishdt.Rows[0]["VariableType"].ToString() == "Constant")
                                        model.VariableType = VariableTypeDto.Constant;
                                    else
                                        model.VariableType = VariableTypeDto.Variable;
                                    model.MaxStringLength = Convert.ToInt32(publishdt.Rows[0]["MaxStringLength"].ToString());
                                    var VariableTypeAddress = new AddressInfoDto();
                                    var VariableTypeAddressinfo = publishdt.Rows[0]["VariableTypeAddress"].ToString();
                                    // A null value takes a default address: Word type, every
                                    // editor option hidden and the local device attached, saved
                                    // into the DTO. Otherwise the stored JSON is deserialized.
                                    if (VariableTypeAddressinfo == null)
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(VariableTypeAddress);
                                    }
                                    else
                                    {
                                        VariableTypeAddress = JsonConvert.DeserializeObject<AddressInfoDto>(publishdt.Rows[0]["VariableTypeAddress"].ToString());
                                    }

                                    model.VariableTypeAddress = VariableTypeAddress;
                                    // VariablesCount and IsRetain are converted straight from the
                                    // row, so a null or malformed value there throws out of the
                                    // copy.
                                    model.VariablesCount = Convert.ToInt32(publishdt.Rows[0]["VariablesCount"]);
                                    model.IsRetain = Convert.ToBoolean(publishdt.Rows[0]["IsRetain"].ToString());
                                    var ConfigPublishDatapublish = publishdt.Rows[0]["ConfigPublishData"].ToString();

                                    var binationTypeIds = new List<int>();
                                    // An empty or whitespace variable list is passed to the insert
                                    // as it is, and binationTypeIds then stays empty.
                                    if (!string.IsNullOrWhiteSpace(ConfigPublishDatapublish))
                                    {
                                        var configPublishData = JsonConvert.DeserializeObject<List<ConfigPublishVariableDto>>(ConfigPublishDatapublish);

                                        // The helper gets the variable list, the shared colorDic,
                                        // the id list and the new connection id. The list is
                                        // re-serialized afterwards so any change the helper makes
                                        // is stored, and the ids it gathers are linked once the
                                        // publish row exists.
                                        UpdateSetPublishBinTypeId(configPublishData, colorDic, binationTypeIds, ConnectionConfigNormal.Id);
                                        ConfigPublishDatapublish = JsonConvert.SerializeObject(configPublishData);
                                    }

                                    model.JsonConfig = publishdt.Rows[0]["JsonConfig"].ToString();
                                    if (publishdt.Rows[0]["VariableType"].ToString() == "Constant")
                                        model.VariableType = VariableTypeDto.Constant;
                                    else
                                        model.VariableType = VariableTypeDto.Variable;
                                    model.MaxStringLength = Convert.ToInt32(publishdt.Rows[0]["MaxStringLength"].ToString());
                                    var VariableTypeAddress2 = new AddressInfoDto();

                                    // Here an empty column takes the default Word address; this
                                    // second address is the one actually passed to the insert.
                                    if (string.IsNullOrEmpty(publishdt.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(VariableTypeAddress2);
                                    }
                                    else
                                    {
                                        VariableTypeAddress2 = JsonConvert.DeserializeObject<AddressInfoDto>(publishdt.Rows[0]["VariableTypeAddress"].ToString());
                                    }

                                    model.VariableTypeAddress = VariableTypeAddress2;
                                    // The address objects are passed to the insert as JSON
                                    // strings.
                                    var VariableTypeAddres23 = JsonConvert.SerializeObject(model.VariableTypeAddress);
                                    model.CacheTopic = publishdt.Rows[0]["CacheTopic"].ToString();
                                    if (publishdt.Rows[0]["CacheVariableType"].ToString() == "Constant")
                                        model.CacheVariableType = VariableTypeDto.Constant;
                                    else
                                        model.CacheVariableType = VariableTypeDto.Variable;
                                    model.CacheMaxStringLength = Convert.ToInt32(publishdt.Rows[0]["CacheMaxStringLength"].ToString());
                                    var CacheVariableTypeAddress = new AddressInfoDto();
                                    // The cache address follows the same rule as the main one:
                                    // default Word address on null, stored JSON otherwise.
                                    if (publishdt.Rows[0]["CacheVariableTypeAddress"].ToString() == null)
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(CacheVariableTypeAddress);
                                    }
                                    else
                                    {
                                        CacheVariableTypeAddress = JsonConvert.DeserializeObject<AddressInfoDto>(publishdt.Rows[0]["CacheVariableTypeAddress"].ToString());
                                    }

                                    model.CacheVariableTypeAddress = CacheVariableTypeAddress;
                                    var CacheVariableTypeAddres24 = JsonConvert.SerializeObject(model.CacheVariableTypeAddress);
                                    // The publish row is inserted under the new data configuration
                                    // id and the new connection id, with the variable list as
                                    // rewritten by the helper.
                                    addconnectionresult = IotMqttDAL.AddDataPublish(model.DataConfigId, model.ConfigId.ToString(), model.ConnId.ToString(), model.Topic, model.VariablesCount, model.IsRetain, ConfigPublishDatapublish, model.JsonConfig, model.VariableType.ToString(), model.MaxStringLength, VariableTypeAddres23, model.CacheTopic, model.CacheVariableType.ToString(), model.CacheMaxStringLength, CacheVariableTypeAddres24);
                                    if (addconnectionresult)
                                    {
                                        // The new publish row's id is read as the current maximum
                                        // id, so it must be read before any other publish insert.
                                        int OldPublishId = IotMqttDAL.GetIotMqttDataPublishMaxId();

                                        var tdata = IotMqttDAL.GetPublishIdBinationTypeByDataId(oldIotMqtDataId, oldDataConfigId).Rows;
                                        // Each collected bination type id is linked to the new
                                        // data configuration and the new publish row; 0 fills the
                                        // subscribe position.
                                        foreach (var binationTypeId in binationTypeIds)
                                        {
                                              
                                                IotMqttDAL.AddBinationTypeUse(binationTypeId, newIotMqttDataSubscribeId, OldPublishId, 0);
                                     
                                        }

                                        // Each monitor point linked to the source publish row is
                                        // linked again to the new data configuration and publish
                                        // row, with -1 in the subscribe position. Rows with an
                                        // empty MonitorPointId are skipped.
                                        DataTable dtvar = IotMqttDAL.GetPublishIdMonitorPointByDataId(oldIotMqtDataId, oldDataConfigId);
                                        var publishids = new List<string>();
                                        foreach (DataRow dtr in dtvar.Rows)
                                        {
                                            var MonitorPointId = dtr["MonitorPointId"].ToString();
                                            if (!string.IsNullOrEmpty(MonitorPointId))
                                            {
                                              
                                                    IotMqttDAL.AddMonitorPointUse(MonitorPointId, newIotMqttDataSubscribeId, OldPublishId, -1);
                   
                                            }
                                        }
                                    }


                                }
                            }
                        }
                        else
                        {
                            // The subscribe branch mirrors the publish branch: the new data
                            // configuration id is read back, stale monitor-point use is cleared,
                            // and then the first subscribe row of the source is copied.
                            if (addconnectionresult)
                            {
                                newIotMqttDataSubscribeId = IotMqttDAL.GetDataConfigMaxId(); ;

                                DataTable dtMonitorPointUseData = IotMqttDAL.GetIotMqttMonitorPointUseData(newIotMqttDataSubscribeId);
                                if (dtMonitorPointUseData.Rows.Count > 0)
                                    IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(dtMonitorPointUseData.Rows[0]["Id"]));
                                // Inside this branch FunctionDto is not Publishmonitorin, so no
                                // monitor point is added here.
                                if (subscribeData.FunctionDto == FunctionTypeDto.Publishmonitorin && subscribeData.PushStrategy && subscribeData.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                {
                                    IotMqttDAL.AddMonitorPointUseByDataConfigId(addDataConfigSubscribe.ConnId, newIotMqttDataSubscribeId, subscribeData.TagId);
                                }

                                newIotMqtMonitorPointDataId = newIotMqttDataSubscribeId;
                          
                                // Only the first subscribe row of the source data configuration is
                                // copied; with none, the configuration is copied without one.
                                DataTable dtsub = IotMqttDAL.GetSubscribeByDataConfigId(oldIotMqtDataId);
                                if (dtsub.Rows.Count > 0)
                                {
                                    // The source subscribe row's id, used with oldIotMqtDataId to
                                    // find its monitor-point links after the insert.
                                    int oldDataConfigSubscribeId = Convert.ToInt32(dtsub.Rows[0]["Id"].ToString());
                                    var model = new ConfigSubscribeDto();
                                    model.DataConfigId = newIotMqttDataSubscribeId;
                                    model.ConfigId = Guid.Parse(dtsub.Rows[0]["ConfigId"].ToString());
                                    model.ConnId = ConnectionConfigNormal.Id;
                                    model.Topic = dtsub.Rows[0]["Topic"].ToString();
                                    model.VariablesCount = Convert.ToInt32(dtsub.Rows[0]["VariablesCount"].ToString());
                                    if (dtsub.Rows[0]["VariableType"].ToString() == "Constant")
                                        model.VariableType = VariableTypeDto.Constant;
                                    else
                                        model.VariableType = VariableTypeDto.Variable;
                                    model.MaxStringLength = Convert.ToInt32(dtsub.Rows[0]["MaxStringLength"].ToString());
                                    var VariableTypeAddress = new AddressInfoDto();
                                    var VariableTypeAddressinfo = dtsub.Rows[0]["VariableTypeAddress"].ToString();
                                    // A null value takes the default Word address with every
                                    // editor option hidden; otherwise the stored JSON is used.
                                    if (VariableTypeAddressinfo == null)
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(VariableTypeAddress);
                                    }
                                    else
                                    {
                                        VariableTypeAddress = JsonConvert.DeserializeObject<AddressInfoDto>(dtsub.Rows[0]["VariableTypeAddress"].ToString());
                                    }

                                    model.VariableTypeAddress = VariableTypeAddress;
                                    var ConfigSubscribeData = dtsub.Rows[0]["ConfigSubscribeData"].ToString();
                                    var binationTypeIds = new List<int>();
                                    if (!string.IsNullOrWhiteSpace(ConfigSubscribeData))
                                    {
                                        var configSubscribeData = JsonConvert.DeserializeObject<List<ConfigSubscribeVariableDto>>(ConfigSubscribeData);

                                        // Same contract as the publish helper: the shared colorDic
                                        // and the new connection id go in, bination type ids come
                                        // back in the list, and the variable list is re-serialized
                                        // so changes are kept.
                                        UpdateSetSubscribeBinTypeId(configSubscribeData, colorDic, binationTypeIds, ConnectionConfigNormal.Id);
                                        ConfigSubscribeData = JsonConvert.SerializeObject(configSubscribeData);
                                    }

                                    if (dtsub.Rows[0]["VariableType"].ToString() == "Constant")
                                        model.VariableType = VariableTypeDto.Constant;
                                    else
                                        model.VariableType = VariableTypeDto.Variable;
                                    model.MaxStringLength = Convert.ToInt32(dtsub.Rows[0]["MaxStringLength"].ToString());
                                    var VariableTypeAddress1 = new AddressInfoDto();
                                    // An empty column takes the default Word address; this address
                                    // is the one serialized for the insert.
                                    if (string.IsNullOrEmpty(dtsub.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(VariableTypeAddress1);
                                    }
                                    else
                                    {
                                        VariableTypeAddress1 = JsonConvert.DeserializeObject<AddressInfoDto>(dtsub.Rows[0]["VariableTypeAddress"].ToString());
                                    }

                                    model.VariableTypeAddress = VariableTypeAddress1;

                                    var variableTypeAddressJson = JsonConvert.SerializeObject(model.VariableTypeAddress);
                                    model.JsonConfig = dtsub.Rows[0]["JsonConfig"].ToString();
                                    model.CacheTopic = dtsub.Rows[0]["CacheTopic"].ToString();
                                    if (dtsub.Rows[0]["CacheVariableType"].ToString() == "Constant")
                                        model.CacheVariableType = VariableTypeDto.Constant;
                                    else
                                        model.CacheVariableType = VariableTypeDto.Variable;
                                    model.CacheMaxStringLength = Convert.ToInt32(dtsub.Rows[0]["CacheMaxStringLength"].ToString());
                                    var CacheVariableTypeAddress = new AddressInfoDto();
                                    // The cache address uses the default Word address on null and
                                    // the stored JSON otherwise.
                                    if (dtsub.Rows[0]["CacheVariableTypeAddress"].ToString() == null)
                                    {
                                        AddressInfo address = AddressInfo.CreateAsChild();
                                        address.AddressType = AddressType.Word;
                                        address.AddressLabelIsVisible = false;
                                        address.DataTypeIsVisible = false;
                                        address.SpeedIsVisible = false;
                                        address.SysRegIsVisible = false;
                                        address.UseAddressReferenceIsVisible = false;
                                        address.UseStationReferenceIsVisible = false;
                                        address.WordCountIsVisible = false;
                                        AddressDeviceInfo addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        address.LocalDeviceInfo = addressDeviceInfo;
                                        address.Save(CacheVariableTypeAddress);
                                    }
                                    else
                                    {
                                        CacheVariableTypeAddress = JsonConvert.DeserializeObject<AddressInfoDto>(dtsub.Rows[0]["CacheVariableTypeAddress"].ToString());
                                    }

                                    model.CacheVariableTypeAddress = CacheVariableTypeAddress;
                                    var CacheVariableTypeAddres22 = JsonConvert.SerializeObject(model.CacheVariableTypeAddress);
                                    // Unlike the publish insert, the subscribe insert takes no
                                    // retain flag.
                                    addconnectionresult = IotMqttDAL.AddDataSubscribe(model.DataConfigId, model.ConfigId.ToString(), model.ConnId.ToString(), model.Topic, model.VariablesCount, ConfigSubscribeData, model.JsonConfig, model.VariableType.ToString(), model.MaxStringLength, variableTypeAddressJson, model.CacheTopic, model.CacheVariableType.ToString(), model.CacheMaxStringLength, CacheVariableTypeAddres22);
                                    if (addconnectionresult)
                                    {
                                        // The new subscribe row's id is read as the current
                                        // maximum id right after its insert.
                                        int newIotDataConfigSubscribeId = IotMqttDAL.GetIotMqttDataSubscribeMaxId();

                                   
                                        foreach (var binationTypeId in binationTypeIds)
                                        {
                                          
                                                // Each collected bination type id is linked to the
                                                // new data configuration and subscribe row; 0 fills
                                                // the publish position.
                                                IotMqttDAL.AddBinationTypeUse(binationTypeId, newIotMqttDataSubscribeId, 0, newIotDataConfigSubscribeId);
                                            
                                        }

                                        // Monitor points of the source subscribe row are found by
                                        // the source data configuration id and the source
                                        // subscribe id captured above.
                                        DataTable dtsubsva = IotMqttDAL.GetSubscribeMonitorPointByDataId(oldIotMqtDataId, oldDataConfigSubscribeId);
                                        var publishids = new List<string>();
                                        foreach (DataRow dtr in dtsubsva.Rows)
                                        {
                                            var MonitorPointId = dtr["MonitorPointId"].ToString();
                                            if (!string.IsNullOrEmpty(MonitorPointId))
                                            {
                                               
                                                    // Each non-empty monitor point is linked again with
                                                    // -1 in the publish position and the new subscribe
                                                    // id.
                                                    IotMqttDAL.AddMonitorPointUse(MonitorPointId, newIotMqttDataSubscribeId, -1, newIotDataConfigSubscribeId);

                                            }
                                            
                                        }
                                    }

                                }
                            }
                        }


                    }

                    // LodingInit is called before the selection change. The last connection in
                    // Model.ConfigureConnection is then selected and change-notified, and later
                    // code reads its settings.
                    LodingInit();
                    if (Model.ConfigureConnection.Count > 0)
                    {
                        ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                        NotifyOfPropertyChange(() => ConnectionConfigNormal);
                    }
                 

                }

                // The select-all flag is cleared whether or not the copy succeeded.
                IsIsCheckedSelectAll = false;

                // Marks the project to be rebuilt, since connection data changed.
                FsProjectService.IsRecompileBuild = true;

            }

            // Certificates are copied in a separate wait dialog, after the database work and
            // whether or not it succeeded.
            using (FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:iotmqtt.Copying.certificate}")))
            {
                // Any exception here, including a missing source folder, is caught and written to
                // the console, and the success message is still shown afterwards.
                try
                {
                    // Both folders sit under the project's "iotmqtt" directory: the source folder
                    // is named by the source's inner Id, the destination by the copy's new Guid.
                    string oldCertificateDir = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", newConfigId);
                    string newCertificateDir = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", newConnId);
                    // Only the TCPThicken connect method copies certificates; every other method
                    // copies nothing. ConnectionConfigNormal may now be the entry selected after
                    // the reload, whose settings were copied from the source.
                    if (ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                    {
                        string destinationPath = newCertificateDir;
                      
                        // Only the source folder's immediate subfolders are considered; files
                        // sitting directly in the source folder are not copied.
                        foreach (var directory in Directory.GetDirectories(oldCertificateDir, "*",
                            SearchOption.TopDirectoryOnly))
                        {
                            string directoryName = Path.GetFileName(directory);
                            if (ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                            {
                                // A subfolder is copied only when its name equals the string form
                                // of ClientSecure, CASecure or Secretkey. A name matching more
                                // than one of them is copied once per match.
                                if (ConnectionConfigNormal.ConnectionConfigNormal.ClientSecure.ToString() == directoryName)
                                {
                                    string destinationDirectory = Path.Combine(destinationPath, directoryName);
                                    // Directory.CreateDirectory also creates any missing parent
                                    // folders, so the destination folder for the new Guid does not
                                    // need to exist beforehand.
                                    if (!Directory.Exists(destinationDirectory))
                                    {
                                        Directory.CreateDirectory(destinationDirectory);
                                    }

                                    // Only the files directly inside the matched subfolder are
                                    // copied, not its nested folders.
                                    foreach (var file in Directory.GetFiles(directory))
                                    {
                                        string fileName = Path.GetFileName(file);
                                        string destinationFile = Path.Combine(destinationDirectory, fileName);
                                        // Passing true overwrites any file of the same name
                                        // already present in the destination.
                                        File.Copy(file, destinationFile, true);
                                    }
                                }

                                if (ConnectionConfigNormal.ConnectionConfigNormal.CASecure.ToString() == directoryName)
                                {
                                    string destinationDirectory = Path.Combine(destinationPath, directoryName);
                                    if (!Directory.Exists(destinationDirectory))
                                    {
                                        Directory.CreateDirectory(destinationDirectory);
                                    }

                                    foreach (var file in Directory.GetFiles(directory))
                                    {
                                        string fileName = Path.GetFileName(file);
                                        string destinationFile = Path.Combine(destinationDirectory, fileName);
                                        File.Copy(file, destinationFile, true);
                                    }
                                }

                                if (ConnectionConfigNormal.ConnectionConfigNormal.Secretkey.ToString() == directoryName)
                                {
                                    string destinationDirectory = Path.Combine(destinationPath, directoryName);
                                    if (!Directory.Exists(destinationDirectory))
                                    {
                                        Directory.CreateDirectory(destinationDirectory);
                                    }

                                    foreach (var file in Directory.GetFiles(directory))
                                    {
                                        string fileName = Path.GetFileName(file);
                                        string destinationFile = Path.Combine(destinationDirectory, fileName);
                                        File.Copy(file, destinationFile, true);
                                    }
                                }
                            }
                        }

                        Console.WriteLine("复制证书成功");
                    }
                }


                catch (Exception e)
                {
                    Console.WriteLine("【复制证书失败:" + e.Message + "】");
                    
                }
            }
            // The closing message is shown on every path past the two early checks, including a
            // failed insert or certificate copy.
            var tipCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");

            MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:iotmqtt.Mqtt.Success.copy.device.ID.is.random.character.modify.it}"), tipCaption);
        }
    }
}
