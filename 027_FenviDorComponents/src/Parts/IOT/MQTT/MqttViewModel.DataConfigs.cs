/*
 * Loads MQTT connection and data configuration rows from IotMqttDAL into the model, and lets the
 * user add or delete data configurations and switch the connection-selection flag. LodingInit
 * rebuilds the ConfigureConnection and DataConfigure collections from the database on each call.
 * NewDataConfig and DelDataConfig both write first, then reload, then call RestoreInitial with the
 * connection as it was serialized before the write, select the last row and raise the enablement
 * notifications. EnableConfigConn persists each flag change at once through
 * UpdateConfigConnection. The recursive helpers give nested publish and subscribe variables new
 * Guids and the target connection id, and look up the names of their combination types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using Newtonsoft.Json;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using MessageService = Torvoto.Presentation.Services.MessageService;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Common;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Windows;
using System.Windows.Input;
using FenviDor.Components.Parts.IOT.MQTT.DataView;
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// 通过递归更新配置发布变量组态类型Id
        /// </summary>
        /// <param name="configPublishVarDto"></param>
        private void UpdateSetPublishBinTypeId(System.Collections.Generic.List<ConfigPublishVariableDto> configPublishVarDto, System.Collections.Generic.Dictionary<string, int> BinationType, System.Collections.Generic.List<int> binaTypeId, int connId)
        {
            // Entries are changed in place. An entry whose Id is Guid.Empty is skipped together
            // with all of its children, so only branches whose every parent has a non-empty Id are
            // visited.
            foreach (var configPublishVariableDto in configPublishVarDto)
            {
                //当选中配置数据时
                if (configPublishVariableDto.Id != System.Guid.Empty)
                {
                    // Each visited entry gets a fresh Guid, so two calls on the same list give
                    // different Ids. ConnId is overwritten with the target connection whatever it
                    // held before.
                    configPublishVariableDto.Id = System.Guid.NewGuid();
                    configPublishVariableDto.ConnId = connId;

                    // A BinationTypeId of 0 means no type, and no lookup is made.
                    if (configPublishVariableDto.BinationTypeId != 0)
                    {
                        // Each typed entry costs one DAL query. Only the first returned row's Name
                        // is used.
                        DataTable dt = IotMqttDAL.GetBinationTypeById(configPublishVariableDto.BinationTypeId);
                        if (dt.Rows.Count > 0)
                        {
                            // The id is recorded only when the lookup finds a row, and it is
                            // appended with no duplicate check. Two variables that both use type 5
                            // add 5 twice. When no row is found, the name stays as it was and
                            // nothing is recorded.
                            binaTypeId.Add(configPublishVariableDto.BinationTypeId);
                            configPublishVariableDto.BinationTypeName = dt.Rows[0]["Name"].ToString();
                        }
                    }

                    // Children share the caller's binaTypeId list, so ids come out depth-first: a
                    // parent's type id comes before those of its nested array elements.
                    if (configPublishVariableDto.ConfigPublishArrarDataDto.Count > 0)
                    {
                        //递归
                        this.UpdateSetPublishBinTypeId(configPublishVariableDto.ConfigPublishArrarDataDto, BinationType,binaTypeId,connId);
                    }
                }
            }


        }
        /// <summary>
        /// 通过递归更新配置订阅变量组态类型Id
        /// </summary>
        /// <param name="configSubscribeDto"></param>
        private void UpdateSetSubscribeBinTypeId(System.Collections.Generic.List<ConfigSubscribeVariableDto> configSubscribeDto, System.Collections.Generic.Dictionary<string, int> BinationType, System.Collections.Generic.List<int> binaTypeId, int connId)
        {
            // Mirrors the publish walk for subscribe variables, with the same rules: empty-Guid
            // entries prune their subtree, visited entries get new Guids and the target ConnId,
            // and found type ids go into the shared list.
            foreach (var configSubscribeVariableDto in configSubscribeDto)
            {
                //当选中配置数据时
                if (configSubscribeVariableDto.Id != System.Guid.Empty)
                {
                    configSubscribeVariableDto.Id = System.Guid.NewGuid();
                    configSubscribeVariableDto.ConnId = connId;

                    if (configSubscribeVariableDto.BinationTypeId != 0)
                    {
                        // One DAL query per typed subscribe entry. The name comes from the first
                        // row only.
                        DataTable dt = IotMqttDAL.GetBinationTypeById(configSubscribeVariableDto.BinationTypeId);
                        if (dt.Rows.Count > 0)
                        {
                            binaTypeId.Add(configSubscribeVariableDto.BinationTypeId);
                            configSubscribeVariableDto.BinationTypeName = dt.Rows[0]["Name"].ToString();
                        }
                    }

                    // Recursion passes the same accumulator list, so nested subscribe types are
                    // collected alongside their parents.
                    if (configSubscribeVariableDto.ConfigSubscribeArrarDataDto.Count > 0)
                    {
                        //递归
                        this.UpdateSetSubscribeBinTypeId(configSubscribeVariableDto.ConfigSubscribeArrarDataDto, BinationType, binaTypeId, connId);
                    }
                }
            }


        }
        public bool IsDataConfigDelEnabled
        {
            get
            {
                // Only selected rows with a non-zero Id count. If the only checked row has Id 0,
                // delete stays disabled.
                if (this.Model.DataConfigure.Count(x => x.Id != 0 && x.IsSelected == true) <= 0)
                {
                    return false;
                }

                return true;
            }
        }
        public bool IsDataConfigUpdEnabled
        {
            get
            {
                // Update depends only on the highlighted row, not on the checkboxes. A row can be
                // editable while nothing is checked.
                if (DataConfigureSelectedItem == null)
                {
                    return false;
                }

                return true;
            }
        }
        public void DataConfigureSelectCheck(object obj, bool selected)
        {
            // Only DataConfigureInfo rows refresh the button states. Any other object passed in is
            // ignored.
            if (obj is DataConfigureInfo)
            {
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);

                IsIsCheckedSelectAll = MontorsIsCheckedSelectAll;//视图上的复选框选择状态与数据层的选择状态可能不一样
            }
        }
        public void DataConfigureSelectAll(bool selected)
        {
            // The checkbox state is set on every row, including rows with Id 0, although
            // IsDataConfigDelEnabled ignores those rows.
            this.Model.DataConfigure.ForEach(x => x.IsSelected = selected);

            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public void Ok()
        {
            // Closing with true or false tells the dialog caller whether the user confirmed or
            // cancelled.
            this.TryClose(true);
        }
        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            this.TryClose(false);
        }
        /// <summary>
        /// 角色启用设置连接选择
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isEnableSetConn"></param>
        public void EnableConfigConn(object obj, bool isEnableSetConn)
        {
            var item = obj as ConfigureConnectionInfo;
            if (item != null)
            {
                // The matching model instance is updated and persisted, not the object passed in.
                // The passed item must have an Id that exists in ConfigureConnection.
                ConfigureConnectionInfo currItem = this.Model.ConfigureConnection.FirstOrDefault(x => x.Id == item.Id);
                currItem.ConnectionConfigNormal.IsEnableSetConn = isEnableSetConn;
                UpdateConfigConnection(currItem.Id, currItem);

                // After the chosen row is saved, every other connection that still has the flag is
                // cleared and saved too. Example: connection 1 is on and the user enables 2. Row 2
                // is written as on, then row 1 is written as off, for two DAL updates.
                foreach (ConfigureConnectionInfo configureConnection in this.Model.ConfigureConnection)
                {
                    // Rows with Id 0 are never changed or written here.
                    if (configureConnection.Id == 0)
                    {
                        continue;
                    }
                    if ((currItem.Id != configureConnection.Id) && (configureConnection.ConnectionConfigNormal.IsEnableSetConn == true))
                    {
                        configureConnection.ConnectionConfigNormal.IsEnableSetConn = false;
                        UpdateConfigConnection(configureConnection.Id, configureConnection);
                    }
                }
            }
        }
        /// <summary>
        /// 更新配置连接
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="configConnection"></param>
        private void UpdateConfigConnection(int Id, ConfigureConnectionInfo configConnection)
        {
            // Both DTO parts are rebuilt from the info objects through Save and serialized to JSON
            // separately, so each database column holds one part.
            ConfigureConnectionDto configureConnectionDto = new ConfigureConnectionDto();
            // Guid.Parse throws FormatException if ConfigId is not a Guid string.
            configureConnectionDto.ConfigId = Guid.Parse(this.ConfigId);
            configureConnectionDto.ConnectionConfigNormalDto = new ConnectionConfigNormalDto();
            configConnection.ConnectionConfigNormal.Save(configureConnectionDto.ConnectionConfigNormalDto);
            configureConnectionDto.ConnectionConfigTimeFormatDto = new ConnectionConfigTimeFormatDto();
            configConnection.ConnectionConfigTimeFormat.Save(configureConnectionDto.ConnectionConfigTimeFormatDto);
            string connectionConfigNormal = JsonConvert.SerializeObject(configureConnectionDto.ConnectionConfigNormalDto);
            string connectionConfigNormalTime = JsonConvert.SerializeObject(configureConnectionDto.ConnectionConfigTimeFormatDto);
            //实时更新数据库
            IotMqttDAL.UpdIotMqttConfigConnection(Id, connectionConfigNormal, null, connectionConfigNormalTime);
        }
        /// <summary>
        /// 启用Mqtt
        /// </summary>
        public void EnableIotMqtt()
        {
            // Writes the current IsEnableMqtt value against this ConfigId straight away.
            IotMqttDAL.AddIotMqttConfigManage(this.ConfigId, this.Model.IsEnableMqtt);
        }
        /// <summary>
        /// 加载Loading
        /// </summary>
        public void LodingInit()
        {

            // Results are built into a separate child object. Its collections replace the model's
            // only at the end, so the view sees one swap rather than rows being added one at a
            // time.
            MqttConfigCenterInfo mqttDto = MqttConfigCenterInfo.CreateAsChild();
            string projectDirectory = FsProjectService.CurrentProject.ProjectDirectory;

            //初始化加载配置连接
            DataTable dtManage = IotMqttDAL.GetIotMqttConfigManage();
            // Only the first manage row is read. With no rows, nothing is added and the model
            // receives mqttDto's collections as CreateAsChild made them.
            if (dtManage.Rows.Count > 0)
            {

                DataTable dtConnection = IotMqttDAL.GetIotMqttConfigConnection(dtManage.Rows[0]["ConfigId"].ToString());
                // Convert.ToBoolean accepts only "True" or "False" (any case) and throws on other
                // text.
                mqttDto.IsEnableMqtt = Convert.ToBoolean(dtManage.Rows[0]["IsEnableMqtt"].ToString());
                mqttDto.ConfigId = dtManage.Rows[0]["ConfigId"].ToString();

                foreach (DataRow item in dtConnection.Rows)
                {
                    //Id,ConfigId,ConfigNormal,ConfigTimeFormat
                    ConfigureConnectionDto configureConnectionDto = new ConfigureConnectionDto();
                    configureConnectionDto.Id = Convert.ToInt32(item["Id"].ToString());
                    configureConnectionDto.ConfigId = Guid.Parse(mqttDto.ConfigId);
                    configureConnectionDto.ConnectionConfigNormalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(item["ConfigNormal"].ToString());
                    // When deserialization gives null, a default DTO is used, so FetchAsChild
                    // always receives both parts.
                    if (configureConnectionDto.ConnectionConfigNormalDto == null)
                    {
                        configureConnectionDto.ConnectionConfigNormalDto = new ConnectionConfigNormalDto();
                    }
                    configureConnectionDto.ConnectionConfigTimeFormatDto = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(item["ConfigTimeFormat"].ToString());
                    if (configureConnectionDto.ConnectionConfigTimeFormatDto == null)
                    {
                        configureConnectionDto.ConnectionConfigTimeFormatDto = new ConnectionConfigTimeFormatDto();
                    }
                    ConfigureConnectionInfo cfgInfo = ConfigureConnectionInfo.FetchAsChild(configureConnectionDto);
                    mqttDto.ConfigureConnection.Add(cfgInfo);
                }

                //ConfigId
                DataTable dtConfigure = IotMqttDAL.GetDataConfiguration(mqttDto.ConfigId, "");
                if (dtConfigure.Rows.Count > 0)
                {
                    int countNum = 0;
                    foreach (DataRow row in dtConfigure.Rows)
                    {
                        // One lookup is made per data configuration row. A row whose connection no
                        // longer exists is dropped and does not advance countNum.
                        DataTable dtConfig = IotMqttDAL.GetIotMqttConfigConnectionById(Convert.ToInt32(row["ConnectId"].ToString()));
                        if (dtConfig.Rows.Count > 0)
                        {
                            ConnectionConfigNormalDto connectDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(dtConfig.Rows[0]["ConfigNormal"].ToString());
                            // countNum numbers only the rows that are kept. If rows A and C use
                            // connection 1 and row B uses a missing connection 9, A gets 1 and C
                            // gets 2.
                            countNum++;
                            DataConfigureDto dtoinfo = new DataConfigureDto();
                            dtoinfo.Id = Convert.ToInt32(row["Id"].ToString());
                            dtoinfo.ConfigId = Guid.Parse(row["ConfigId"].ToString());
                            dtoinfo.ConnId = Convert.ToInt32(row["ConnectId"].ToString());
                            // This JSON is not null-checked, and FunctionDto is read below, so
                            // DataConfigNormal must deserialize to an object.
                            dtoinfo.DataConfigureNormalDto = JsonConvert.DeserializeObject<DataConfigureNormalDto>(row["DataConfigNormal"].ToString());

                            DataConfigureInfo dtInfo = DataConfigureInfo.FetchAsChild(dtoinfo, countNum);
                            // ConnName stays empty when the connection's ConfigNormal JSON
                            // deserializes to null.
                            dtInfo.DataConfigureNormalInfo.ConnName = "";
                            if (connectDto != null)
                            {
                                dtInfo.DataConfigureNormalInfo.ConnName = connectDto.FileName;
                            }
                            int childCount = 0;
                            int childCountSub = 0;
                            // The variable count comes from the publish table for Publishmonitorin
                            // or from the subscribe table for WriteMonitorin. Any other function
                            // leaves both counts at 0.
                            switch (dtoinfo.DataConfigureNormalDto.FunctionDto)
                            {
                                case FunctionTypeDto.Publishmonitorin:
                                    var dtbPublish = IotMqttDAL.GetPublishByDataConfigId(dtoinfo.Id);
                                    if (dtbPublish.Rows.Count > 0)
                                    {
                                        childCount = Convert.ToInt32(dtbPublish.Rows[0]["VariablesCount"]);
                                    }
                                    break;
                                case FunctionTypeDto.WriteMonitorin:
                                    var dtbPubSubscribe = IotMqttDAL.GetSubscribeByDataConfigId(dtoinfo.Id);
                                    if (dtbPubSubscribe.Rows.Count > 0)
                                    {
                                        childCountSub = Convert.ToInt32(dtbPubSubscribe.Rows[0]["VariablesCount"]);
                                    }
                                    break;
                            }
                            // At most one of the two counts is non-zero, so the sum is the count
                            // for whichever table applies. A publish row reporting VariablesCount
                            // 12 gives 12.
                            dtInfo.VariablesCount = childCount+childCountSub;
                            mqttDto.DataConfigure.Add(dtInfo);
                        }
                    }
                }
            }



            //初始化加载配置连接
            ConfigureConnectionDto ConfigureConnectionDto = new ConfigureConnectionDto();
            string connectionConfigNormal = string.Empty;
            if (this.ConnectionConfigNormal != null)
            {
                this.ConnectionConfigNormal.Save(ConfigureConnectionDto);
                connectionConfigNormal = Newtonsoft.Json.JsonConvert.SerializeObject(ConfigureConnectionDto);
            }
            // Assigning whole collections discards the earlier instances, so any reference to an
            // old row no longer belongs to the model after a reload.
            this.Model.ConfigureConnection = mqttDto.ConfigureConnection;
            this.Model.DataConfigure = mqttDto.DataConfigure;
        }
        /// <summary>
        /// 新增数据配置
        /// </summary>
        public void NewDataConfig()
        {
            // A connection must be selected before a data configuration can be created, because
            // its Id, file name and DeviceID seed the new row.
            if (this.ConnectionConfigNormal == null)
            {
                string caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Please.select.the.data.to.add.connection.configuration}"), caption);
                return;
            }

            ConfigureConnectionDto ConfigureConnectionDto = new ConfigureConnectionDto();
            string connectionConfigNormal = string.Empty;
            if (this.ConnectionConfigNormal != null)
            {
                // The selected connection is captured before the dialog opens. The reload replaces
                // the model's collections, and RestoreInitial later receives this snapshot.
                this.ConnectionConfigNormal.Save(ConfigureConnectionDto);
                connectionConfigNormal = Newtonsoft.Json.JsonConvert.SerializeObject(ConfigureConnectionDto);
            }

            IWindowManager winManager = IoC.Get<IWindowManager>();
            DataConfigureInfo dataConfigureInfo = DataConfigureInfo.CreateAsChild();
            // Guid.Parse throws if ConfigId is not a Guid string.
            dataConfigureInfo.ConfigId = Guid.Parse(this.ConfigId);
            dataConfigureInfo.ConnId = this.ConnectionConfigNormal.Id;
            dataConfigureInfo.DataConfigureNormalInfo.ConnId = this.ConnectionConfigNormal.Id;
            dataConfigureInfo.DataConfigureNormalInfo.ConnName = this.ConnectionConfigNormal.ConnectionConfigNormal.FileName;
            // The new row starts with an empty combination type collection.
            dataConfigureInfo.CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
            dataConfigureInfo.ConfigPublishInfoData.Topic= "";
            dataConfigureInfo.ConfigPublishInfoData.VariableType = VariableType.Variable;
            // Topics default to the connection's DeviceID only when the connection's VariableType
            // is Variable. Otherwise they stay empty.
            if (this.ConnectionConfigNormal.ConnectionConfigNormal.VariableType == VariableType.Variable)
            {
                dataConfigureInfo.ConfigPublishInfoData.Topic = this.ConnectionConfigNormal.ConnectionConfigNormal.DeviceID;
            }

            dataConfigureInfo.ConfigSubscribeData.Topic = "";
            dataConfigureInfo.ConfigSubscribeData.VariableType = VariableType.Variable;
            if (this.ConnectionConfigNormal.ConnectionConfigNormal.VariableType == VariableType.Variable)
            {
                dataConfigureInfo.ConfigSubscribeData.Topic = this.ConnectionConfigNormal.ConnectionConfigNormal.DeviceID;
            }

            // The connection's offline-cache setting goes to the editor together with the prepared
            // row.
            DataConfigureViewModel dataViewModel = new DataConfigureViewModel(dataConfigureInfo,this.ConnectionConfigNormal.ConnectionConfigNormal.IsEnableOfflineCache);
            // ShowDialog blocks until the editor closes. Its result is not checked, so the list is
            // reloaded after OK and Cancel alike.
            winManager.ShowDialog(dataViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // The reload picks up whatever the dialog wrote to the database. The saved snapshot is
            // then passed to RestoreInitial.
            this.LodingInit();
            this.RestoreInitial(connectionConfigNormal);

            //获取最后的数据自动选择到最新的那个选项
            this.DataConfigureSelectedItem = this.Model.DataConfigure.LastOrDefault();

            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
            this.IsIsCheckedSelectAll = false;//视图上的复选框选择状态与数据层的选择状态可能不一样

            // Marks the project for recompilation after the data configuration change.
            FsProjectService.IsRecompileBuild = true;
        }
        /// <summary>
        /// 删除数据配置
        /// </summary>
        public void DelDataConfig()
        {
            string message = StringParser.Parse("${res:iotmqtt.Delete.data.configuration}");
            string caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            // The default button is Cancel, and any result other than OK leaves without deleting.
            if (MessageService.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) != MessageBoxResult.OK)
            {
                return;
            }
            // The wait dialog is disposed by the using block, so it closes even if a DAL call
            // throws.
            using (IProgressMonitor progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:ItemsDeleting}"), false, false))
            {
                using (progressMonitor.CreateSubTask(1.0))
                {
                    //ConnectionConfigNormal
                    ConfigureConnectionDto ConfigureConnectionDto = new ConfigureConnectionDto();
                    string connectionConfigNormal = string.Empty;
                    if (this.ConnectionConfigNormal != null)
                    {
                        // The selected connection is serialized before the reload, the same way as
                        // in NewDataConfig.
                        this.ConnectionConfigNormal.Save(ConfigureConnectionDto);
                        connectionConfigNormal = Newtonsoft.Json.JsonConvert.SerializeObject(ConfigureConnectionDto);
                    }

                    // The loop only issues DAL deletes and never touches the collection it walks.
                    // This is why deleting while iterating is possible, and why the model is
                    // rebuilt only after the loop.
                    foreach (DataConfigureInfo item in this.Model.DataConfigure)
                    {
                        // Each checked row is removed from six tables keyed by its Id, one DAL
                        // call per table in the order shown.
                        if (item.IsSelected)
                        {
                            //DataConfigure
                            IotMqttDAL.DelDataConfiguration(item.Id);
                            //DataConfiguration_Publish
                            IotMqttDAL.DeletePublishByDataId(item.Id);
                            //DataConfiguration_Subscribe
                            IotMqttDAL.DeleteSubscribeByDataId(item.Id);
                            //DataConfiguration_BinationUse
                            IotMqttDAL.DeleteBinationTypeUseByDataId(item.Id);
                            //DataConfiguration_MonitorPointUse
                            IotMqttDAL.DeleteMonitorPointUseByDataId(item.Id);
                            //DataConfiguration_MonitorPointUseZeroPubSub
                            IotMqttDAL.DeleteMonitorPointUseZeroPubSubByDataId(item.Id);
                        }
                    }

                    //初始化加载配置连接
                    this.LodingInit();
                    // The reload drops the deleted rows, and the snapshot is passed to
                    // RestoreInitial as in NewDataConfig.
                    this.RestoreInitial(connectionConfigNormal);

                    //获取最后的数据自动选择到最新的那个选项
                    this.DataConfigureSelectedItem = this.Model.DataConfigure.LastOrDefault();

                    // The rows are new objects after the reload, so the delete state is
                    // re-evaluated.
                    NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                    FsProjectService.IsRecompileBuild = true;
                    FsProjectService.IsRecompileBuild = true;

                    NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                    this.IsIsCheckedSelectAll = false;//视图上的复选框选择状态与数据层的选择状态可能不一样
                }
            }
            // The success message appears after the wait dialog closes, even when no row was
            // checked.
            caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.Successfully.deleted}"), caption);
        }
        /// <summary>
        /// 数据配置编辑
        /// </summary>
        public ICommand DataConfigureEditCommand
        {
            get
            {
                // The command is created once and cached in the field. Its CanExecute follows
                // DataConfigureSelectedItem, so editing needs a highlighted row.
                return dataConfigureEditCommand ?? (dataConfigureEditCommand = new DelegateCommand(() =>
                {
                    this.UpdateDataConfigEditCommand();
                }, () => this.DataConfigureSelectedItem != null));
            }
        }
    }
}
