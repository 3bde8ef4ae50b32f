/*
 * Drives the MQTT configuration screen: it holds the selected connection and the data
 * configurations listed for it, and opens dialogs to add, edit or delete connections. Setting
 * ConnectionConfigNormal is the hub: each accepted change queries IotMqttDAL again for the data
 * configurations of ConfigId and that connection, then replaces Model.DataConfigure. CreateView
 * makes the first selection. The create, update and delete actions call LodingInit after their
 * dialog or deletion and then select a connection again, which reloads the list. ConfigId is
 * copied from the model given to the constructor and must parse as a GUID before a new connection
 * can be created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ConnView;
using FenviDor.DAL;
using FenviDor.Hmi.Services;
using FenviDor.IotMqtt;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using StringParser = ICSharpCode.Core.StringParser;
using FsStringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        private Dictionary<string, string> publishTypeNameDir = new Dictionary<string, string>();
        private Dictionary<string, string> SubscribeTypeNameDir = new Dictionary<string, string>();
        /// <summary>
        /// Selected connection; a value assigned through the setter never has Id 0, since the
        /// setter turns such a value into null.
        /// </summary>
        private ConfigureConnectionInfo connectionConfigNormal;
        private DataConfigureInfo dataConfigureSelectedItem;
        private string dataConfigDescribe;
        private MqttView mqttView;
        private ICommand connectionConfigEditCommand;
        private ICommand dataConfigureEditCommand;
        private bool _isIsCheckedSelectAll = false;

        public ConfigureConnectionInfo ConnectionConfigNormal
        {
            get { return connectionConfigNormal; }
            set
            {
                // A null value is ignored and the current selection stays; only an entry with Id 0
                // can clear it, because it is turned into null below.
                if (value == null) return;
                if (value.Id == 0)
                {
                    value = null;
                }
                // Assigning the entry that is already selected returns here, so the list is
                // neither reloaded nor filtered again by DataConfigDescribe.
                if (connectionConfigNormal == value) return;
                connectionConfigNormal = value;
                NotifyOfPropertyChange(() => ConnectionConfigNormal);
                NotifyOfPropertyChange(() => IsEnabled);
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                // With ConfigId empty the notifications still fire, but Model.DataConfigure keeps
                // its old contents.
                if (!string.IsNullOrEmpty(ConfigId))
                {
                    var list = new ObservableCollection<DataConfigureInfo>();
                    // When the selection was cleared, an empty string is passed as the connection
                    // id.
                    var dtGet =
                        IotMqttDAL.GetDataConfiguration(ConfigId, connectionConfigNormal == null ? "" : connectionConfigNormal.Id.ToString());
                    if (dtGet.Rows.Count > 0)
                    {
                        // j numbers only rows whose connection is found: rows with ConnectIds 4
                        // (missing), 5 and 6 get 1 and 2. Numbers are assigned before the
                        // description filter, so a filtered list can show gaps.
                        var j = 0;
                        foreach (DataRow drGet in dtGet.Rows)
                        {
                            var dtGetConnect =
                                IotMqttDAL.GetIotMqttConfigConnectionById(Convert.ToInt32(drGet["ConnectId"].ToString()));

                            // A data configuration whose connection row is missing is left out of
                            // the list.
                            if (dtGetConnect.Rows.Count > 0)
                            {
                                var connConnit =
                                    Newtonsoft.Json.JsonConvert.DeserializeObject<FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto>(
                                        dtGetConnect.Rows[0]["ConfigNormal"].ToString());
                                j = j + 1;
                                var item = new DataConfigureDto
                                {
                                    Id = Convert.ToInt32(drGet["Id"].ToString()),
                                    ConfigId = Guid.Parse(drGet["ConfigId"].ToString()),
                                    ConnId = Convert.ToInt32(drGet["ConnectId"].ToString()),
                                    DataConfigureNormalDto =
                                        Newtonsoft.Json.JsonConvert.DeserializeObject<FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto>(
                                            drGet["DataConfigNormal"].ToString()),
                                };
                                var write = DataConfigureInfo.FetchAsChild(item, j);
                                // ConnName stays empty unless the connection's ConfigNormal JSON
                                // deserializes to an object, in which case it takes that object's
                                // FileName.
                                write.DataConfigureNormalInfo.ConnName = "";
                                if (connConnit != null)
                                {
                                    write.DataConfigureNormalInfo.ConnName = connConnit.FileName;
                                }
                                // Only the first row of each count query is read, and a missing
                                // row counts as 0; for example 3 published and 2 subscribed
                                // variables give a VariablesCount of 5.
                                var publishCount = 0;
                                var subscribeCount = 0;
                                var dtGetPublish = IotMqttDAL.GetPublishByDataConfigId(item.Id);
                                if (dtGetPublish.Rows.Count > 0)
                                {
                                    publishCount = Convert.ToInt32(dtGetPublish.Rows[0]["VariablesCount"]);
                                }
                                var dtGetSubscribe = IotMqttDAL.GetSubscribeByDataConfigId(item.Id);
                                if (dtGetSubscribe.Rows.Count > 0)
                                {
                                    subscribeCount = Convert.ToInt32(dtGetSubscribe.Rows[0]["VariablesCount"]);
                                }
                                write.VariablesCount = publishCount + subscribeCount;

                                list.Add(write);
                            }
                        }
                    }

                    // Keeps entries whose ConfigDesc contains the text as an ordinal,
                    // case-sensitive substring. Setting DataConfigDescribe by itself does not run
                    // this filter again.
                    if (!string.IsNullOrWhiteSpace(DataConfigDescribe))
                    {
                        list =
                            list.Where(
                                x =>
                                    x.DataConfigureNormalInfo.ConfigDesc.Contains(DataConfigDescribe))
                                .ToObservableCollection();
                    }
                    // The whole collection is replaced rather than changed in place.
                    Model.DataConfigure = list;
                }
                NotifyOfPropertyChange(() => ConnectionConfigNormal);
                NotifyOfPropertyChange(() => IsEnabled);
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
            }
        }

        public DataConfigureInfo DataConfigureSelectedItem
        {
            get { return dataConfigureSelectedItem; }
            set
            {
                // Null is always stored and announced here, unlike in ConnectionConfigNormal; an
                // entry with Id 0 is also turned into null.
                if (value == null)
                {
                    dataConfigureSelectedItem = value;
                    NotifyOfPropertyChange(() => DataConfigureSelectedItem);
                    return;
                }

                if (value.Id == 0)
                {
                    value = null;
                }

                if (dataConfigureSelectedItem == value) return;
                dataConfigureSelectedItem = value;
                NotifyOfPropertyChange(() => DataConfigureSelectedItem);
            }
        }

        public string DataConfigDescribe
        {
            get { return dataConfigDescribe; }
            set
            {
                // Only the filter text is stored; it takes effect the next time the
                // ConnectionConfigNormal setter rebuilds the list.
                dataConfigDescribe = value;
                NotifyOfPropertyChange(() => DataConfigDescribe);
            }
        }

        public bool IsEnabled
        {
            get
            {
                // True exactly when a connection is selected; an entry with Id 0 never enables it,
                // because the setter stores null in its place.
                if (ConnectionConfigNormal != null)
                {
                    return true;
                }
                return false;
            }
        }
        public FsProject Projects { get; set; }
        public Visibility ConfigConnVisibility
        {
            get
            {
                // Collapsed when no connection has both a non-empty ConfigId and a non-empty inner
                // ConnectionConfigNormal Id.
                if (Model.ConfigureConnection.Where(x => x.ConfigId != Guid.Empty && x.ConnectionConfigNormal.Id != Guid.Empty).Count <= 0)
                {
                    return Visibility.Collapsed;

                }

                return Visibility.Visible;
            }
        }

        public string ConfigId { get; set; }

        public MqttViewModel(MqttConfigCenterInfo mqttConfigCenter)
        {
            DisplayName = StringParser.Parse("${res:iotmqtt.mqtt.configuration}");
            Model = mqttConfigCenter;
            NotifyOfPropertyChange(() => ConfigConnVisibility);
            // ConfigId is copied from the model once, here.
            ConfigId = mqttConfigCenter.ConfigId;
            NotifyOfPropertyChange(() => IsEnabled);
            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
            // Projects is null when the current project information is not an FsProject, because
            // it is read with as.
            Projects = HmiServices.ProjectService.CurrentProject.ProjectInformation as FsProject;
        }

        protected override object CreateView()
        {
            mqttView = new MqttView();

            if (Model != null)
            {
                // Selects the first connection with a nonzero Id, which loads its data
                // configurations. If there is none, FirstOrDefault yields null, which the setter
                // ignores.
                ConnectionConfigNormal =
                    Model.ConfigureConnection.FirstOrDefault(x => x.Id != 0);
            }
            return mqttView;
        }

        public void CreateConfigurationConnection()
        {
            // The check is "more than 10", so with 10 entries the dialog still opens, and the
            // message appears only from 11 entries on.
            if (Model.ConfigureConnection.Count > 10)
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Configure.up.to.new.connections}"), s);
                return;
            }
            var window = IoC.Get<IWindowManager>();
            var c = ConfigureConnectionInfo.CreateAsChild();
            // Guid.Parse throws if ConfigId is not a GUID.
            c.ConfigId = Guid.Parse(ConfigId);
            // Id 0 is passed when creating a connection; the update path passes the selected
            // entry's own Id.
            var mqttViewModel = new ConfigureConnectionInfoViewModel(c, ConfigId, 0);
            // ShowDialog blocks until the dialog closes, and the dialog result is not checked, so
            // the reload and reselection below always run.
            window.ShowDialog(mqttViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            LodingInit();
            if (Model.ConfigureConnection.Count > 0)
            {
                // Selects the last entry, which reloads its data configurations; an entry with Id
                // 0 clears the selection instead.
                ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                NotifyOfPropertyChange(() => ConnectionConfigNormal);
            }
            IsIsCheckedSelectAll = false;
            FsProjectService.IsRecompileBuild = true;
        }

        public void UpdateConfigurationConnection()
        {
            // The selected connection is serialized before the dialog edits it, and this JSON is
            // handed to RestoreInitial after the reload. It stays empty when nothing is selected.
            var connNormal = new ConfigureConnectionDto();
            var connSerialize = string.Empty;
            if (ConnectionConfigNormal != null)
            {
                ConnectionConfigNormal.Save(connNormal);
                connSerialize = JsonConvert.SerializeObject(connNormal);
            }
            // Without a valid selection only a message is shown; no dialog opens and the recompile
            // flag is left unchanged.
            if (ConnectionConfigNormal == null || ConnectionConfigNormal.Id == 0)
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Please.select.the.data.to.modify}"), s);
                return;
            }
            var window = IoC.Get<IWindowManager>();
            var mqttViewModel = new ConfigureConnectionInfoViewModel(ConnectionConfigNormal, ConfigId, ConnectionConfigNormal.Id);
            window.ShowDialog(mqttViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            LodingInit();

            RestoreInitial(connSerialize);
            // Unlike create and delete, which reset the select-all flag to false, this takes it
            // from MontorsIsCheckedSelectAll.
            IsIsCheckedSelectAll = MontorsIsCheckedSelectAll;
            FsProjectService.IsRecompileBuild = true;
        }

        public ICommand ConnectionConfigEditCommand
        {
            get
            {
                // The command is built once and cached. CanExecute only checks that a connection
                // is selected; the Id check happens inside UpdateConfigurationConnection.
                return connectionConfigEditCommand ??
                       (connectionConfigEditCommand =
                           new DelegateCommand(() =>
                           {
                               UpdateConfigurationConnection();
                           }, () =>
                           {
                               return ConnectionConfigNormal != null;
                           }));
            }
        }
        public void DeleteConfigurationConnection()
        {
            if (ConnectionConfigNormal == null || ConnectionConfigNormal.Id == 0)
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Please.select.the.data.to.delete}"), s);
                return;
            }

            // Any answer other than OK, including the default Cancel, ends here with nothing
            // deleted.
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemMessage}"),
StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"),
MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel, false) != MessageBoxResult.OK)
            {
                return;
            }
            var flag = false;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FsStringParser.Parse("${res:ItemsDeleting}"), false, false))
            {
                using (monitor.CreateSubTask(1))
                {
                    // Only this call sets the success flag. The monitor point and time format
                    // cleanups, the certificate removal, LodingInit and the reselection run only
                    // when it returns true; otherwise the deleted entry stays selected.
                    flag = IotMqttDAL.DeleteMqttConfigConnection(ConnectionConfigNormal.Id);
                    if (flag)
                    {
                        //删除对应测点表中的 
                        IotMqttDAL.DeleteMonitorPointUseByConnId(ConnectionConfigNormal.Id, 1);
                        // Removes the time format uses tied to this connection's numeric Id.
                        IotMqttDAL.DeletetMqttTimeFormatUse(ConnectionConfigNormal.Id);
                        //删除保存证书的文件。
                        if (ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                        {
                            // The certificate folder is named by the inner ConnectionConfigNormal
                            // Id, not by the numeric Id used for the database deletions.
                            var path = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", ConnectionConfigNormal.ConnectionConfigNormal.Id.ToString());
                            // A failure to delete the folder is only written to the console; the
                            // reload, the reselection and the success message still follow.
                            try
                            {
                                if (ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                                {
                                    if (Directory.Exists(path))
                                    {
                                        Directory.Delete(path, true);
                                        Console.WriteLine("证书路径:" + path + "删除成功");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("【证书路径：" + path + "删除失败：" + ex.Message + "】");
                            }

                        };
                        LodingInit();
                        // If only an entry with Id 0 remains, LastOrDefault returns it and the
                        // setter turns it into null, clearing the selection. Otherwise the last
                        // connection is selected and its data configurations reload.
                        if (Model.ConfigureConnection.Count > 0)
                        {
                            if (Model.ConfigureConnection.Count == 1 && Model.ConfigureConnection.FirstOrDefault().Id == 0)
                
                                ConnectionConfigNormal = null;
                            ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                            NotifyOfPropertyChange(() => ConnectionConfigNormal);
                        }
                        IsIsCheckedSelectAll = false;
                    }

                    // The recompile flag is set even when the deletion failed.
                    FsProjectService.IsRecompileBuild = true;
                }
            }

            // The result message appears only after the wait dialog has been disposed.
            if (flag)
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Successfully.deleted}"), s);
            }
            else
            {
                var s = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.Delete.failed}"), s);
            }
        }
    }
}
