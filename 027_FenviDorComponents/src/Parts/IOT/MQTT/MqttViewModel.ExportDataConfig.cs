/*
 * Exports the selected MQTT connection's settings to a JSON file that the user picks in a save
 * dialog. ExportDataConfig reads the connection's stored rows and parses their JSON columns into
 * DTOs. For each data configuration it attaches the combination types and the publish and
 * subscribe settings. Stored tag and variable IDs get display names from MonitorPointInfo and
 * InternalVariableData, so GetPointInternalVariableData is called before any lookup. UpdatePublish
 * applies the same name lookup to nested publish items. An exception anywhere in the export is
 * caught and shown to the user with its message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Components.Common;
using FenviDor.DAL;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ImportExport;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Services;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// Builds an MqttInfoExport from the database for the connection in ConnectionConfigNormal
        /// and writes it as indented JSON. No database read or file write happens unless the save
        /// dialog returns true, so cancelling the dialog changes nothing.
        /// </summary>
        public void ExportDataConfig() {
            try {
                // A connection must be selected first. With none selected, a message box is shown
                // and the save dialog never opens.
                if (ConnectionConfigNormal == null) {
                    var title = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    System.Windows.MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:iotmqtt.Please.select.the.data.to.add.connection.configuration}"), title);
                    return;
                }
                // This localized failure text is prepared here but is shown only when the user
                // declines to overwrite an existing file.
                var message = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.OperationRecord.Log.Export.Failed}");
                string fileExt = ".cfg";
                // The default name is a 14-digit timestamp, down to the second, followed by
                // "_mqtt_config".
                string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_mqtt_config";
                // The default extension argument is built by stripping the dot from fileExt, which
                // gives "*.cfg". The filter also offers .json and all files.
                var saveDialog =
                    ReciptFunctionFileExcel.SaveFileDialog(fileName,
                        "*." + fileExt.Replace(".", ""),
                        "Configuration Files (*.cfg)|*.cfg|JSON Files (*.json)|*.json|All Files (*.*)|*.*", false);
                // The dialog opens in the project directory.
                saveDialog.InitialDirectory = ReciptFunctionFileExcel.GetProjectDirectory();
                if (saveDialog.ShowDialog() == true)
                {
                    // This must run before the loops below, because every name lookup there reads
                    // MonitorPointInfo and InternalVariableData.
                    GetPointInternalVariableData();
                    // Each connection row found overwrites the same ExportData properties, so with
                    // several rows the last one wins. With no rows, ExportData keeps only Id and
                    // ConfigId.
                    var mqttdata = IotMqttDAL.GetIotMqttConfigConnectionById(ConnectionConfigNormal.Id);
                    MqttInfoExport ExportData = new MqttInfoExport();
                    ExportData.Id = ConnectionConfigNormal.Id;
                    ExportData.ConfigId = ConnectionConfigNormal.ConfigId;
                    foreach (DataRow drchild in mqttdata.Rows)
                    {
                        // The DTO is stored in ExportData before the switch edits it. The export
                        // holds this same object, so the tag changes below end up in the file.
                        var configNormal = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(drchild["ConfigNormal"].ToString());
                        ExportData.ConnectionConfigNormal = configNormal;
                        //更新monitorpoint tagname 变为中文地址
                        switch (configNormal.PushMethodDto)
                        {
                            // Periodic and change pushing need no trigger tag, so the tag is
                            // cleared. The file then carries no stale project tag ID.
                            case PushCycleTypeDto.PeriodicPush:
                                configNormal.TagId = 0;
                                configNormal.TagName = "";
                                break;
                            case PushCycleTypeDto.ChangePush:
                                configNormal.TagId = 0;
                                configNormal.TagName = "";
                                break;
                            // Variable-change push keeps the tag ID and replaces the tag name with
                            // the monitor point's name. If no monitor point has that ID, both the
                            // ID and the name are cleared so no unmatched ID is exported.
                            case PushCycleTypeDto.VariableChangePush:
                                // FirstOrDefault takes the first monitor point whose TagId equals
                                // the stored ID. Here both sides are compared as numbers, not as
                                // strings.
                                var mpoint = MonitorPointInfo.FirstOrDefault(x => x.TagId == configNormal.TagId);
                                if (mpoint != null)
                                {
                                    configNormal.TagName = mpoint.Name;
                                }
                                else
                                {
                                    configNormal.TagId = 0;
                                    configNormal.TagName = "";
                                }
                                break;
                        }

                        // The time format settings come from their own JSON column of the same
                        // connection row.
                        var ConfigTimeFormat = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(drchild["ConfigTimeFormat"].ToString());
                        ExportData.ConnectionConfigTimeFormat = ConfigTimeFormat;

                        //获取数据配置表的数据

                        var dataConfigdata = IotMqttDAL.GetDataConfiguration(ConfigId, connectionConfigNormal.Id.ToString());
                       // Collects this connection's data configurations. Each row from
                       // GetDataConfiguration can become one entry.
                       DataConfigExportDto listData = new DataConfigExportDto();
                        listData.ConnId = connectionConfigNormal.Id;
                        listData.DataConfig = new List<DataConfigAttributeDatatDto>();
                        foreach (System.Data.DataRow dr in dataConfigdata.Rows)
                        {
                            // The row Id is parsed from its text form. A non-numeric value throws,
                            // and the outer catch then ends the whole export.
                            var configNormalId = Convert.ToInt32(dr["Id"].ToString());
                            DataConfigAttributeDatatDto dataDataConfig = new DataConfigAttributeDatatDto();
                            // The row's ConnectId is looked up again. Rows whose connection lookup
                            // returns no rows are skipped, so they appear neither in the file nor
                            // in the count shown at the end.
                            var data = IotMqttDAL.GetIotMqttConfigConnectionById(Convert.ToInt32(dr["ConnectId"].ToString()));
                            if (data.Rows.Count > 0)
                            {
                                // Per-configuration settings are JSON in the DataConfigNormal
                                // column.
                                var configNormalDto = JsonConvert.DeserializeObject<DataConfigureNormalDto>(dr["DataConfigNormal"].ToString());
                                //更新monitorpoint tagname 变为中文地址
                                switch (configNormalDto.PushMethodDto)
                                {
                                    // This switch uses the same trigger-tag rule as the connection
                                    // level. Periodic and change push drop the tag.
                                    // Variable-change push keeps it only while a matching monitor
                                    // point exists.
                                    case PushCycleTypeDto.PeriodicPush:
                                        configNormalDto.TagId = 0;
                                        configNormalDto.TagName = "";
                                        break;
                                    case PushCycleTypeDto.ChangePush:
                                        configNormalDto.TagId = 0;
                                        configNormalDto.TagName = "";
                                        break;
                                    case PushCycleTypeDto.VariableChangePush:
                                        var vm = MonitorPointInfo.FirstOrDefault(x => x.TagId == configNormalDto.TagId);
                                        if (vm != null)
                                        {
                                            configNormalDto.TagName = vm.Name;
                                        }
                                        else
                                        {
                                            configNormalDto.TagId = 0;
                                            configNormalDto.TagName = "";
                                        }
                                        break;
                                }

                                // NormalId keeps the database row Id, which is also the key for
                                // the publish and subscribe queries below.
                                dataDataConfig.NormalId = configNormalId;
                                dataDataConfig.ConfigNormal = configNormalDto;
                                dataDataConfig.CombinationType = new List<CombinationTypeDto>();
                                // Combination types are queried by connection ID. Every data
                                // configuration of the connection therefore gets the same full
                                // list, rebuilt for each row.
                                var Binationtypedata = IotMqttDAL.GetBinationType(connectionConfigNormal.Id);
                                foreach (DataRow drBination in Binationtypedata.Rows)
                                {
                                    CombinationTypeDto combinationDto = new CombinationTypeDto();
                                    combinationDto.Id = Convert.ToInt32(drBination["Id"].ToString());
                                    combinationDto.Name = drBination["Name"].ToString();
                                    combinationDto.Describe = drBination["Describe"].ToString();
                                    combinationDto.Format = drBination["Format"].ToString();
                                    // Convert.ToBoolean accepts "True" or "False" in any case and
                                    // throws on any other text, for example an empty cell.
                                    combinationDto.IsSystem = Convert.ToBoolean(drBination["IsSystem"].ToString());
                                    dataDataConfig.CombinationType.Add(combinationDto);
                                }

                                // Publish is always created. An entry with no publish row
                                // therefore exports an empty PublishModel rather than null.
                                dataDataConfig.Publish = new PublishModel();
                                var publishdata = IotMqttDAL.GetPublishByDataConfigId(configNormalId);

                                // Only the first publish row for this configuration is used.
                                if (publishdata.Rows.Count > 0)
                                {
                                    dataDataConfig.Publish.Topic = publishdata.Rows[0]["Topic"].ToString();
                                    dataDataConfig.Publish.VariablesCount = Convert.ToInt32(publishdata.Rows[0]["VariablesCount"].ToString());
                                    dataDataConfig.Publish.IsRetain = Convert.ToBoolean(publishdata.Rows[0]["IsRetain"].ToString());
                                    dataDataConfig.Publish.PublishData = new List<PublishModelData>();
                                    dataDataConfig.Publish.JsonConfig = publishdata.Rows[0]["JsonConfig"].ToString();

                                    // JsonConvert returns null for empty text or the literal
                                    // "null", which is why the null and count check follows.
                                    dataDataConfig.Publish.PublishData = JsonConvert.DeserializeObject<List<PublishModelData>>(publishdata.Rows[0]["ConfigPublishData"].ToString());

                                    if (dataDataConfig.Publish.PublishData != null && dataDataConfig.Publish.PublishData.Count > 0)
                                    {
                                        foreach (var pubs in dataDataConfig.Publish.PublishData)
                                        {
                                            // An item with children is a group. Only leaf items
                                            // get a TagName, and nested leaves are handled by
                                            // UpdatePublish at any depth.
                                            if (pubs.PublishDataChild.Count > 0)
                                            {
                                                UpdatePublish(pubs.PublishDataChild);
                                            }
                                            else
                                            {
                                                // Names are matched by comparing text. A VariableId
                                                // of "15" matches TagId 15, but "015" does not match
                                                // anything.
                                                switch (pubs.MonitorInternalType)
                                                {
                                                    case MonitorInternalTypeDto.Monitor:
                                                        // continue here moves on to the next publish item
                                                        // and leaves that item's TagName as it was
                                                        // deserialized.
                                                        if (String.IsNullOrEmpty(pubs.VariableId)) continue;
                                                        var mpoint = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == pubs.VariableId);
                                                        if (mpoint == null) continue;
                                                        pubs.TagName = mpoint.Name;
                                                        break;
                                                    case MonitorInternalTypeDto.Internal:
                                                        // Internal variables are matched by their Id text.
                                                        // When nothing matches, TagName stays unchanged.
                                                        if (!String.IsNullOrEmpty(pubs.VariableId))
                                                        {
                                                            var add = InternalVariableData.FirstOrDefault(x => x.Id.ToString() == pubs.VariableId);
                                                            if (add != null)
                                                            {
                                                                pubs.TagName = add.Name;
                                                            }
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    // Only the exact text "Constant" maps to Constant. Any other
                                    // stored value, including an empty one, becomes Variable.
                                    if (publishdata.Rows[0]["VariableType"].ToString() == "Constant")
                                    {
                                        dataDataConfig.Publish.VariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        dataDataConfig.Publish.VariableType = VariableTypeDto.Variable;
                                    }

                                    // An empty or non-numeric cell makes Convert.ToInt32 throw,
                                    // which ends the export through the outer catch.
                                    dataDataConfig.Publish.MaxStringLength = Convert.ToInt32(publishdata.Rows[0]["MaxStringLength"].ToString());
                                    // When no address is stored, a default Word address for the
                                    // local device is built and saved into a new DTO, so the file
                                    // always carries an address object. The same block is repeated
                                    // for the cache address and for both subscribe addresses.
                                    if (String.IsNullOrEmpty(publishdata.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        var arg = AddressInfo.CreateAsChild();
                                        arg.AddressType = AddressType.Word;
                                        arg.AddressLabelIsVisible = false;
                                        arg.DataTypeIsVisible = false;
                                        arg.SpeedIsVisible = false;
                                        arg.SysRegIsVisible = false;
                                        arg.UseAddressReferenceIsVisible = false;
                                        arg.UseStationReferenceIsVisible = false;
                                        arg.WordCountIsVisible = false;
                                        // The device manager is resolved from the IoC container,
                                        // and its local device information is attached to the
                                        // address before saving.
                                        var deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        arg.LocalDeviceInfo = deviceInfo;

                                        dataDataConfig.Publish.VariableTypeAddress = new AddressInfoDto();
                                        // Save writes the address settings into the new DTO, which
                                        // is then exported.
                                        arg.Save(dataDataConfig.Publish.VariableTypeAddress);
                                    }
                                    else
                                    {
                                        // A stored address is taken as is from its JSON text,
                                        // without building a default.
                                        var address = JsonConvert.DeserializeObject<AddressInfoDto>(publishdata.Rows[0]["VariableTypeAddress"].ToString());

                                        dataDataConfig.Publish.VariableTypeAddress = address;
                                    }

                                    // Each top-level publish item gets the name of its combination
                                    // type, found by connection ID and BinationTypeId. Nested
                                    // children are not visited, and items whose type is not found
                                    // keep their deserialized name.
                                    foreach (var item in dataDataConfig.Publish.PublishData)
                                    {
                                        var bintypedata = IotMqttDAL.GetMqttBinationTypeById(ExportData.Id, item.BinationTypeId);
                                        if (bintypedata.Rows.Count > 0)
                                        {
                                            var combinationName = bintypedata.Rows[0]["Name"].ToString();
                                            item.BinationTypeName = combinationName;
                                        }
                                    }
                                    //topic数据开始

                                    dataDataConfig.Publish.CacheTopic = publishdata.Rows[0]["CacheTopic"].ToString();
                                    // The cache variable type follows the same
                                    // "Constant"-or-Variable rule as VariableType.
                                    if (publishdata.Rows[0]["CacheVariableType"].ToString() == "Constant")
                                    {
                                        dataDataConfig.Publish.CacheVariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        dataDataConfig.Publish.CacheVariableType = VariableTypeDto.Variable;
                                    }

                                    // The same parsing rules as MaxStringLength apply, and an
                                    // empty cell throws.
                                    dataDataConfig.Publish.CacheMaxStringLength = Convert.ToInt32(publishdata.Rows[0]["CacheMaxStringLength"].ToString());
                                    // The cache address follows the same rule: build a default
                                    // local Word address when the cell is empty, otherwise parse
                                    // the stored JSON.
                                    if (string.IsNullOrEmpty(publishdata.Rows[0]["CacheVariableTypeAddress"].ToString()))
                                    {
                                        var arg = AddressInfo.CreateAsChild();
                                        arg.AddressType = AddressType.Word;
                                        arg.AddressLabelIsVisible = false;
                                        arg.DataTypeIsVisible = false;
                                        arg.SpeedIsVisible = false;
                                        arg.SysRegIsVisible = false;
                                        arg.UseAddressReferenceIsVisible = false;
                                        arg.UseStationReferenceIsVisible = false;
                                        arg.WordCountIsVisible = false;
                                        var deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        arg.LocalDeviceInfo = deviceInfo;

                                        dataDataConfig.Publish.CacheVariableTypeAddress = new AddressInfoDto();
                                        arg.Save(dataDataConfig.Publish.CacheVariableTypeAddress);
                                    }
                                    else
                                    {
                                        var address = JsonConvert.DeserializeObject<AddressInfoDto>(publishdata.Rows[0]["CacheVariableTypeAddress"].ToString());
                                        dataDataConfig.Publish.CacheVariableTypeAddress = address;
                                    }
                                    //topic数据结束
                                }


                                // Subscribe mirrors publish field for field. It is always created
                                // and is filled only from the first subscribe row of this
                                // configuration.
                                dataDataConfig.Subscribe = new SubscribeModel();
                                var subscribedata = IotMqttDAL.GetSubscribeByDataConfigId(configNormalId);

                                if (subscribedata.Rows.Count > 0)
                                {
                                    dataDataConfig.Subscribe.Topic = subscribedata.Rows[0]["Topic"].ToString();
                                    dataDataConfig.Subscribe.VariablesCount = Convert.ToInt32(subscribedata.Rows[0]["VariablesCount"].ToString());
                                    dataDataConfig.Subscribe.SubscribeData = new List<SubscribeModelData>();
                                    dataDataConfig.Subscribe.JsonConfig = subscribedata.Rows[0]["JsonConfig"].ToString();
                                    // As with publish, empty or "null" text yields a null list,
                                    // which is guarded against below.
                                    dataDataConfig.Subscribe.SubscribeData = JsonConvert.DeserializeObject<List<SubscribeModelData>>(subscribedata.Rows[0]["ConfigSubscribeData"].ToString());

                                    if (dataDataConfig.Subscribe.SubscribeData != null && dataDataConfig.Subscribe.SubscribeData.Count > 0)
                                    {
                                        foreach (var subs in dataDataConfig.Subscribe.SubscribeData)
                                        {
                                            // Group items are handed to UpdateSubscribe. Leaf
                                            // items get their names directly, using the same
                                            // Monitor and Internal rules as publish items.
                                            if (subs.SubscribeDataChild.Count > 0)
                                            {
                                                UpdateSubscribe(subs.SubscribeDataChild);
                                            }
                                            else
                                            {
                                                switch (subs.MonitorInternalType)
                                                {
                                                    case MonitorInternalTypeDto.Monitor:
                                                        // continue skips to the next subscribe item and
                                                        // leaves its TagName unchanged.
                                                        if (String.IsNullOrEmpty(subs.VariableId)) continue;
                                                        var mpoint = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == subs.VariableId);
                                                        if (mpoint == null) continue;
                                                        subs.TagName = mpoint.Name;
                                                        break;
                                                    case MonitorInternalTypeDto.Internal:
                                                        if (!String.IsNullOrEmpty(subs.VariableId))
                                                        {
                                                            var add = InternalVariableData.FirstOrDefault(x => x.Id.ToString() == subs.VariableId);
                                                            if (add != null)
                                                            {
                                                                subs.TagName = add.Name;
                                                            }
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    // Only the exact text "Constant" selects Constant, and every
                                    // other value maps to Variable.
                                    if (subscribedata.Rows[0]["VariableType"].ToString() == "Constant")
                                    {
                                        dataDataConfig.Subscribe.VariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        dataDataConfig.Subscribe.VariableType = VariableTypeDto.Variable;
                                    }

                                    // An empty or non-numeric cell throws here and ends the
                                    // export.
                                    dataDataConfig.Subscribe.MaxStringLength = Convert.ToInt32(subscribedata.Rows[0]["MaxStringLength"].ToString());
                                    // When no address is stored, a default local Word address is
                                    // built, exactly as on the publish side.
                                    if (string.IsNullOrEmpty(subscribedata.Rows[0]["VariableTypeAddress"].ToString()))
                                    {
                                        var arg = AddressInfo.CreateAsChild();
                                        arg.AddressType = AddressType.Word;
                                        arg.AddressLabelIsVisible = false;
                                        arg.DataTypeIsVisible = false;
                                        arg.SpeedIsVisible = false;
                                        arg.SysRegIsVisible = false;
                                        arg.UseAddressReferenceIsVisible = false;
                                        arg.UseStationReferenceIsVisible = false;
                                        arg.WordCountIsVisible = false;
                                        var deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        arg.LocalDeviceInfo = deviceInfo;

                                        dataDataConfig.Subscribe.VariableTypeAddress = new AddressInfoDto();
                                        arg.Save(dataDataConfig.Subscribe.VariableTypeAddress);
                                    }
                                    else
                                    {
                                        var address = JsonConvert.DeserializeObject<AddressInfoDto>(subscribedata.Rows[0]["VariableTypeAddress"].ToString());

                                        dataDataConfig.Subscribe.VariableTypeAddress = address;
                                    }

                                    // Combination type names are attached to top-level subscribe
                                    // items only, using the same connection-scoped lookup as for
                                    // publish.
                                    foreach (var item in dataDataConfig.Subscribe.SubscribeData)
                                    {
                                        var bintypedata = IotMqttDAL.GetMqttBinationTypeById(ExportData.Id, item.BinationTypeId);
                                        if (bintypedata.Rows.Count > 0)
                                        {
                                            var combinationName = bintypedata.Rows[0]["Name"].ToString();
                                            item.BinationTypeName = combinationName;
                                        }
                                    }

                                    //topic数据开始
                                    dataDataConfig.Subscribe.CacheTopic = subscribedata.Rows[0]["CacheTopic"].ToString();
                                    // The cache type is matched by the same exact text.
                                    if (subscribedata.Rows[0]["CacheVariableType"].ToString() == "Constant")
                                    {
                                        dataDataConfig.Subscribe.CacheVariableType = VariableTypeDto.Constant;
                                    }
                                    else
                                    {
                                        dataDataConfig.Subscribe.CacheVariableType = VariableTypeDto.Variable;
                                    }

                                    // The same parsing rule applies: the cell must hold an
                                    // integer.
                                    dataDataConfig.Subscribe.CacheMaxStringLength = Convert.ToInt32(subscribedata.Rows[0]["CacheMaxStringLength"].ToString());
                                    // The cache address falls back to the default local Word
                                    // address when the cell is empty.
                                    if (string.IsNullOrEmpty(subscribedata.Rows[0]["CacheVariableTypeAddress"].ToString()))
                                    {
                                        var arg = AddressInfo.CreateAsChild();
                                        arg.AddressType = AddressType.Word;
                                        arg.AddressLabelIsVisible = false;
                                        arg.DataTypeIsVisible = false;
                                        arg.SpeedIsVisible = false;
                                        arg.SysRegIsVisible = false;
                                        arg.UseAddressReferenceIsVisible = false;
                                        arg.UseStationReferenceIsVisible = false;
                                        arg.WordCountIsVisible = false;
                                        var deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                        arg.LocalDeviceInfo = deviceInfo;

                                        dataDataConfig.Subscribe.CacheVariableTypeAddress = new AddressInfoDto();
                                        arg.Save(dataDataConfig.Subscribe.CacheVariableTypeAddress);
                                    }
                                    else
                                    {
                                        var address = JsonConvert.DeserializeObject<AddressInfoDto>(subscribedata.Rows[0]["CacheVariableTypeAddress"].ToString());
                                        dataDataConfig.Subscribe.CacheVariableTypeAddress = address;
                                    }
                                    //topic数据结束
                                }

                                // An entry is added only after its connection lookup has
                                // succeeded, so the final count reflects only these entries.
                                listData.DataConfig.Add(dataDataConfig);
                            }

                        }

                        // Assigned once for each connection row. listData is rebuilt each time, so
                        // the last row's list is the one exported.
                        ExportData.ConnectionConfigData = listData;
                    }
                    // Lists the .cfg files in the chosen folder to see whether the target already
                    // exists. With a .json or other extension the match below fails, so no
                    // overwrite question is asked.
                    var collection = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*." + fileExt.Replace(".", ""),
                        SearchOption.TopDirectoryOnly);
                    // CerPath is simply the chosen file path. It is used only for the delete
                    // below.
                    string CerPath = saveDialog.FileName;
                    // ExportCerFile runs before the overwrite question, so it has already run even
                    // if the user then declines.
                    ExportCerFile();
                    // The full paths are compared without regard to case. For example, "A.cfg" and
                    // "a.CFG" in the same folder count as the same file.
                    if (null != collection && collection.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        // If the user declines to overwrite, the failure message is shown and the
                        // method returns without writing anything.
                        if (!FenviDor.Services.Fs.MessageService.AskQuestion(FenviDor.Services.Fs.StringParser.Parse("${res:FileFolder_FileExsit}"),
                                FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                        {
                            FenviDor.Services.Fs.MessageService.ShowMessage(message, null);
                            return;
                        }

                        // The existing file is removed so that the new JSON replaces it.
                        if (File.Exists(CerPath))
                        {
                            File.Delete(CerPath);
                        }
                    }

                    // The whole export tree is serialized as one indented JSON document, including
                    // the tag names and default addresses added above.
                    string json = JsonConvert.SerializeObject(ExportData, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(saveDialog.FileName, json);
                    // The result dialog formats its success text with the number of exported data
                    // configurations as the first argument and 0 as the second, and it also gets
                    // the saved file path.
                    var dialog = new ImportExportMessageBoxViewModel(
                                new List<string> { string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), ExportData.ConnectionConfigData.DataConfig.Count, 0) }, saveDialog.FileName,
                                false);

                    // The result is shown as a modal dialog through the window manager.
                    IoC.Get<IWindowManager>().ShowDialog(dialog, null, WindowManagerSettings.DefaultShowDialogSettings);
                }
            }
            catch (Exception e) {
                // Database, parsing and file errors all end up here, and the user sees a localized
                // message followed by the exception text.
                var title = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                System.Windows.MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:iotmqtt.System.error.please.try.again.later}") + e.Message, title);
            }
        }
        /// <summary>
        /// PublicData递归更新数据
        /// </summary>
        private void UpdatePublish(List<PublishModelData> publishModelDatas)
        {
            // Walks the publish tree depth first. The recursion goes as deep as the items are
            // nested, and only leaf items get a TagName.
            foreach (var pubs in publishModelDatas)
            {
                // A non-empty child list marks the item as a group, so the method descends into it
                // instead of naming the item.
                if (pubs.PublishDataChild.Count > 0)
                {
                    UpdatePublish(pubs.PublishDataChild);
                }
                else
                {
                    switch (pubs.MonitorInternalType)
                    {
                        case MonitorInternalTypeDto.Monitor:
                            // A Monitor leaf without a VariableId is skipped. continue moves on to
                            // the next sibling, not out of the recursion.
                            if (String.IsNullOrEmpty(pubs.VariableId)) continue;
                            // Matching is by text, so a VariableId of "7" matches TagId 7.
                            var mpoint = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == pubs.VariableId);
                            // When no monitor point matches, the leaf keeps its deserialized
                            // TagName and the loop moves on.
                            if (mpoint == null) continue;
                            pubs.TagName = mpoint.Name;
                            break;
                        case MonitorInternalTypeDto.Internal:
                            // An Internal leaf is named only when its VariableId matches an
                            // internal variable's Id text. Otherwise its TagName is left as it
                            // was.
                            if (!String.IsNullOrEmpty(pubs.VariableId))
                            {
                                var add = InternalVariableData.FirstOrDefault(x => x.Id.ToString() == pubs.VariableId);
                                if (add != null)
                                {
                                    pubs.TagName = add.Name;
                                }
                            }
                            break;
                    }
                }
            }
        }

    }
}
