/*
 * Builds a tabbed dialog for the current project's HMI communication settings and commits or
 * reverts the edits. All child tabs share the project's live HMIProjectInfo as Model. The tabs are
 * one per serial port listed in the matching hardware config, then three Ethernet tabs when the
 * HMI has Ethernet, then service, printer and keyboard tabs. After the tabs are built, each
 * device's current alias is stored as its origin. OK saves the model, writes empty address-map
 * files where needed, sends old-to-new alias pairs to the alert and event items, then commits
 * variable changes. CancelEdit reverts the variable changes and recomputes the driver count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Services;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.View;
using System.Linq;
using ICSharpCode.Core;
using System.IO;
using FenviDor.Services;
using FenviDor.Utility;
using FenviDor.AddrMap;
using System.IO;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Models;

namespace FenviDor.HMI.HMISetting
{
    public class CommunicationSettingViewModel : ConductorBase<HMIProjectInfo>,
                                                 ICommunicationSettingsConductor,
                                                 IHandle<CloseDeviceSettingMessage>
    {
        /// <summary>
        /// Child tab view models are kept in fields so that Select can pick a tab by setting type;
        /// a field whose tab is not built stays null.
        /// </summary>
        private FlexLINKSettingViewModel _flexLINKSettingViewModel;
        private PrinterSettingViewModel _printerSettingViewModel;
        private ServiceSettingsViewModel serviceSettingsViewModel;
        private RemoteHMISettingsViewModel remoteHMISettingsViewModel;
        private RemotePLCSettingsViewModel remotePLCSettingsViewModel;
        private NetPLCSettingsViewModel netPLCSettingsViewModel;
        private KeyboardSettingViewModel _keyboardSettingViewModel;

        /// <summary>
        /// Relative address-map path prefix; GetFileNameRelativeProject appends the device id and
        /// ".cfg", so device 5 gives "HMI\System\AddrMap\Serial5.cfg" under the project directory.
        /// </summary>
        private const string SerialFileName = "HMI\\System\\AddrMap\\Serial";
        private const string EthernetFileName = "HMI\\System\\AddrMap\\Ethernet";


        /// <summary>
        /// Order matters: comVMs must exist before Init adds serial tabs to it, Model must be set
        /// before Init reads it, and InitDeviceAlias runs last so it stores the aliases as loaded.
        /// </summary>
        public CommunicationSettingViewModel()
        {
            comVMs = new List<SerialSettingsViewModel>();
            HandlesUndo = true;
            ConfirmCancel = true;
            IsUndoTransactionIsolated = true;
            MarkCleanOnOpened = true;
            this.DisplayName = StringParser.Parse("${res:通讯连接}");
            this.HelpVisibility = Visibility.Collapsed;

            // Model is the project's own HMIInfo object, so tab edits change project state
            // directly.
            Model = FsProjectService.CurrentProject.HMIInfo;
            Init();
            InitDeviceAlias();
        }

        /// <summary>
        /// Holds only the serial-port tabs, apart from Items, so lookups by port name or port id
        /// scan serial tabs only.
        /// </summary>
        private IList<SerialSettingsViewModel> comVMs;

        /// <summary>
        /// Runs the parameterless constructor first, so all tabs exist before Select picks one.
        /// </summary>
        public CommunicationSettingViewModel(CommunicationSettingType type):this()
        {
          
            Select(type);

         
        }

        #region 初始化
        /// <summary>
        /// Fixes the hosting window's size; the view must sit inside a Window for GetWindow to find
        /// one.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            System.Windows.Window window = System.Windows.Window.GetWindow((DependencyObject)view);
            window.ResizeMode = ResizeMode.NoResize;
        }

       

        private void Init()
        {
            // Looks up the hardware config by the current HMI's ID; if none matches, config is
            // null and no serial tab is created.
            HMIConfig config = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.ID);

            foreach (var port in Model.LocalConnectionInfo.Ports)
            {
                // A port gets a tab only when the hardware config lists a port with the same ID,
                // so ports missing from the config stay hidden.
                if (config != null && config.Ports.Any(t => t.ID == port.PortID))
                {
                    comVMs.Add(new SerialSettingsViewModel(port, Model));
                }
            }
            // Serial tabs are added first, so they lead the tab order.
            Items.AddRange(comVMs);

            // Without Ethernet the three Ethernet tab fields stay null, so Select for HMIWeb,
            // ETHERNET or NETPLC sets SelectedItem to null.
            if (Model.HMIConfig.HasEthernet)// 有以太网时才加上以太网界面
            {
                remoteHMISettingsViewModel = new RemoteHMISettingsViewModel(Model);
                Items.Add(remoteHMISettingsViewModel);
                //  flexTCP
                remotePLCSettingsViewModel = new RemotePLCSettingsViewModel(Model);
                Items.Add(remotePLCSettingsViewModel);
                //  flexUDP
                netPLCSettingsViewModel = new NetPLCSettingsViewModel(Model);
                Items.Add(netPLCSettingsViewModel);
            }


            serviceSettingsViewModel = new ServiceSettingsViewModel(this.Model.ServiceInfo, Model);
            Items.Add(serviceSettingsViewModel);

            _printerSettingViewModel = new PrinterSettingViewModel(Model.PrinterInfo);
            Items.Add(_printerSettingViewModel);

            _keyboardSettingViewModel = new KeyboardSettingViewModel(Model.KeyboardInfo);
            Items.Add(_keyboardSettingViewModel);


        }

        /// <summary>
        /// 加载已经打开过的工程 并保存设备名称的初始状态
        /// </summary>
        private void InitDeviceAlias()
        {
            #region 加载工程时，保存设备名称的初始值
            // Stores each alias as its origin so that OK can spot renames by comparing
            // OriginDeviceAlias with DeviceAlias; each null collection is skipped.
            if (this.Model.LocalConnectionInfo != null && Model.LocalConnectionInfo.UsedPortInfos != null)
            {
                foreach (var port in this.Model.LocalConnectionInfo.UsedPortInfos)
                {
                    port.OriginDeviceAlias = port.DeviceAlias;
                }
            }
            if (this.Model.EthernetConnectionInfo != null)
            {
                if (this.Model.EthernetConnectionInfo.EthernetHMIInfos != null && this.Model.EthernetConnectionInfo.EthernetHMIInfos.Count > 0)
                {
                    foreach (var hmi in this.Model.EthernetConnectionInfo.EthernetHMIInfos)
                    {
                        hmi.OriginDeviceAlias = hmi.DeviceAlias;
                    }
                }
                if (this.Model.EthernetConnectionInfo.EthernetPLCInfos != null && this.Model.EthernetConnectionInfo.EthernetPLCInfos.Count > 0)
                {
                    foreach (var plc in this.Model.EthernetConnectionInfo.EthernetPLCInfos)
                    {
                        plc.OriginDeviceAlias = plc.DeviceAlias;
                    }
                }
                if (this.Model.EthernetConnectionInfo.InternetPLCInfos != null && this.Model.EthernetConnectionInfo.InternetPLCInfos.Count > 0)
                {
                    foreach (var plc in this.Model.EthernetConnectionInfo.InternetPLCInfos)
                    {
                        plc.OriginDeviceAlias = plc.DeviceAlias;
                    }
                }
            }
            #endregion
        }

        private void Select(CommunicationSettingType type)
        {
            // Maps the setting type to its tab field; a type with no case leaves the selection as
            // it is.
            switch (type)
            {
                case CommunicationSettingType.Link:
                    SelectedItem = _flexLINKSettingViewModel;
                    break;
                case CommunicationSettingType.Printer:
                    SelectedItem = _printerSettingViewModel;
                    break;
                case CommunicationSettingType.Service:
                    SelectedItem = serviceSettingsViewModel;
                    break;
                case CommunicationSettingType.HMIWeb:
                    SelectedItem = remoteHMISettingsViewModel;
                    break;
                case CommunicationSettingType.ETHERNET:
                    SelectedItem = remotePLCSettingsViewModel;
                    break;
                case CommunicationSettingType.NETPLC:
                    SelectedItem = netPLCSettingsViewModel;
                    break;
                case CommunicationSettingType.COM1:
                case CommunicationSettingType.COM2:
                case CommunicationSettingType.COM3:
                case CommunicationSettingType.COM4:
                    // Matches the enum name to PortName, ignoring case, so COM2 picks a tab named
                    // "com2"; First throws InvalidOperationException when no serial tab has that
                    // name.
                    SelectedItem =
                        comVMs.First(x => type.ToString().Equals(x.Model.PortName, StringComparison.InvariantCultureIgnoreCase));
                    break;
                case CommunicationSettingType.Keyboard:
                    SelectedItem = _keyboardSettingViewModel;
                    break;

            }
        }

        #endregion

        #region 取消和保存

        public override void CancelEdit()
        {
            base.CancelEdit();

            // Sets the driver count to internet PLCs plus used serial ports plus Ethernet
            // services, for example 1 + 2 + 0 = 3. It reads the model after base.CancelEdit has
            // run.
            Model.Drivers = Model.EthernetConnectionInfo.InternetPLCInfos.Count + Model.LocalConnectionInfo.UsedPortInfos.Count() + Model.ServiceInfo.EthernetServiceInfos.Count;
            VariableTagManager.Instance.RevertVariableChanges();

            VariableTagManagerV2.Instance.RevertVariableChanges();
        }

        public override void OK()
        {
            // Runs base.OK before writing the model to Model.FileName, then does the address-map
            // and alias work below.
            base.OK();
            Model.SaveToFile(Model.FileName);

            #region 判断是否有串口、以太网地址映射 没设置过的 默认生成个0字节的地址映射文件
            // Maps old alias to new alias for every device renamed in this session; when two
            // devices share an old alias, only the first one found is kept.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (Model.ServiceInfo != null && Model.ServiceInfo.EthernetServiceInfos != null && Model.ServiceInfo.EthernetServiceInfos.Count > 0)
            {
                foreach (var ethernetServiceInfo in Model.ServiceInfo.EthernetServiceInfos)
                {
                    // Falls back to the first Ethernet slave PLC config when no config matches the
                    // PLCID; First throws if that list is empty.
                    var plcconfig = PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(x => x.ID == ethernetServiceInfo.PLCID) ?? PLCConfigManager.EthernetSlavePLCConfigs.First();

                    // An empty address-map file is written only when the PLC config needs an
                    // address map (AddrMap == 1) and the device has UseAddrMap unchecked.
                    if (plcconfig.AddrMap == 1 && !ethernetServiceInfo.UseAddrMap)
                    {
                        // 当且仅当 需要使用地址映射但是没勾 生成文件
                        var filename = GetFileNameRelativeProject(EthernetFileName, ethernetServiceInfo.DeviceId.ToString());
                        DataContractSerializerHelper.SaveDto(new List<AddressMapSettingDto>(), filename);
                    }
                }
            }

            if (this.Model.LocalConnectionInfo != null && Model.LocalConnectionInfo.UsedPortInfos != null && this.Model.LocalConnectionInfo.UsedPortInfos.Count() > 0)
            {
                // Loops over a ToList copy of the used ports rather than the live sequence.
                foreach (var port in this.Model.LocalConnectionInfo.UsedPortInfos.ToList())
                {
                    var plcconfig = PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(x => x.ID == port.PLCID) ?? PLCConfigManager.SerialSlavePLCConfigs.First();

                    if (plcconfig.AddrMap == 1 && !port.UseAddrMap)
                    {
                        // 当且仅当 需要使用地址映射但是没勾 生成文件
                        var filename = GetFileNameRelativeProject(SerialFileName, port.DeviceId.ToString());
                        DataContractSerializerHelper.SaveDto(new List<AddressMapSettingDto>(), filename);
                    }

                    // A pair is recorded only when both aliases are non-empty and differ, so
                    // "Device1" renamed to "Pump" is recorded, but clearing an alias to empty is
                    // not.
                    if (port.OriginDeviceAlias != port.DeviceAlias && !string.IsNullOrEmpty(port.OriginDeviceAlias) && !string.IsNullOrEmpty(port.DeviceAlias)
                        && !dic.ContainsKey(port.OriginDeviceAlias))
                    {
                        dic.Add(port.OriginDeviceAlias, port.DeviceAlias);
                    }
                }
            }


            if (this.Model.EthernetConnectionInfo != null)
            {
                if (this.Model.EthernetConnectionInfo.EthernetHMIInfos != null && this.Model.EthernetConnectionInfo.EthernetHMIInfos.Count > 0)
                {
                    foreach (var hmi in this.Model.EthernetConnectionInfo.EthernetHMIInfos)
                    {
                        if (hmi.OriginDeviceAlias != hmi.DeviceAlias && !string.IsNullOrEmpty(hmi.OriginDeviceAlias) && !string.IsNullOrEmpty(hmi.DeviceAlias)
                             && !dic.ContainsKey(hmi.OriginDeviceAlias))
                        {
                            dic.Add(hmi.OriginDeviceAlias, hmi.DeviceAlias);
                        }
                    }
                }
                if (this.Model.EthernetConnectionInfo.EthernetPLCInfos != null && this.Model.EthernetConnectionInfo.EthernetPLCInfos.Count > 0)
                {
                    foreach (var plc in this.Model.EthernetConnectionInfo.EthernetPLCInfos)
                    {
                        if (plc.OriginDeviceAlias != plc.DeviceAlias && !string.IsNullOrEmpty(plc.OriginDeviceAlias) && !string.IsNullOrEmpty(plc.DeviceAlias)
                             && !dic.ContainsKey(plc.OriginDeviceAlias))
                        {
                            dic.Add(plc.OriginDeviceAlias, plc.DeviceAlias);
                        }
                    }
                }
                if (this.Model.EthernetConnectionInfo.InternetPLCInfos != null && this.Model.EthernetConnectionInfo.InternetPLCInfos.Count > 0)
                {
                    foreach (var plc in this.Model.EthernetConnectionInfo.InternetPLCInfos)
                    {
                        if (plc.OriginDeviceAlias != plc.DeviceAlias && !string.IsNullOrEmpty(plc.OriginDeviceAlias) && !string.IsNullOrEmpty(plc.DeviceAlias)
                            && !dic.ContainsKey(plc.OriginDeviceAlias))
                        {
                            dic.Add(plc.OriginDeviceAlias, plc.DeviceAlias);
                        }
                    }
                }
            }


            // Alert and event items are updated only when at least one rename was found.
            if (dic.Count > 0)
            {
                AlertAndEventItemModelHelper.UpdateDeviceAlias(dic);
            }

            #endregion

            // Variable changes are committed only after the model file and address-map files are
            // written.
            VariableTagManager.Instance.SaveVariableChanges();

            VariableTagManagerV2.Instance.SaveVariableChanges();
        }

        #endregion

        #region 打开工程后定位到对应的端口tab
        public void SelectComTab(int portId)
        {
            // Does nothing when no serial tab has that port id, so the current selection stays.
            var tab = comVMs.FirstOrDefault(x => x.Model.PortID == portId);
            if (tab != null)
            {
                SelectedItem = tab;
            }
        }
        #endregion

        #region 定位

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Location frames Com1 to Com4 map to zero-based PortID values 0 to 3, so Com3 finds
            // PortID 2; First throws when that port has no tab.
            if (locationFrame == DeviceLocationTable.Com1)
            {
                return comVMs.First(t => t.Model.PortID == 0);
            }
            if (locationFrame == DeviceLocationTable.Com2)
            {
                return comVMs.First(t => t.Model.PortID == 1);
            }
            if (locationFrame == DeviceLocationTable.Com3)
            {
                return comVMs.First(t => t.Model.PortID == 2);
            }
            if (locationFrame == DeviceLocationTable.Com4)
            {
                return comVMs.First(t => t.Model.PortID == 3);
            }
            // Ethernet tabs are found by type in Items; without Ethernet none exist and First
            // throws InvalidOperationException.
            if (locationFrame == DeviceLocationTable.EthernetHMI)
            {
                return Items.First(t => t is RemoteHMISettingsViewModel);
            }
            if (locationFrame == DeviceLocationTable.EthernetPLC)
            {
                return Items.First(t => t is RemotePLCSettingsViewModel);
            }
            if (locationFrame == DeviceLocationTable.InternetPLC)
            {
                return Items.First(t => t is NetPLCSettingsViewModel);
            }
            if (locationFrame == DeviceLocationTable.ServiceSetting)
            {
                return Items.First(t => t is ServiceSettingsViewModel);
            }
            if (locationFrame == DeviceLocationTable.PrinterSetting)
            {
                return Items.First(t => t is PrinterSettingViewModel);
            }
            // Any frame not matched above goes to the base locator.
            return base.LocateItem(locationFrame);
        }
        #endregion

        public void Handle(CloseDeviceSettingMessage message)
        {
            // Saves and sets IsClosed only when CanOK is true; otherwise the message is left as it
            // came, so the sender can see the dialog did not close.
            if (CanOK)
            {
                this.OK();
                message.IsClosed = true;
            }



        }

        protected override void OnDeactivate(bool close)
        {
            // Unsubscribes from the event aggregator only on a real close, so a plain deactivation
            // keeps this handler for later messages.
            if (close)
            {
                EventAggregator.Unsubscribe(this);
            }
            base.OnDeactivate(close);

        }

        // 获得相对工程目录的路径 例：E:\project  ->  E:\project\relativeFileName
        private string GetFileNameRelativeProject(string relativeFileName, string deviceId)
        {
            // Joins the project directory with prefix + deviceId + ".cfg"; for example, prefix
            // "HMI\System\AddrMap\Ethernet" and id "3" give
            // "<project>\HMI\System\AddrMap\Ethernet3.cfg".
            return Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,
                relativeFileName + deviceId + ".cfg");
        }
    }
}
