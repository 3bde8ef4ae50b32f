/*
 * Edits the remote connections of an HMI project on one wizard page: Ethernet HMI slaves, Ethernet
 * PLCs reached through a COM port, and internet PLCs, each held in a collection of the data model.
 * The host drives it through ActionChangedEventInvoked. Add resets the form for the current tab,
 * delete removes an item, and select loads a clone of an item into the matching editing property.
 * The Add and Modify actions validate the editing object, write it into its collection, then start
 * a fresh default object. Every collection change, and every refresh request from the three sub
 * view models, ends in the DataModelChanged event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Csla.Core;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using Caliburn.Micro;
using IoC = Torvoto.Infrastructure.IoC;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMIWizard.Views
{
    public class RemoteConnectionSettingViewModel : Screen, IConfigViewModel, IWeakEventListener
    {
        #region Private Fields
        /// <summary>
        /// Created lazily and bound once in GetView. ActionChangedEventInvoked reads its tab
        /// control, so GetView must have run before the host sends add or select actions.
        /// </summary>
        private RemoteConnectionSettingView _view;

        /// <summary>
        /// 选中的以太网HMI从设备信息 子项
        /// </summary>
        private EthernetHMIInfo _selectedEthernetHMIInfo;

        /// <summary>
        /// 选中的以太网PLC从设备信息 子项
        /// </summary>
        private EthernetPLCInfo _selectedEthernetPLCInfo;
        /// <summary>
        /// 选中的互联网PLC从设备信息 子项
        /// </summary>
        private InternetPLCInfo _selectedInternetPLCInfo;

        /// <summary>
        /// 数据模型实体对象
        /// </summary>				
        private EthernetConnectionInfo _dataModel;

        /// <summary>
        /// 以太网HMI从设备信息 子项
        /// </summary>
        private EthernetHMIInfo _ethernetHMIInfo;

        /// <summary>
        /// 以太网PLC从设备信息 子项
        /// </summary>		
        private EthernetPLCInfo _ethernetPLCInfo;

        /// <summary>
        /// 当前编辑器PLC 组合框选中的COM端口
        /// </summary>
        private PortConfig _selectedPort;

        /// <summary>
        /// 互联网PLC设备
        /// </summary>
        private InternetPLCInfo _internetPLCInfo;

        /// <summary>
        /// 当前编辑的HMI设备
        /// </summary>
        private HMIConfig _selectedHmiConfig;

        /// <summary>
        /// 选中的串口PLC默认设置
        /// </summary>
        private SerialSetting _defaultSerialSetting;

        /// <summary>
        /// 选中的串口PLC主机
        /// </summary>
        private SerialPLCConfig _defaultSerialPLCConfig;

        /// <summary>
        /// 默认以太网通讯设置
        /// </summary>
        private EthernetSetting _defaultEthernetSetting;

        /// <summary>
        /// 默认以太网通讯设置
        /// </summary>
        private EthernetPLCConfig _defaultEthernetPLCConfig;

        /// <summary>
        /// 串口PLC主机厂商
        /// </summary>
        private ManufacturerConfig _selectedSerialManufacturer;

        /// <summary>
        /// 以太网PLC主机厂商
        /// </summary>
        private ManufacturerConfig _selectedEthernetManufacturer;

        /// <summary>
        /// Shared settings source. Values are read by key as strings and parsed where they are
        /// used, so a missing or malformed key shows up at the parse site.
        /// </summary>
        private readonly SettingsHelper _settingsHelper = SettingsHelper.Instance;

        /// <summary>
        /// 数据合法性提示信息
        /// </summary>
        private string _modelValidMessage = string.Empty;

        /// <summary>
        /// EthernetHMIInfo界面按钮(新建/修改)可见状态
        /// </summary>		
        private Visibility _ethernetHMIInfoModifyButtonVisibility = Visibility.Hidden;

        /// <summary>
        /// EthernetPLCInfo界面按钮(新建/修改)可见状态
        /// </summary>
        private Visibility _ethernetPLCInfoModifyButtonVisibility = Visibility.Hidden;
        /// <summary>
        /// InternetPLCInfo界面按钮(新建/修改)可见状态
        /// </summary>
        private Visibility _internetPLCInfoModifyButtonVisibility = Visibility.Hidden;

        /// <summary>
        /// Only read back by the private getter of CurrentHmiConfig, which
        /// NewDefaultEthernetPLCInfo uses for its COM port list.
        /// </summary>
        private HMIConfig _currentHmiConfig;

        /// <summary>
        /// Resolved on the first InitAddressInfo call from DataModel.Parent and then reused for
        /// every later address, so the lookup runs once per view model instance.
        /// </summary>
        private AddressDeviceInfo localAddressDeviceInfo;

        /// <summary>
        /// These three are created in OnViewLoaded with the parent project info. Each one raises an
        /// event that this class forwards to OnDataModelChanged.
        /// </summary>
        private RemoteHMISettingsViewModel remoteHmiSettingsViewModel;
        private RemotePLCSettingsViewModel remotePlcSettingsViewModel;
        private NetPLCSettingsViewModel netPlcSettingsViewModel;

        #endregion

        #region Properties
        /// <summary>
        /// When true, ValidEthernetPLCInfo and ValidInternetPLCInfo return true at once without
        /// checking anything. ValidEthernetHMIInfo does not look at this flag.
        /// </summary>
        public bool IsCancelWizard
        {
            get;
            set;
        }
        /// <summary>
        /// 数据模型
        /// </summary>				
        public EthernetConnectionInfo DataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                // Raises no change notification. Bindings see a new model only when some other
                // code notifies "DataModel" or a dependent property.
                _dataModel = value;
            }
        }


        /// <summary>
        /// 以太网HMI从设备信息
        /// </summary>
        public EthernetHMIInfo EthernetHMIInfo
        {
            get
            {
                return _ethernetHMIInfo;
            }
            set
            {
                // Only EthernetHMIInfo itself is notified here. Callers that replace the object
                // also raise EthernetHMIInfoDeviceAlias so the alias box re-reads it.
                _ethernetHMIInfo = value;
                NotifyOfPropertyChange(() => EthernetHMIInfo);
            }
        }

        public string EthernetHMIInfoDeviceAlias
        {
            get
            {
                // Pass-through to the editing object's alias. With no editing object the getter
                // yields null and the setter drops the value. Neither side raises a notification
                // of its own.
                return EthernetHMIInfo != null ? EthernetHMIInfo.DeviceAlias : null;
            }
            set
            {
                if (EthernetHMIInfo != null)
                {
                    EthernetHMIInfo.DeviceAlias = value;
                }
            }
        }
        /// <summary>
        /// 以太网PLC从设备信息
        /// </summary>
        public EthernetPLCInfo EthernetPLCInfo
        {
            get
            {
                return _ethernetPLCInfo;
            }
            set
            {
                _ethernetPLCInfo = value;
                NotifyOfPropertyChange(() => EthernetPLCInfo);
            }
        }

        public string EthernetPLCInfoDeviceAlias
        {
            get
            {
                // Same pass-through as the HMI alias, but it reads the backing field directly.
                return _ethernetPLCInfo != null ? _ethernetPLCInfo.DeviceAlias : null;
            }
            set
            {
                if (_ethernetPLCInfo != null)
                {
                    _ethernetPLCInfo.DeviceAlias = value;
                }
            }
        }

        /// <summary>
        /// Holds the text set by the last Valid* call. It is reset to empty at the start of each
        /// check, so it stays empty after a check that passes.
        /// </summary>
        public string ModelValidMessage
        {
            get
            {
                return _modelValidMessage;
            }
        }
        /// <summary>
        /// 打开高级通讯设置
        /// </summary>
        public void ComAdvanceSetting()
        {
            // The dialog edits the live AdvanceSetting object inside a CSLA edit level. BeginEdit
            // takes a snapshot, and exactly one of ApplyEdit or CancelEdit closes it.
            var windowManager = IoC.Resolve<IWindowManager>();
            _internetPLCInfo.AdvanceSetting.BeginEdit();
            var comAdvanceSettingVm = new ComAdvanceSettingViewModel(_internetPLCInfo.AdvanceSetting, true, 0)
            {
                DefaultSetting =
                    new SerialSetting()
                    {

                    }
            };
            // ShowDialog returns a nullable bool. Only an explicit true keeps the edits; false or
            // null rolls the settings back to the snapshot.
            var showResult = windowManager.ShowDialog(comAdvanceSettingVm);
            if (showResult == true)
            {
                _internetPLCInfo.AdvanceSetting.ApplyEdit();
                // Notifies the whole InternetPLCInfo so bindings re-read the nested advance
                // settings that changed.
                NotifyOfPropertyChange("InternetPLCInfo");
            }
            else
            {
                _internetPLCInfo.AdvanceSetting.CancelEdit();
            }
        }

        /// <summary>
        /// 当前 互联网PLC下COM端口
        /// </summary>
        public List<PortConfig> HmiConfigPorts
        {
            get
            {
                int tempPortCnt = -1;
                // The port count comes from the EthernetPlcComCount setting. If it is missing or
                // not an integer, the count falls back to 4. For example, a value of "2" yields
                // IDs 0 and 1 named COM1 and COM2.
                if (!Int32.TryParse(_settingsHelper.GetApplicationSettingValue("EthernetPlcComCount"), out tempPortCnt))
                {
                    tempPortCnt = 4;
                }

                // A new list of new PortConfig objects is built on every get, so the list never
                // holds the same instances twice.
                var returnValue = new List<PortConfig>();
                for (int i = 0; i < tempPortCnt; i++)
                {
                    returnValue.Add(new PortConfig(i, "COM" + (i + 1)));
                }
                return returnValue;
            }
        }


        /// <summary>
        /// 当前以太网PLC下选中的COM端口
        /// </summary>
        public PortConfig SelectedPort
        {
            get
            {
                return _selectedPort;
            }
            set
            {
                // A null selection only clears the field and leaves the PLC's port ID and name as
                // they were.
                _selectedPort = value;
                if (value != null)
                {
                    // Copies the chosen port's ID and name into the PLC being edited.
                    // ValidEthernetPLCInfo later compares this name against other PLCs.
                    _ethernetPLCInfo.COMPortID = value.ID;
                    _ethernetPLCInfo.COMPortName = value.DeviceName;
                    // Turns a null alias into an empty string; an empty alias stays empty. Either
                    // way ValidEthernetPLCInfo later fills in a generated alias.
                    if (_ethernetPLCInfo.DeviceAlias == null || _ethernetPLCInfo.DeviceAlias.Length == 0)
                    {
                        _ethernetPLCInfo.DeviceAlias = string.Empty;
                    }
                    NotifyOfPropertyChange("EthernetPLCInfo");
                }
            }
        }




        /// <summary>
        /// 互联网PLC从设备信息
        /// </summary>
        public InternetPLCInfo InternetPLCInfo
        {
            get
            {
                return _internetPLCInfo;
            }
            set
            {
                if (_internetPLCInfo != null)//防止连续赋值时，报出较多事件响应
                {
                    // Unsubscribing first keeps one subscription at a time, so a replaced object
                    // no longer drives this view model's guards or default loading.
                    _internetPLCInfo.PropertyChanged -= _internetPLCInfo_PropertyChanged;
                }
                _internetPLCInfo = value;
                if (_internetPLCInfo != null)
                {
                    // Subscribing after the assignment means property writes made on a new object
                    // before it is assigned here do not reach the handler.
                    _internetPLCInfo.PropertyChanged += _internetPLCInfo_PropertyChanged;
                }

                NotifyOfPropertyChange(() => InternetPLCInfo);
            }
        }

        void _internetPLCInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the internet PLC refreshes both Caliburn guard properties, so
            // the Add and Modify buttons follow IsValid as the user types.
            NotifyOfPropertyChange(() => CanAddInternetPLCInfo);
            NotifyOfPropertyChange(() => CanModifyInternetPLCInfo);
            // Only a change of PLCID reloads the defaults. The matching config is looked up in the
            // list of the currently selected Ethernet manufacturer.
            if (e.PropertyName == HMIWizard.InternetPLCInfo.PLCIDProperty.Name)
            {
                var leftDefaultNetPlcConfig =
                    EthernetMasterPLCConfigs?.FirstOrDefault(
                        o => o.ID == InternetPLCInfo.PLCID);
                if (leftDefaultNetPlcConfig != null)
                {
                    _defaultEthernetSetting = leftDefaultNetPlcConfig.EthernetSetting;
                    _defaultEthernetPLCConfig = leftDefaultNetPlcConfig;
                    // The station is clamped up to MinStation. For example, DefaultStation 0 with
                    // MinStation 1 gives 1, while DefaultStation 5 with MinStation 1 keeps 5. The
                    // broadcast number below uses the same rule.
                    InternetPLCInfo.DefaultStation = leftDefaultNetPlcConfig.DefaultStation >= leftDefaultNetPlcConfig.MinStation ? leftDefaultNetPlcConfig.DefaultStation : leftDefaultNetPlcConfig.MinStation;
                    InternetPLCInfo.BoradCastNO = leftDefaultNetPlcConfig.BroadCastNo >= leftDefaultNetPlcConfig.MinStation ? leftDefaultNetPlcConfig.BroadCastNo : leftDefaultNetPlcConfig.MinStation;
                    InternetPLCInfo.AdvanceSetting.BitsBrokeInterval = _defaultEthernetSetting.BitsBrokeInterval;
                    InternetPLCInfo.IPAddressInputInfo.Fixed = _defaultEthernetSetting.IP;
                    InternetPLCInfo.AdvanceSetting.PacketMaxBit = _defaultEthernetSetting.PacketMaxBit;
                    InternetPLCInfo.AdvanceSetting.PacketMaxWord = _defaultEthernetSetting.PacketMaxWord;
                    InternetPLCInfo.AdvanceSetting.PLCResponceTimeout = _defaultEthernetSetting.PLCResponceTimeout;
                    // The port is stored in IPPort.Constant as text, so the numeric default is
                    // converted to a string.
                    InternetPLCInfo.IPPort.Constant = _defaultEthernetSetting.Port.ToString();
                    InternetPLCInfo.AdvanceSetting.ProtocolTimeout1 = _defaultEthernetSetting.ProtocolTimeout1;
                    InternetPLCInfo.AdvanceSetting.ProtocolTimeout2 = _defaultEthernetSetting.ProtocolTimeout2;
                    InternetPLCInfo.AdvanceSetting.WordsBrokeInterval = _defaultEthernetSetting.WordsBrokeInterval;
                }
                else
                {
                    // With no match only the Ethernet setting is cleared;
                    // _defaultEthernetPLCConfig keeps its last value for the station text box
                    // handlers.
                    _defaultEthernetSetting = null;
                }
            }
        }

        /// <summary>
        /// HMI配置集合
        /// </summary>
        public HMIConfigCollection HmiConfigCollection
        {
            get
            {
                // Always the shared singleton, so every view model sees the same HMI list.
                return HMIConfigCollection.Instance;
            }
        }

        /// <summary>
        /// PLC主机控件UI绑定
        /// </summary>
        public SerialPLCConfig SelectedSerialPLCConfig
        {

            // Set-only binding target. The UI writes the chosen serial PLC and nothing reads it
            // back through this property.
            set
            {
                _defaultSerialPLCConfig = value;
                if (value != null)
                {
                    _defaultSerialSetting = value.SerialSetting;
                    // Copies the PLC identity into the editing object and clamps station and
                    // broadcast numbers up to MinStation, the same rule used for internet PLCs.
                    _ethernetPLCInfo.PLCID = value.ID;
                    _ethernetPLCInfo.PLCName = value.Name;
                    _ethernetPLCInfo.DefaultStation = value.DefaultStation >= value.MinStation ? value.DefaultStation : value.MinStation;
                    _ethernetPLCInfo.BoradCastNO = value.BroadCastNo >= value.MinStation ? value.BroadCastNo : value.MinStation;
                    NotifyOfPropertyChange("EthernetPLCInfo");
                }
                else
                {
                    // Clearing the selection resets PLCID to -1 and empties the name. Only the
                    // DataModel notification below is raised on this path.
                    _defaultSerialSetting = null;
                    _ethernetPLCInfo.PLCID = -1;
                    _ethernetPLCInfo.PLCName = string.Empty;
                }
                NotifyOfPropertyChange("DataModel");
            }
        }
        /// <summary>
        /// COM口PLC主机List绑定
        /// </summary>
        public Collection<SerialPLCConfig> SerialMasterPLCConfigs
        {
            // Recomputed on every get by scanning the manufacturer groups for one whose Dir
            // matches the selected serial manufacturer. It returns null when nothing is selected
            // or nothing matches.
            get
            {
                Collection<SerialPLCConfig> tempPLCList = null;
                foreach (var manufacturerPlcs in PLCConfigManager.SerialMasterPLCConfigs)
                {
                    if (null != _selectedSerialManufacturer && manufacturerPlcs.Key.Dir == _selectedSerialManufacturer.Dir)
                    {
                        tempPLCList = manufacturerPlcs.Value;
                        break;
                    }
                }
                // This getter has a side effect: when no list is found, the PLC being edited loses
                // its PLCID (set to -1) and its name, each time a binding reads the property.
                if ((null == tempPLCList) && (null != _ethernetPLCInfo))
                {
                    _ethernetPLCInfo.PLCID = -1;
                    _ethernetPLCInfo.PLCName = string.Empty;
                }
                return tempPLCList;
            }
        }
        /// <summary>
        /// 互联网PLC主机List
        /// </summary>
        public Collection<EthernetPLCConfig> EthernetMasterPLCConfigs
        {
            // Same scan as the serial list, keyed on manufacturer Name.
            // SelectedEthernetManufacturer and the PLCID handler both call it, so the scan runs
            // several times per change.
            get
            {
                Collection<EthernetPLCConfig> tempPLCList = null;
                foreach (var manufacturerPlcs in PLCConfigManager.EthernetMasterPLCConfigs)
                {
                    if (null != _selectedEthernetManufacturer && manufacturerPlcs.Key.Name == _selectedEthernetManufacturer.Name)
                    {
                        tempPLCList = manufacturerPlcs.Value;
                        break;
                    }
                }

                if ((null == tempPLCList) && (null != _internetPLCInfo))
                {
                    // Writing PLCID raises the info's PropertyChanged, so the handler runs. With
                    // no list available it clears _defaultEthernetSetting.
                    _internetPLCInfo.PLCID = -1;
                }

                return tempPLCList;
            }
        }


        /// <summary>
        /// 互联网PLC界面按钮(新建/修改)可见状态
        /// </summary>
        public Visibility InternetPLCInfoModifyButtonVisibility
        {
            get
            {
                return _internetPLCInfoModifyButtonVisibility;
            }
            set
            {
                // Notifies only on a real change. Visible marks modify mode: Add then only resets
                // the form and its guard always allows it.
                if (_internetPLCInfoModifyButtonVisibility != value)
                {
                    _internetPLCInfoModifyButtonVisibility = value;
                    NotifyOfPropertyChange(() => InternetPLCInfoModifyButtonVisibility);
                }
            }
        }
        /// <summary>
        /// COM口PLC主机厂商UI绑定
        /// </summary>
        public ManufacturerConfig SelectedSerialManufacturer
        {
            get { return _selectedSerialManufacturer; }
            set
            {
                // Changing the manufacturer makes bindings re-read SerialMasterPLCConfigs, whose
                // getter may reset the edited PLC's identity if no list matches.
                _selectedSerialManufacturer = value;
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);
            }
        }
        /// <summary>
        /// 互联网PLC厂商UI绑定
        /// </summary>
        public ManufacturerConfig SelectedEthernetManufacturer
        {
            get { return _selectedEthernetManufacturer; }
            set
            {
                _selectedEthernetManufacturer = value;

                // The PLCID fix-up needs a non-empty list for the new manufacturer and an editing
                // object. A null PLCID is left untouched.
                if (EthernetMasterPLCConfigs != null && EthernetMasterPLCConfigs.Count > 0 && InternetPLCInfo != null)
                {
                    if (InternetPLCInfo.PLCID.HasValue)
                    {
                        var plcIds = EthernetMasterPLCConfigs.Select(r => r.ID);
                        if (!plcIds.Contains(InternetPLCInfo.PLCID.Value))
                        {
                            // If the current PLCID is not offered by the new manufacturer, the
                            // first PLC is chosen. For example, a PLCID of 5 with offered IDs {10,
                            // 11} becomes 10, and the PropertyChanged handler then loads the
                            // defaults for 10.
                            InternetPLCInfo.PLCID = EthernetMasterPLCConfigs[0].ID;
                        }
                    }
                }
                // The manufacturer, its PLC list and the PLC info are all notified so the combo
                // boxes and fields re-read together.
                NotifyOfPropertyChange(() => SelectedEthernetManufacturer);
                NotifyOfPropertyChange(() => EthernetMasterPLCConfigs);
                NotifyOfPropertyChange(() => InternetPLCInfo);
            }
        }
        /// <summary>
        /// 获取COM口PLC厂商
        /// </summary>
        public ManufacturerCategory SerialManufacturerCategory
        {
            get
            {
                // Returns the shared category. NewDefaultInternetPLCInfo takes index 0 of the
                // Ethernet category below as its starting manufacturer.
                return ManufacturerCategory.SerialCategory;
            }
        }
        /// <summary>
        /// 获取以太网PLC厂商
        /// </summary>
        public ManufacturerCategory EthernetManufacturerCategory
        {
            get
            {
                return ManufacturerCategory.EthernetCategory;
            }
        }
        public HMIConfig CurrentHmiConfig
        {
            // The getter is private, so only this class reads the config back.
            private get { return _currentHmiConfig; }
            set
            {
                _currentHmiConfig = value;
                // Every assignment throws away the current data model and starts a new child
                // EthernetConnectionInfo, so a DataModel set earlier is replaced.
                _dataModel = EthernetConnectionInfo.CreateAsChild();
            }
        }
        #endregion

        #region Actions

        public void ModifyEthernetPLCInfo()
        {
            if (this._ethernetPLCInfo == null)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectedSalveDevice}"),
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
            }
            // Validation may write a generated alias into an empty alias before it checks
            // uniqueness. That alias stays on the object even when the check then fails.
            if (!ValidEthernetPLCInfo())
            {
                MessageService.Show(_modelValidMessage,
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return;
            }

            // The edited object is a clone made on selection. It replaces the selected original at
            // the same index, which keeps the list order. If the original is no longer in the
            // list, a message is shown and nothing is changed.
            int _ethernetPLCInfoIndex = _dataModel.EthernetPLCInfos.IndexOf(_selectedEthernetPLCInfo);
            // IndexOf is looked up against the original kept at selection time, not the clone in
            // EthernetPLCInfo.
            if (_ethernetPLCInfoIndex == -1)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectedSalveDevice}"),
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return;
            }
            //清空选中设备
            _dataModel.EthernetPLCInfos.RemoveAt(_ethernetPLCInfoIndex);
            // Removing and inserting each raise CollectionChanged. Through the weak listener that
            // fires DataModelChanged twice, before the explicit call below fires it again.
            _dataModel.EthernetPLCInfos.Insert(_ethernetPLCInfoIndex, EthernetPLCInfo);
            OnDataModelChanged();
            // A fresh default object replaces the edited clone, so the form clears and the stored
            // item is no longer bound for editing.
            NewDefaultEthernetPLCInfo();
        }
        public bool CanModifyEthernetPLCInfo
        {
            get
            {
                // Caliburn guard for ModifyEthernetPLCInfo. The button is enabled only while an
                // editing object exists and passes its CSLA rules.
                return EthernetPLCInfo != null && EthernetPLCInfo.IsValid;
            }
        }
        /// <summary>
        /// 新建或者修改互联网PLC设备
        /// </summary>
        public void AddInternetPLCInfo()
        {
            if (_internetPLCInfo != null)
            {
                // In modify mode the same button means "new": it only resets the form to a fresh
                // default object and returns without saving anything.
                if (InternetPLCInfoModifyButtonVisibility == Visibility.Visible)
                {
                    NewDefaultInternetPLCInfo();
                    return;
                }
                // A failed check shows the message from _modelValidMessage and keeps the editing
                // object, so the user can correct it.
                if (!ValidInternetPLCInfo())
                {
                    MessageService.Show(_modelValidMessage,
                                        StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return;
                }

                // Contains keeps the same object from being appended twice. After
                // NewDefaultInternetPLCInfo the added object is no longer the editing one.
                if (!DataModel.InternetPLCInfos.Contains(_internetPLCInfo))
                {
                    _dataModel.InternetPLCInfos.Add(_internetPLCInfo);
                }
                OnDataModelChanged();
                NewDefaultInternetPLCInfo();
            }
            else
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectedSalveDevice}"),
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
            }
        }

        public bool CanAddInternetPLCInfo
        {
            get
            {
                // In modify mode the button only resets the form, so it is always enabled there.
                // Otherwise it follows the object's CSLA validity.
                if (InternetPLCInfoModifyButtonVisibility == Visibility.Visible)
                {
                    return true;
                }
                return this.InternetPLCInfo != null && this.InternetPLCInfo.IsValid;
            }
        }/// <summary>
         /// 修改互联网PLC设备信息
         /// </summary>
        public void ModifyInternetPLCInfo()
        {
            if (this._internetPLCInfo == null)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectedSalveDevice}"),
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
            }
            // Uses the same validation as Add. It may assign a generated alias before the
            // duplicate checks run.
            if (!ValidInternetPLCInfo())
            {
                MessageService.Show(_modelValidMessage,
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return;
            }

            // This works the same way as the Ethernet PLC case: the clone replaces the selected
            // original in place, and a message is shown if the original has gone from the list.
            int _internetPLCInfoIndex = _dataModel.InternetPLCInfos.IndexOf(_selectedInternetPLCInfo);
            if (_internetPLCInfoIndex == -1)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectedSalveDevice}"),
                                    StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return;
            }
            //清空选中设备
            _dataModel.InternetPLCInfos.RemoveAt(_internetPLCInfoIndex);
            // The clone takes the original's slot, so list order and any index-based display stay
            // the same.
            _dataModel.InternetPLCInfos.Insert(_internetPLCInfoIndex, InternetPLCInfo);
            OnDataModelChanged();
            NewDefaultInternetPLCInfo();
        }
        public bool CanModifyInternetPLCInfo
        {
            get
            {
                // Caliburn guard; unlike CanAddInternetPLCInfo it ignores the modify-button state.
                return this.InternetPLCInfo != null && this.InternetPLCInfo.IsValid;
            }
        }

        #endregion

        #region Methods
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The project info comes from the data model's parent. The "as" cast yields null when
            // the parent is not an HMIProjectInfo, and the sub view models receive that value.
            var hmiprojectInfo = this._dataModel.Parent as HMIProjectInfo;
            // Initialize the subordinate ViewModel for the HmiIpSettings UserControl
            this.RemoteHmiSettingsViewModel = new RemoteHMISettingsViewModel(hmiprojectInfo);
            // The weak listener keeps the collection from holding this view model alive. Every
            // change to the collection arrives through ReceiveWeakEvent and becomes
            // DataModelChanged.
            CollectionChangedEventManager.AddListener(_dataModel.EthernetHMIInfos, this);
            // The HMI and PLC sub view models request a refresh through this event, and the
            // internet PLC one through UserCausedModelChanged; all three handlers only forward to
            // OnDataModelChanged.
            this.RemoteHmiSettingsViewModel.RequestUIRefresh += this.RemoteHmiSettingsViewModelRequestUIRefresh;

            // Initialize the subordinate ViewModel for the PlcIpSettings UserControl
            this.RemotePlcSettingsViewModel = new RemotePLCSettingsViewModel(hmiprojectInfo);
            CollectionChangedEventManager.AddListener(_dataModel.EthernetPLCInfos, this);
            this.RemotePlcSettingsViewModel.RequestUIRefresh += this.RemotePlcSettingsViewModelRequestUIRefresh;

            // Initialize the subordinate ViewModel for the NetPlcIpSettings UserControl
            this.NetPlcSettingsViewModel = new NetPLCSettingsViewModel(hmiprojectInfo);
            CollectionChangedEventManager.AddListener(_dataModel.InternetPLCInfos, this);
            this.NetPlcSettingsViewModel.UserCausedModelChanged += this.NetPlcSettingsViewModelUserCausedModelChanged;


            if (_dataModel != null)
            {
                // The host is told about the current data first, then each of the three tabs gets
                // a blank default editing object.
                OnDataModelChanged();
                NewDefaultEthernetHMIInfo();
                NewDefaultEthernetPLCInfo();
                NewDefaultInternetPLCInfo();
            }
        }

        /// <summary>
        /// Forwards a sub view model's request so the host re-reads the data model.
        /// </summary>
        private void RemoteHmiSettingsViewModelRequestUIRefresh(object sender, EventArgs e)
        {
            this.OnDataModelChanged();
        }

        private void RemotePlcSettingsViewModelRequestUIRefresh(object sender, EventArgs e)
        {
            this.OnDataModelChanged();
        }

        private void NetPlcSettingsViewModelUserCausedModelChanged(object sender, EventArgs e)
        {
            this.OnDataModelChanged();
        }

        #region Validate handle

        /// <summary>
        /// Rolls back the text just typed or pasted if the box no longer parses as Int32 or
        /// contains a space. Only the first entry in e.Changes is used. For example, typing "a" at
        /// offset 2 of "12" gives "12a", which fails to parse, so Remove(2, 1) restores "12" with
        /// the caret at 2.
        /// </summary>
        void textBoxRePlcStation_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            // The change collection is copied into an array so the first change can be indexed.
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                // Int32.TryParse also fails on overflow. Adding "0" to "2147483647" is therefore
                // rolled back like a letter.
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                // Int32.TryParse with default styles accepts leading and trailing whitespace, so "
                // 12" parses. This check removes such spaces separately.
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            // An emptied box is refilled with the serial PLC's default station and fully selected,
            // so the next keystroke replaces it. Writing Text here raises TextChanged again; that
            // nested call adds nothing and finds the box non-empty.
            if (String.IsNullOrEmpty(tbox.Text) && this._defaultSerialPLCConfig != null)
            {
                tbox.Text = this._defaultSerialPLCConfig.DefaultStation.ToString();
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// Same rollback rules as the station box. An emptied box gets the serial PLC's broadcast
        /// number.
        /// </summary>
        void textBoxRePlcBocastNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            if (String.IsNullOrEmpty(tbox.Text) && this._defaultSerialPLCConfig != null)
            {
                tbox.Text = this._defaultSerialPLCConfig.BroadCastNo.ToString();
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// Same rollback rules. The refill comes from the internet PLC config's default station.
        /// </summary>
        void textBoxNetPlcStation_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            if (String.IsNullOrEmpty(tbox.Text) && this._defaultEthernetPLCConfig != null)
            {
                tbox.Text = this._defaultEthernetPLCConfig.DefaultStation.ToString();
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// Same rollback rules. The refill comes from the internet PLC config's broadcast number.
        /// </summary>
        void textBoxNetPlcBocastNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            if (String.IsNullOrEmpty(tbox.Text) && this._defaultEthernetPLCConfig != null)
            {
                tbox.Text = this._defaultEthernetPLCConfig.BroadCastNo.ToString();
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// Same rollback rules, for the internet PLC port box.
        /// </summary>
        void textBoxNetPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            if (String.IsNullOrEmpty(tbox.Text))
            {
                // An emptied box gets the port of the Ethernet setting last loaded by the PLCID
                // handler.
                tbox.Text = _defaultEthernetSetting.Port.ToString();
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// Same rollback rules, for the port box.
        /// </summary>
        void textBoxPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                Int32 intResult = 0;
                if (!Int32.TryParse(tbox.Text, out intResult))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);

                }
                if (tbox.Text.Contains(" "))
                {
                    tbox.Text = tbox.Text.Remove(offset, change[0].AddedLength);
                    tbox.Select(offset, 0);
                }
            }
            // An emptied box is refilled with the literal text "3000" and fully selected.
            if (String.IsNullOrEmpty(tbox.Text))
            {
                tbox.Text = "3000";
                tbox.SelectAll();
            }
        }

        /// <summary>
        /// 限制从键盘向TextBox输入
        /// </summary>
        void textBoxPort_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the top-row and keypad digits and the editing and navigation keys such as
            // Backspace get through. Every other key is marked handled and swallowed.
            if ((e.Key < System.Windows.Input.Key.D0 || e.Key > System.Windows.Input.Key.D9)
                && (e.Key < System.Windows.Input.Key.NumPad0 || e.Key > System.Windows.Input.Key.NumPad9)
                && e.Key != System.Windows.Input.Key.Back && e.Key != System.Windows.Input.Key.Delete && e.Key != System.Windows.Input.Key.Tab
                && e.Key != System.Windows.Input.Key.Left && e.Key != System.Windows.Input.Key.Right && e.Key != System.Windows.Input.Key.Up && e.Key != System.Windows.Input.Key.Down
                && e.Key != System.Windows.Input.Key.Home && e.Key != System.Windows.Input.Key.End)
            {
                // Marking the key handled stops it from reaching the TextBox, so it never becomes
                // text.
                e.Handled = true;
            }
        }

        #endregion

        #region IConfigViewModel成员
        /// <summary>
        /// 获得View
        /// </summary>
        /// <returns></returns>
        public override object GetView(object context = null)
        {
            // The view is built once per instance. Caliburn's ViewModelBinder attaches its
            // conventions and actions to it, and every later call returns the same view.
            if (_view == null)
            {
                _view = new RemoteConnectionSettingView();
                ViewModelBinder.Bind(this, _view, null);
            }
            return this._view;

        }

        /// <summary>
        /// 验证以太网HMI
        /// </summary>
        /// <returns>是否合法</returns>
        private bool ValidEthernetHMIInfo()
        {
            //设备的IP地址不能重复
            _modelValidMessage = string.Empty;
            // Duplicate IPs are only checked when the edited HMI itself uses a fixed IP address
            // source. Variable or non-IP addresses skip straight to the alias check.
            if (_ethernetHMIInfo.HMIAddressSource == HMIAddressSources.IP &&
                _ethernetHMIInfo.IPAddressInputInfo.Type == IPAddressInputType.Fixed)
            {
                foreach (EthernetHMIInfo item in _dataModel.EthernetHMIInfos)
                {
                    // An item counts as a clash only if it is another object with another DeviceId
                    // that also uses a fixed IP equal to this one. For example, two HMIs both
                    // fixed at the same address fail, while one fixed and one variable pass.
                    if (!item.Equals(_ethernetHMIInfo) &&
                        item.HMIAddressSource == HMIAddressSources.IP &&
                        item.DeviceId != _ethernetHMIInfo.DeviceId &&
                        item.IPAddressInputInfo.Type == IPAddressInputType.Fixed &&
                        item.IPAddressInputInfo.Fixed == _ethernetHMIInfo.IPAddressInputInfo.Fixed)
                    {
                        _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotBeRepeat}");
                        return false;
                    }
                }
            }
            // A blank alias is replaced by a generated "Device<n>" name before the uniqueness
            // check, so a blank name never reaches that check.
            if (string.IsNullOrWhiteSpace(_ethernetHMIInfo.DeviceAlias))
            {
                _ethernetHMIInfo.DeviceAlias = GetDeviceAlias();
            }
            // The alias must be unique across used local ports and every remote device in the
            // project, apart from the edited device's own DeviceId.
            if (CheckDeviceAliasIsExist(_ethernetHMIInfo))
            {
                _modelValidMessage =
                    StringParser.Parse("${res:FenviDor.HMIWizard.DeviceAliasCanNotBeRepeat}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 互联网PLC合法性校验
        /// </summary>
        /// <returns></returns>
        private bool ValidInternetPLCInfo()
        {
            // With IsCancelWizard set the check passes at once and leaves _modelValidMessage as it
            // was.
            if (IsCancelWizard)
            {
                return true;
            }
            _modelValidMessage = string.Empty;
            foreach (InternetPLCInfo item in _dataModel.InternetPLCInfos)
            {
                // A clash needs another DeviceId, the same COM port name and the same fixed IP.
                // The same IP on a different COM port is allowed.
                if (item.DeviceId != _internetPLCInfo.DeviceId &&
                    item.COMPortName == _internetPLCInfo.COMPortName &&
                    item.IPAddressInputInfo.Type == IPAddressInputType.Fixed &&
                    _internetPLCInfo.IPAddressInputInfo.Fixed == item.IPAddressInputInfo.Fixed)
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.IPAndComCanNotBeRepeat}");
                    return false;
                }
            }

            // As in the HMI check, a blank alias is filled with a generated one before uniqueness
            // is tested.
            if (string.IsNullOrWhiteSpace(this.InternetPLCInfo.DeviceAlias))
            {
                this.InternetPLCInfo.DeviceAlias = GetDeviceAlias();
            }

            if (CheckDeviceAliasIsExist(this.InternetPLCInfo))
            {
                _modelValidMessage =
                    StringParser.Parse("${res:FenviDor.HMIWizard.DeviceAliasCanNotBeRepeat}");
                return false;
            }

            return true;

        }

        /// <summary>
        /// 以太网PLC合法性校验
        /// </summary>
        /// <returns>数据是否可用</returns>
        private bool ValidEthernetPLCInfo()
        {
            // Same early pass on cancel as the internet PLC check.
            if (IsCancelWizard)
            {
                return true;
            }
            _modelValidMessage = string.Empty;
            //设备的IP地址与COM端口不能重复
            if (_ethernetPLCInfo.HMIAddressSource == HMIAddressSources.IP &&
                _ethernetPLCInfo.IPAddressInputInfo.Type == IPAddressInputType.Fixed)
            {
                foreach (EthernetPLCInfo item in _dataModel.EthernetPLCInfos)
                {
                    // A clash needs another DeviceId, the same COM port name and the same fixed IP
                    // on both sides. This check runs only when the edited PLC has a fixed IP
                    // address source.
                    if (item.DeviceId != _ethernetPLCInfo.DeviceId &&
                        _ethernetPLCInfo.HMIAddressSource == HMIAddressSources.IP &&
                        item.COMPortName == _ethernetPLCInfo.COMPortName &&
                        item.IPAddressInputInfo.Type == IPAddressInputType.Fixed &&
                        _ethernetPLCInfo.IPAddressInputInfo.Fixed == item.IPAddressInputInfo.Fixed)
                    {
                        _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.IPAndComCanNotBeRepeat}");
                        return false;
                    }
                }
            }

            // A blank alias gets a generated one, which then goes through the project-wide
            // uniqueness check below.
            if (string.IsNullOrWhiteSpace(this.EthernetPLCInfo.DeviceAlias))
            {
                this.EthernetPLCInfo.DeviceAlias = GetDeviceAlias();
            }

            if (this.CheckDeviceAliasIsExist(this.EthernetPLCInfo))
            {
                this._modelValidMessage =
                    StringParser.Parse("${res:FenviDor.HMIWizard.DeviceAliasCanNotBeRepeat}");
                return false;
            }
            return true;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 数据模型重置后触发
        /// </summary>				
        private void OnDataModelChanged()
        {
            // Every data change raised by this class goes through here with empty event args.
            OnDataModelChanged(EventArgs.Empty);
        }
        #endregion

        #region 初始化默认信息

        private void NewDefaultEthernetHMIInfo()
        {
            // Builds a blank HMI editing object from application settings and the first known HMI
            // config.
            var emptyModel = EthernetHMIInfo.CreateAsChild();
            emptyModel.DeviceAlias = string.Empty;
            emptyModel.HMIID = 1;
            // IPAddress.Parse normalises the configured address text and throws FormatException if
            // it is not an IP address. Int32.Parse below throws the same way for a bad port, and
            // this method does not catch either.
            emptyModel.IPAddressInputInfo.Fixed = IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("EthernetHmiIP")).ToString();
            emptyModel.IPPort.Constant = Int32.Parse(_settingsHelper.GetApplicationSettingValue("EthernetHmiPort"));
            // The HMI type defaults to the first entry of the shared HMI collection, or to ID 1
            // when the collection is empty.
            if (this.HmiConfigCollection.Count > 0)
            {
                emptyModel.HMIID = this.HmiConfigCollection[0].ID;
            }
            else
            {
                emptyModel.HMIID = 1;
            }

            //OPTIONAL Setting
            InitAddressInfo(emptyModel.IPAddressInputInfo.Variable);
            // Each optional variable address is tied to the local device's RW register so it can
            // be edited and checked.
            InitAddressInfo(emptyModel.IPPort.Variable);
            InitAddressInfo(emptyModel.FlexLINKInfo.Variable);
            InitAddressInfo(emptyModel.FlexLINKPort.Variable);

            // The alias text and the suggested alias are notified after the assignment because the
            // EthernetHMIInfo setter does not raise them.
            this.EthernetHMIInfo = emptyModel;
            NotifyOfPropertyChange(() => CurrentDeviceAlias);
            NotifyOfPropertyChange(() => EthernetHMIInfoDeviceAlias);
        }

        private void NewDefaultEthernetPLCInfo()
        {
            // Any exception while building the default, such as a bad setting, is shown in a
            // message box. EthernetPLCInfo then keeps its previous object.
            try
            {
                //Initial Minimum Setting
                var emptyModel = EthernetPLCInfo.CreateAsChild();
                // With a serial PLC chosen, the broadcast number is clamped up to MinStation;
                // without one it starts at 1. The default station below follows the same rule.
                emptyModel.BoradCastNO = _defaultSerialPLCConfig != null
                                             ? (_defaultSerialPLCConfig.BroadCastNo >= _defaultSerialPLCConfig.MinStation
                                                    ? _defaultSerialPLCConfig.BroadCastNo
                                                    : _defaultSerialPLCConfig.MinStation)
                                             : 1;
                // -1 and an empty name mean no COM port; the first HMI port replaces them further
                // down when one exists.
                emptyModel.COMPortID = -1;
                emptyModel.COMPortName = string.Empty;


                emptyModel.DefaultStation = _defaultSerialPLCConfig != null
                                                ? (_defaultSerialPLCConfig.DefaultStation >=
                                                   _defaultSerialPLCConfig.MinStation
                                                       ? _defaultSerialPLCConfig.DefaultStation
                                                       : _defaultSerialPLCConfig.MinStation)
                                                : 1;
                emptyModel.DeviceAlias = string.Empty;
                emptyModel.IPAddressInputInfo.Fixed = IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("EthernetPlcIP")).ToString();
                emptyModel.PLCID = -1;
                emptyModel.PLCName = string.Empty;
                // The port setting is stored as its raw text, unlike the HMI default, which is
                // parsed as Int32.
                emptyModel.IPPort.Constant = _settingsHelper.GetApplicationSettingValue("EthernetPlcPort");
                emptyModel.UseBroadCast = false;

                //OPTIONAL Setting
                InitAddressInfo(emptyModel.AddressOfStationNo);
                InitAddressInfo(emptyModel.IPAddressInputInfo.Variable);
                InitAddressInfo(emptyModel.IPPort.Variable);
                InitAddressInfo(emptyModel.FlexLINKInfo.Variable);
                InitAddressInfo(emptyModel.FlexLINKPort.Variable);

                //COM端口默认选中第1项
                emptyModel.DeviceAlias = string.Empty;
                // The first port of the current HMI config is preselected. With no ports the -1
                // and empty name set above remain.
                if (CurrentHmiConfig.Ports.Count > 0)
                {
                    emptyModel.COMPortID = CurrentHmiConfig.Ports[0].ID;
                    emptyModel.COMPortName = CurrentHmiConfig.Ports[0].DeviceName;
                }

                // The alias properties are notified after the swap because the EthernetPLCInfo
                // setter does not raise them.
                this.EthernetPLCInfo = emptyModel;
                NotifyOfPropertyChange(() => CurrentDeviceAlias);
                NotifyOfPropertyChange(() => EthernetPLCInfoDeviceAlias);
            }
            catch (Exception ex)
            {
                MessageService.Show(ex.Message);
            }
        }
        private void NewDefaultInternetPLCInfo()
        {
            // Builds a blank internet PLC from the chosen Ethernet PLC config, its Ethernet
            // setting and application settings. Each value is written before the object is
            // assigned, so the PLCID handler does not run for it.
            var emptyModel = InternetPLCInfo.CreateAsChild();
            // 默认通信参数
            emptyModel.BoradCastNO = _defaultEthernetPLCConfig != null
                                         ? (_defaultEthernetPLCConfig.BroadCastNo >= _defaultEthernetPLCConfig.MinStation
                                                ? _defaultEthernetPLCConfig.BroadCastNo
                                                : _defaultEthernetPLCConfig.MinStation)
                                         : 1;
            // Station and broadcast number use the same MinStation clamp as the PLCID handler, or
            // 1 with no config.
            emptyModel.DefaultStation = _defaultEthernetPLCConfig != null
                                            ? (_defaultEthernetPLCConfig.DefaultStation >=
                                               _defaultEthernetPLCConfig.MinStation
                                                   ? _defaultEthernetPLCConfig.DefaultStation
                                                   : _defaultEthernetPLCConfig.MinStation)
                                            : 1;
            // Minimum Setting
            emptyModel.AdvanceSetting.CommunicationInterval = 3;
            // The alias is cleared here and again just before assignment; ValidInternetPLCInfo
            // later fills a blank alias with a generated one.
            emptyModel.DeviceAlias = string.Empty;
            emptyModel.UseBroadCast = false;
            // OPTIONAL Setting
            InitAddressInfo(emptyModel.AddressOfStationNo);
            InitAddressInfo(emptyModel.IPAddressInputInfo.Variable);
            InitAddressInfo(emptyModel.IPPort.Variable);

            //Initalize data
            this.SelectedEthernetManufacturer = this.EthernetManufacturerCategory[0];
            // The manufacturer was just set to the first Ethernet category entry while
            // InternetPLCInfo still held the previous object, so any PLCID fix-up in that setter
            // acted on that object. The new object's PLCID is chosen here.
            if (EthernetMasterPLCConfigs != null && EthernetMasterPLCConfigs.Count > 0)
            {
                // The first PLC of the manufacturer's list is used, or -1 when the list is missing
                // or empty.
                emptyModel.PLCID = EthernetMasterPLCConfigs[0].ID;
            }
            else
            {
                emptyModel.PLCID = -1;
            }
            // Advanced timing values come from the Ethernet setting last loaded by the PLCID
            // handler, or 0 when none is loaded.
            emptyModel.AdvanceSetting.BitsBrokeInterval = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.BitsBrokeInterval;
            emptyModel.AdvanceSetting.PacketMaxBit = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.PacketMaxBit;
            emptyModel.AdvanceSetting.PacketMaxWord = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.PacketMaxWord;
            emptyModel.AdvanceSetting.PLCResponceTimeout = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.PLCResponceTimeout;
            emptyModel.AdvanceSetting.ProtocolTimeout1 = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.ProtocolTimeout1;
            emptyModel.AdvanceSetting.ProtocolTimeout2 = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.ProtocolTimeout2;
            emptyModel.AdvanceSetting.WordsBrokeInterval = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.WordsBrokeInterval;
            // These three settings go through Int32.Parse, which throws on missing or non-numeric
            // text. This method has no catch.
            emptyModel.AdvanceSetting.CommunicationInterval = Int32.Parse(_settingsHelper.GetApplicationSettingValue("CommunicationInterval"));
            emptyModel.AdvanceSetting.ErrorMessgeDisplayTime = Int32.Parse(_settingsHelper.GetApplicationSettingValue("ErrorMessgeDisplayTime"));
            emptyModel.AdvanceSetting.RetryTimes = Int32.Parse(_settingsHelper.GetApplicationSettingValue("RetryTimes"));
            // The comparison ignores case: "Retry" or "RETRY" gives Retry, and any other text
            // gives Cut.
            emptyModel.AdvanceSetting.RetryType = "retry" == _settingsHelper.GetApplicationSettingValue("RetryType").ToLower()
                                                             ? RetryType.Retry
                                                             : RetryType.Cut;

            emptyModel.AdvanceSetting.BitsBrokeInterval = _defaultEthernetSetting == null ? 0 : _defaultEthernetSetting.BitsBrokeInterval;
            emptyModel.IPAddressInputInfo.Fixed = _settingsHelper.GetApplicationSettingValue("InternetPlcIP");

            emptyModel.IPPort.Constant = _settingsHelper.GetApplicationSettingValue("InternetPlcPort");
            emptyModel.DeviceAlias = string.Empty;
            // Assigning through the property moves the PropertyChanged subscription to the new
            // object and notifies the UI.
            this.InternetPLCInfo = emptyModel;
            // Hidden puts the Add button back into add mode.
            this.InternetPLCInfoModifyButtonVisibility = Visibility.Hidden;
            NotifyOfPropertyChange(() => CurrentDeviceAlias);

        }

        #region 系统默认数据

        private void InitAddressInfo(AddressInfo addressInfo)
        {
            // The local device info is resolved once through IoC from the project that owns the
            // data model, then cached.
            if (localAddressDeviceInfo == null)
            {
                localAddressDeviceInfo =
                                IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfoFromHMIProjectInfo(
                                                        this.DataModel.Parent as HMIProjectInfo, false);
            }

            // The address is pinned to the local register named "RW", and its data type cannot be
            // changed in the editor.
            var RWRegisterId = localAddressDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;
            addressInfo.LocalDeviceInfo = localAddressDeviceInfo;
            addressInfo.SpecifiedRegisterId = RWRegisterId;
            addressInfo.DataTypeIsEnabled = false;

            // The abbreviation is refreshed after the device and register are set, since it is
            // built from them.
            addressInfo.UpdateAbbreviation();

            // Rules run only for non-empty addresses, so blank optional addresses are not flagged
            // as invalid.
            if (!addressInfo.IsEmpty)
            {
                addressInfo.CheckRules(AddressInfo.AddressTypeProperty);

            }
        }

        #endregion

        public string CurrentDeviceAlias
        {
            get
            {
                // Recomputed on each read: the resource prefix followed by the next free generated
                // alias, so it changes whenever any alias in the project changes.
                return
                    StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}") +
                    GetDeviceAlias();
            }
        }
        /// <summary>
        /// 获取设备名称
        /// </summary>
        /// <returns></returns>
        private string GetDeviceAlias()
        {
            // Gathers the distinct non-empty aliases of all remote devices and used local ports,
            // then returns "Device" plus one more than the highest number found. For example, with
            // "Device3", "MyDevice12" and "Pump", "Device3" yields 3 and "MyDevice12" yields
            // "ce12", which does not parse, so the result is "Device4".
            var aliasList = new List<string>();
            var hmiProject = this.DataModel.Parent as HMIProjectInfo;
            foreach (EthernetPLCInfo ethernetPlcInfo in hmiProject.EthernetConnectionInfo.EthernetPLCInfos)
            {
                if (!string.IsNullOrEmpty(ethernetPlcInfo.DeviceAlias) && !aliasList.Contains(ethernetPlcInfo.DeviceAlias))
                {
                    aliasList.Add(ethernetPlcInfo.DeviceAlias);
                }
            }
            foreach (InternetPLCInfo internetPlcInfo in hmiProject.EthernetConnectionInfo.InternetPLCInfos)
            {
                if (!string.IsNullOrEmpty(internetPlcInfo.DeviceAlias) && !aliasList.Contains(internetPlcInfo.DeviceAlias))
                {
                    aliasList.Add(internetPlcInfo.DeviceAlias);
                }
            }
            foreach (EthernetHMIInfo ethernetHmiInfo in hmiProject.EthernetConnectionInfo.EthernetHMIInfos)
            {
                if (!string.IsNullOrEmpty(ethernetHmiInfo.DeviceAlias) && !aliasList.Contains(ethernetHmiInfo.DeviceAlias))
                {
                    aliasList.Add(ethernetHmiInfo.DeviceAlias);
                }
            }
            foreach (PortInfo portInfo in hmiProject.LocalConnectionInfo.PortInfos)
            {
                if (portInfo.IsUsed && !string.IsNullOrEmpty(portInfo.DeviceAlias) && !aliasList.Contains(portInfo.DeviceAlias))
                {
                    aliasList.Add(portInfo.DeviceAlias);
                }
            }

            var index = 0;
            for (int i = 0; i < aliasList.Count; i++)
            {
                // The "device" test ignores case and matches anywhere, but the number is always
                // read from character 6 onward, whatever the prefix is.
                if (aliasList[i].ToLower().Contains("device") && aliasList[i].Length > 6)
                {
                    string tempName = aliasList[i].Substring(6);
                    int temp = -1;
                    // When parsing fails, TryParse sets temp to 0, which never raises the index.
                    Int32.TryParse(tempName, out temp);
                    if (temp > index)
                    {
                        index = temp;
                    }
                }
            }
            // With no numbered aliases the index stays 0, so the first generated name is
            // "Device1".
            return "Device" + (index + 1);
        }
        #endregion
        #endregion
        /// <summary>
        /// 判断别名在当前项目中是否存在
        /// </summary>
        /// <param name="deviceAliasChild"></param>
        /// <returns></returns>
        private bool CheckDeviceAliasIsExist(object deviceAliasChild)
        {
            string deviceAlias = string.Empty;
            EthernetPLCInfo newEthenPcl = null;
            InternetPLCInfo newInterPcl = null;
            EthernetHMIInfo newEthenHMI = null;
            // The object's type decides which collection's DeviceId is skipped as "itself". Other
            // categories are compared in full, so the same name on a device of another type always
            // counts as a clash.
            if (deviceAliasChild is EthernetPLCInfo)
            {
                newEthenPcl = deviceAliasChild as EthernetPLCInfo;
                deviceAlias = newEthenPcl.DeviceAlias;
            }
            else if (deviceAliasChild is InternetPLCInfo)
            {
                newInterPcl = deviceAliasChild as InternetPLCInfo;
                deviceAlias = newInterPcl.DeviceAlias;
            }
            else if (deviceAliasChild is EthernetHMIInfo)
            {
                newEthenHMI = deviceAliasChild as EthernetHMIInfo;
                deviceAlias = newEthenHMI.DeviceAlias;
            }
            // Without a parent project there is nothing to compare against, and the alias is
            // treated as free.
            if (DataModel.Parent != null)
            {
                var hmiPrjInfo = DataModel.Parent as HMIProjectInfo;
                //CON口PLC
                foreach (var portInfoTemp in hmiPrjInfo.LocalConnectionInfo.PortInfos)
                {
                    // Local ports count only when in use, and they are never skipped as the device
                    // itself.
                    if (portInfoTemp.IsUsed && portInfoTemp.DeviceAlias == deviceAlias)
                    {
                        return true;
                    }
                }
                //HMI
                foreach (EthernetHMIInfo ethenHMIInfo in hmiPrjInfo.EthernetConnectionInfo.EthernetHMIInfos)
                {
                    // With a non-HMI argument newEthenHMI is null, so every HMI alias is compared.
                    if (newEthenHMI == null || ethenHMIInfo.DeviceId != newEthenHMI.DeviceId)
                    {
                        if (ethenHMIInfo.DeviceAlias == deviceAlias)
                        {
                            return true;
                        }
                    }
                }
                //以太网PLC
                foreach (var ethenPLCInfo in hmiPrjInfo.EthernetConnectionInfo.EthernetPLCInfos)
                {
                    if (newEthenPcl == null || ethenPLCInfo.DeviceId != newEthenPcl.DeviceId)
                    {
                        if (ethenPLCInfo.DeviceAlias == deviceAlias)
                        {
                            return true;
                        }
                    }
                }
                //互联网PLC
                foreach (var internetPlc in hmiPrjInfo.EthernetConnectionInfo.InternetPLCInfos)
                {
                    if (newInterPcl == null || internetPlc.DeviceId != newInterPcl.DeviceId)
                    {
                        if (internetPlc.DeviceAlias == deviceAlias)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region IConfigViewModel 成员

        public event DataModelChnagedEventHandler DataModelChanged;

        /// <summary>
        /// Copying the delegate to a local first means an unsubscribe between the null check and
        /// the call cannot leave a null to invoke.
        /// </summary>
        public void OnDataModelChanged(EventArgs args)
        {
            DataModelChnagedEventHandler handler = DataModelChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Checks the three editing objects in order: HMI, Ethernet PLC, internet PLC. The first
        /// failure shows its message and returns false, and later categories are not checked.
        /// </summary>
        public bool ValidDataModel()
        {
            bool retValue = true;
            // An editing object is checked only when its collection contains it; a fresh, unsaved
            // default is not checked.
            if (_dataModel.EthernetHMIInfos.Contains(_ethernetHMIInfo))
            {
                retValue = ValidEthernetHMIInfo();
                if (!retValue)
                {
                    MessageService.Show(_modelValidMessage,
                                        StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return retValue;
                }
            }
            if (_dataModel.EthernetPLCInfos.Contains(_ethernetPLCInfo))
            {
                retValue = ValidEthernetPLCInfo();
                if (!retValue)
                {
                    MessageService.Show(_modelValidMessage,
                                        StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return retValue;
                }
            }
            if (_dataModel.InternetPLCInfos.Contains(_internetPLCInfo))
            {
                retValue = ValidInternetPLCInfo();
                if (!retValue)
                {
                    MessageService.Show(_modelValidMessage,
                                        StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return retValue;
                }
            }

            return retValue;
        }
        /// <summary>
        /// HMIWizardForm的增/删/选择事件
        /// </summary>
        /// <param name="currentObject">操作对象</param>
        /// <param name="actionType">操作类型</param>
        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {

            // The host reports add, delete and select here; other action types are ignored.
            switch (actionType)
            {
                #region 添加
                case ActionType.ADD:
                    if (currentObject is EthernetConnectionInfo)
                    {
                        // The tab index picks which form is reset: 0 HMI, 1 Ethernet PLC, 2
                        // internet PLC. Any other index does nothing.
                        if (_view.tabControl1.SelectedIndex == 0)
                        {
                            NewDefaultEthernetHMIInfo();
                        }
                        else if (_view.tabControl1.SelectedIndex == 1)
                        {
                            NewDefaultEthernetPLCInfo();
                        }
                        else if (_view.tabControl1.SelectedIndex == 2)
                        {
                            NewDefaultInternetPLCInfo();
                        }
                    }
                    break;
                #endregion

                #region 删除
                case ActionType.DEL:
                    if (currentObject is EthernetHMIInfo)
                    {
                        EthernetHMIInfo delObj = currentObject as EthernetHMIInfo;
                        // Removal only happens when the collection holds the object. It then
                        // notifies the host and resets the matching form so the deleted item is no
                        // longer edited.
                        if (DataModel.EthernetHMIInfos.Contains(currentObject as EthernetHMIInfo))
                        {
                            DataModel.EthernetHMIInfos.Remove(delObj);
                            OnDataModelChanged();
                            NewDefaultEthernetHMIInfo();
                        }
                    }
                    else if (currentObject is EthernetPLCInfo)
                    {
                        EthernetPLCInfo delObj = currentObject as EthernetPLCInfo;
                        if (DataModel.EthernetPLCInfos.Contains(currentObject as EthernetPLCInfo))
                        {
                            DataModel.EthernetPLCInfos.Remove(delObj);
                            OnDataModelChanged();
                            NewDefaultEthernetPLCInfo();
                        }
                    }
                    else if (currentObject is InternetPLCInfo)
                    {
                        InternetPLCInfo delObj = currentObject as InternetPLCInfo;
                        if (DataModel.InternetPLCInfos.Contains(currentObject as InternetPLCInfo))
                        {
                            DataModel.InternetPLCInfos.Remove(delObj);
                            OnDataModelChanged();
                            NewDefaultInternetPLCInfo();
                        }
                    }
                    break;
                #endregion

                #region 选择
                case ActionType.SELECT:
                    if (currentObject is EthernetHMIInfo)
                    {
                        //选中以太网HMI从设备信息子项
                        _selectedEthernetHMIInfo = currentObject as EthernetHMIInfo;
                        // The original is kept for the Modify actions and a clone is edited, so
                        // the list is untouched until Modify writes the clone back.
                        this.EthernetHMIInfo = _selectedEthernetHMIInfo.Clone();
                        //OPTIONAL Setting
                        InitAddressInfo(EthernetHMIInfo.IPAddressInputInfo.Variable);
                        InitAddressInfo(EthernetHMIInfo.IPPort.Variable);
                        InitAddressInfo(EthernetHMIInfo.FlexLINKInfo.Variable);
                        InitAddressInfo(EthernetHMIInfo.FlexLINKPort.Variable);
                        _view.tabControl1.SelectedIndex = 0;
                        NotifyOfPropertyChange(() => EthernetHMIInfoDeviceAlias);
                    }
                    else if (currentObject is EthernetPLCInfo)
                    {
                        //选中以太网PLC从设备信息子项
                        _selectedEthernetPLCInfo = currentObject as EthernetPLCInfo;
                        this.EthernetPLCInfo = _selectedEthernetPLCInfo.Clone();
                        //OPTIONAL Setting
                        InitAddressInfo(EthernetPLCInfo.AddressOfStationNo);
                        InitAddressInfo(EthernetPLCInfo.IPAddressInputInfo.Variable);
                        InitAddressInfo(EthernetPLCInfo.IPPort.Variable);
                        InitAddressInfo(EthernetPLCInfo.FlexLINKInfo.Variable);
                        InitAddressInfo(EthernetPLCInfo.FlexLINKPort.Variable);
                        _view.tabControl1.SelectedIndex = 1;
                        // The serial manufacturer is looked up from the stored PLCID so the
                        // manufacturer and PLC combo boxes show the selected device's PLC.
                        SelectedSerialManufacturer = PLCConfigManager.GetManufacturerOfSerialPLC(_selectedEthernetPLCInfo.PLCID);

                        NotifyOfPropertyChange(() => EthernetPLCInfoDeviceAlias);
                    }
                    else if (currentObject is InternetPLCInfo)
                    {
                        //选中互联网PLC从设备信息子项
                        _selectedInternetPLCInfo = currentObject as InternetPLCInfo;
                        // The setter subscribes to the clone. Optional addresses are then bound to
                        // the local device, as for new objects.
                        this.InternetPLCInfo = _selectedInternetPLCInfo.Clone();
                        //OPTIONAL Setting
                        InitAddressInfo(InternetPLCInfo.AddressOfStationNo);
                        InitAddressInfo(InternetPLCInfo.IPAddressInputInfo.Variable);
                        InitAddressInfo(InternetPLCInfo.IPPort.Variable);

                        // Visible switches the internet PLC form into modify mode, where the Add
                        // button only resets the form.
                        this.InternetPLCInfoModifyButtonVisibility = Visibility.Visible;
                        _view.tabControl1.SelectedIndex = 2;
                        // This local hides the field of the same name. The property assignment
                        // below stores the value in the field and runs the PLCID fix-up.
                        var _selectedEthernetManufacturer =
                            PLCConfigManager.GetManufacturerOfEthernetPLC(_selectedInternetPLCInfo.PLCID);
                        SelectedEthernetManufacturer = _selectedEthernetManufacturer;
                    }
                    NotifyOfPropertyChange(() => CurrentDeviceAlias);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Auto-property; nothing in this class reads or sets it.
        /// </summary>
        public IConfigViewModel ParentViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Set only in OnViewLoaded. The notification lets the embedded UserControl bind to the new
        /// sub view model.
        /// </summary>
        public RemoteHMISettingsViewModel RemoteHmiSettingsViewModel
        {
            get => this.remoteHmiSettingsViewModel;
            private set
            {
                this.remoteHmiSettingsViewModel = value;
                this.NotifyOfPropertyChange(() => this.RemoteHmiSettingsViewModel);
            }
        }

        public RemotePLCSettingsViewModel RemotePlcSettingsViewModel
        {
            get => this.remotePlcSettingsViewModel;
            private set
            {
                this.remotePlcSettingsViewModel = value;
                this.NotifyOfPropertyChange(() => this.RemotePlcSettingsViewModel);
            }
        }

        public NetPLCSettingsViewModel NetPlcSettingsViewModel
        {
            get => this.netPlcSettingsViewModel;
            private set
            {
                this.netPlcSettingsViewModel = value;
                this.NotifyOfPropertyChange(() => this.NetPlcSettingsViewModel);
            }
        }


        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only collection-change events from CollectionChangedEventManager are handled.
            // Returning false tells WPF the event was not handled.
            if (managerType == typeof(CollectionChangedEventManager))
            {
                OnCollectionChanged(sender, e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any add, remove or replace in the three device collections raises DataModelChanged.
        /// Which collection changed and how is not passed on.
        /// </summary>
        private void OnCollectionChanged(object sender, EventArgs eventArgs)
        {
            this.OnDataModelChanged();
        }

        #endregion
    }
}
