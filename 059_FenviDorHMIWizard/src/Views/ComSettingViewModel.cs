/*
 * Backs a wizard page that configures one serial port of an HMI project: it chooses master or
 * slave mode, the PLC manufacturer and model, and the line parameters, and checks station numbers
 * and device aliases. The bound PortInfo holds all state; property setters copy UI choices into it
 * and raise Caliburn.Micro change notifications so the view refreshes. Picking a SerialPLCConfig
 * loads that PLC's default serial settings and station limits into the model and pushes them into
 * the view's combo boxes. Most edits end in CauseModelChanged, which revalidates and raises
 * DataModelChanged. Alias lookups walk the model's Parent chain, so DataModel must sit inside a
 * PortCollection of a LocalConnectionInfo of an HMIProjectInfo.
 */
using Caliburn.Micro;
using Torvoto.Controls;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.Core;
using FenviDor.HMIWizard.Utils;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// 通讯口设置
    /// </summary>
    public class ComSettingViewModel : Screen, IConfigViewModel
    {
        #region private field
        /// <summary>
        /// 设备名称到通讯方式
        /// </summary>
        private readonly Dictionary<string, CommunicationType> _communicationTypeNameDict = new Dictionary<string, CommunicationType>();
        /// <summary>
        /// Supplies the application-level ErrorMessgeDisplayTime, RetryTimes and RetryType values,
        /// which are read each time a PLC config is selected.
        /// </summary>
        private readonly SettingsHelper _settingsHelper = SettingsHelper.Instance;
        /// <summary>
        /// Serial defaults of the selected PLC config, or null when none is selected;
        /// SetDefaultComSettings and the advanced dialog read it.
        /// </summary>
        private FenviDor.HMIWizard.Configurations.SerialSetting _defaultSetting;
        /// <summary>
        /// Created once by GetView and reused, so setters that touch named controls need GetView to
        /// have run first.
        /// </summary>
        private ComSettingView _view;
        /// <summary>
        /// The port being edited; nearly every property reads or writes through it, so it must be
        /// set before the view binds.
        /// </summary>
        private PortInfo _dataModel;
        private ManufacturerConfig _selectedManufacturer;
        /// <summary>
        /// Also drives validation: the station range checks in ValidDataModel run only while this
        /// is non-null.
        /// </summary>
        private SerialPLCConfig _selectedSerialPlcConfig;
        /// <summary>
        /// Filled by ValidDataModel; empty means the last check passed or no check has failed yet.
        /// </summary>
        private string _modelValidMessage = string.Empty;
        /// <summary>
        /// Bounds shown to the user; 0 and 65535 apply only until a PLC config supplies its own
        /// MinStation and MaxStation.
        /// </summary>
        private int _minStation = 0;
        private int _maxStation = 65535;

        /// <summary>
        /// These two flags make the reassignment in StationNoType and ServiceStationNoType happen
        /// only the first time Variable is chosen for this view-model.
        /// </summary>
        private bool firstSelectUseAddr = true;
        private bool firstSelectServiceUseAddr = true;
        #endregion

        #region property

        public string CurrentDeviceAlias
        {
            get
            {
                // Concatenates the localized prefix with the next free "DeviceN" name; if the
                // model has no Parent, GetDeviceAlias returns null and only the prefix remains.
                return StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}") + GetDeviceAlias();
            }
        }

        /// <summary>
        /// 是否使用服务站号
        /// </summary>
        public bool UseServiceAddressStation
        {
            get
            {
                return this._dataModel.UseServiceAddressStation;
            }
            set
            {
                // The four notifications cover both display forms of the same flag, a Visibility
                // and a bool, for the service station and its default-station counterpart.
                this._dataModel.UseServiceAddressStation = value;
                this.NotifyOfPropertyChange("ServiceAddressVisibility");
                this.NotifyOfPropertyChange("DefaultServiceAddressVisibility");
                this.NotifyOfPropertyChange("IsServiceAddressVisible");
                this.NotifyOfPropertyChange("IsDefaultServiceAddressVisible");
            }
        }

        /// <summary>
        /// 服务站号可见性
        /// </summary>
        public Visibility ServiceAddressVisibility
        {
            get
            {
                // Hidden rather than Collapsed, so the control keeps its layout space and the form
                // does not shift when the flag flips.
                if (!UseServiceAddressStation)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 服务站号是否可见
        /// </summary>
        public Boolean IsServiceAddressVisible
        {
            get { return this.UseServiceAddressStation; }
        }

        /// <summary>
        /// 默认站号可见性
        /// </summary>
        public Visibility DefaultServiceAddressVisibility
        {
            get
            {
                // Exact inverse of ServiceAddressVisibility, so only one of the address field and
                // the constant-station field is shown at a time.
                if (!UseServiceAddressStation)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// 默认站号是否可见
        /// </summary>
        public Boolean IsDefaultServiceAddressVisible
        {
            get { return !this.UseServiceAddressStation; }
        }

        /// <summary>
        /// 是否使用地址站号
        /// </summary>
        public bool UseAddressStation
        {
            get
            {
                return this._dataModel.UseAddressStation;
            }
            set
            {
                // Mirrors UseServiceAddressStation: it writes the model and raises notifications
                // for the visibility pair that depends on it.
                this._dataModel.UseAddressStation = value;
                this.NotifyOfPropertyChange("AddressVisibility");
                this.NotifyOfPropertyChange("DefaultAddressVisibility");
                this.NotifyOfPropertyChange("IsAddressVisible");
                this.NotifyOfPropertyChange("IsDefaultAddressVisible");
            }
        }

        /// <summary>
        /// 地址站号可见性
        /// </summary>
        public Visibility AddressVisibility
        {
            get
            {
                if (!UseAddressStation)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 地址站号是否可见
        /// </summary>
        public Boolean IsAddressVisible
        {
            get { return this.UseAddressStation; }
        }

        /// <summary>
        /// 默认站号可见性
        /// </summary>
        public Visibility DefaultAddressVisibility
        {
            get
            {
                // Exact inverse of AddressVisibility: the constant default-station field shows
                // only when no address station is used.
                if (!UseAddressStation)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// 默认站号是否可见
        /// </summary>
        public Boolean IsDefaultAddressVisible
        {
            get { return !this.UseAddressStation; }
        }

        
        /// <summary>
        /// 模式
        /// </summary>
        public bool IsMaster
        {
            get
            {
                // Any mode other than Master reads as false.
                return this._dataModel.Mode == ModeType.Master;
            }
            set
            {
                if (value)//设置主
                {
                    // The slave branch of IsSlaveChecked fills the alias with the localized
                    // Service text; switching back to master clears that placeholder so a real
                    // alias can be entered or generated.
                    if (_dataModel.DeviceAlias == StringParser.Parse("${res:FenviDor.HMIWizard.Service}"))
                    {
                        _dataModel.DeviceAlias = string.Empty;
                        NotifyOfPropertyChange("DeviceAlias");
                    }
                    this._dataModel.Mode = ModeType.Master;
                    // Choosing master always marks the port as used, so the refresh block below
                    // always runs on this branch.
                    _dataModel.IsUsed = true;
                }
                else
                {
                    this._dataModel.Mode = ModeType.Slave;
                }
                if (_dataModel.IsUsed)
                {
                    this.NotifyOfPropertyChange("SerialMasterPLCConfigs");
                    // The PLC list changes with the mode, so the first entry is reselected; this
                    // needs _view, which GetView creates.
                    this._view.comboBoxDeviceType.SelectedIndex = 0;
                }
                this.NotifyOfPropertyChange("DataModel");
                this.NotifyOfPropertyChange("CurrentDeviceAlias");
                // Revalidates, because alias uniqueness is checked only for non-slave ports.
                CauseModelChanged();
            }
        }

        /// <summary>
        /// 是否使用配置
        /// </summary>
        public bool IsUsed
        {
            get
            {
                // Inverted on purpose: the bound value is true when the port is not used, and the
                // setter negates it back before storing.
                return !this.DataModel.IsUsed;
            }
            set
            {
                this._dataModel.IsUsed = !value;
                // Only a port that has become used needs the PLC list refreshed and the first
                // device type reselected.
                if (_dataModel.IsUsed)
                {
                    this.NotifyOfPropertyChange("SerialMasterPLCConfigs");
                    this._view.comboBoxDeviceType.SelectedIndex = 0;
                }
                this.NotifyOfPropertyChange("IsUsed");
                this.NotifyOfPropertyChange("DataModel");
                this.NotifyOfPropertyChange("CurrentDeviceAlias");
            }
        }

        /// <summary>
        /// 通讯口连接信息实体
        /// </summary>
        public PortInfo DataModel
        {
            get
            {
                return this._dataModel;
            }
            set
            {
                // Replacing the model changes everything derived from it, so the notifications
                // below make the communication types, IsUseComSetting and the alias rebind.
                this._dataModel = value;
                this.NotifyOfPropertyChange("DataModel");

                this.NotifyOfPropertyChange("CommunicationTypeNames");
                this.NotifyOfPropertyChange("IsUseComSetting");
                this.NotifyOfPropertyChange("DeviceAlias");
            }
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public String DeviceAlias
        {
            get
            {
                return this._dataModel.DeviceAlias;
            }
            set
            {
                this._dataModel.DeviceAlias = value;
                // The alias is stored even when invalid, but an invalid alias stops here without
                // raising DataModelChanged; ModelValidMessage then holds the reason.
                if (!ValidDataModel())
                    return;
                CauseModelChanged();
                this.NotifyOfPropertyChange("DataModel");
            }
        }

        /// <summary>
        /// 设置通讯方式
        /// </summary>
        public string SelectedCommunicationType
        {
            set
            {
                if (value != null)
                {
                    // The dictionary indexer throws KeyNotFoundException for a name not added by
                    // the last CommunicationTypeNames read, so the value must come from that list.
                    this.DataModel.WorkMode = this._communicationTypeNameDict[value];
                }
            }
        }

        /// <summary>
        /// 校验类型
        /// </summary>
        public string SelectedParityType
        {
            set
            {
                // Matches the localized names given by ParityTypeNames; a value that matches none
                // leaves ParityType unchanged.
                if (value == StringParser.Parse("${res:FenviDor.HMIWizard.Odd}"))
                {
                    this.DataModel.ParityType = ParityType.Odd;
                }
                else if (value == StringParser.Parse("${res:FenviDor.HMIWizard.Even}"))
                {
                    this.DataModel.ParityType = ParityType.Even;
                }
                else if (value == StringParser.Parse("${res:FenviDor.HMIWizard.None}"))
                {
                    this.DataModel.ParityType = ParityType.None;
                }
            }
        }

        /// <summary>
        /// 根据选择的PLC厂家和PLC类型来获取相关的通讯口设置参数
        /// </summary>
        public SerialPLCConfig SelectedSerialPLCConfig
        {
            set
            {
                _selectedSerialPlcConfig = value;
                // Cleared first so that a null selection leaves no stale defaults for
                // SetDefaultComSettings or the advanced dialog.
                _defaultSetting = null;
                if (null != value)
                {
                    _defaultSetting = value.SerialSetting;
                    this.DataModel.PLCID = value.ID;
                    this.DataModel.PLCName = value.Name;
                    // Raises each station value to at least MinStation; for example DefaultStation
                    // 0 with MinStation 1 stores 1, while DefaultStation 5 stays 5.
                    this.DataModel.BoradCastNO = value.BroadCastNo >= value.MinStation ? value.BroadCastNo : value.MinStation;
                    this.DataModel.DefaultStation = value.DefaultStation >= value.MinStation ? value.DefaultStation : value.MinStation;
                    // The service station starts from the same clamped default station as
                    // DefaultStation.
                    this.DataModel.ServiceStation = value.DefaultStation >= value.MinStation ? value.DefaultStation : value.MinStation;
                    this.MinStation = value.MinStation;
                    this.MaxStation = value.MaxStation;
                    this.DataModel.Baud = _defaultSetting.Baud;
                    this.DataModel.BitsBrokeInterval = _defaultSetting.BitsBrokeInterval;
                    this.DataModel.DataBits = _defaultSetting.DataBits;
                    this.DataModel.PacketMaxBit = _defaultSetting.PacketMaxBit;
                    this.DataModel.PacketMaxWord = _defaultSetting.PacketMaxWord;
                    this.DataModel.ParityType = _defaultSetting.ParityType;
                    this.DataModel.PLCResponceTimeout = _defaultSetting.PLCResponceTimeout;
                    this.DataModel.ProtocolTimeout1 = _defaultSetting.ProtocolTimeout1;
                    this.DataModel.ProtocolTimeout2 = _defaultSetting.ProtocolTimeout2;
                    this.DataModel.StopBits = _defaultSetting.StopBits;
                    this.DataModel.WordsBrokeInterval = _defaultSetting.WordsBrokeInterval;
                    this.DataModel.WorkMode = _defaultSetting.WorkMode;
                    this.DataModel.CommunicationInterval = _defaultSetting.CommunicationInterval;
                    // int.Parse throws if the setting is missing or not numeric, so these settings
                    // must hold integers.
                    DataModel.ErrorMessgeDisplayTime = int.Parse(_settingsHelper.GetApplicationSettingValue("ErrorMessgeDisplayTime"));
                    DataModel.RetryTimes = int.Parse(_settingsHelper.GetApplicationSettingValue("RetryTimes"));
                    // Case-insensitive: "Retry" or "RETRY" gives RetryType.Retry, and any other
                    // text gives RetryType.Cut.
                    DataModel.RetryType = "retry" == _settingsHelper.GetApplicationSettingValue("RetryType").ToLower() ? RetryType.Retry : RetryType.Cut;
                    DataModel.HasShiftStartAddress = _defaultSetting.HasShiftStartAddress;
                    DataModel.BaseAddressNo = _defaultSetting.BaseAddressNo;
                    // Must come after _selectedSerialPlcConfig is assigned above, because it reads
                    // that field.
                    InitWordOrderByManufacture();
                    // Runs after _defaultSetting is set so the combo boxes show the new PLC's
                    // defaults.
                    SetDefaultComSettings();
                    this.NotifyOfPropertyChange("DataModel");
                    // The supported-PLC list is rebuilt from scratch each time, one TextBlock per
                    // name.
                    _view.stackPanelSupportPlcs.Children.Clear();
                    foreach (var item in value.SupportPLCs)
                    {
                        var textBlock = new TextBlock();
                        textBlock.Text = item;
                        _view.stackPanelSupportPlcs.Children.Add(textBlock);
                    }

                    // Reached only for a non-null config; a null selection changes no model values
                    // and raises no event.
                    CauseModelChanged();
                }
            }
        }

        private void InitWordOrderByManufacture()
        {
            // Copies the word, double-word and float byte orders from the selected PLC's serial
            // settings; with no selection the model keeps its current orders.
            var serialSetting = _selectedSerialPlcConfig?.SerialSetting;
            if (serialSetting != null)
            {
                DataModel.WordOrder = serialSetting.WordOrder;
                DataModel.DWordOrder = serialSetting.DWordOrder;
                DataModel.FloatOrder = serialSetting.FloatOrder;
            }
        }

        /// <summary>
        /// 最大站
        /// </summary>
        public int MaxStation
        {
            get { return _maxStation; }
            // Set from the selected PLC config; the range checks in ValidDataModel use the
            // config's own MaxStation, not this property.
            set { _maxStation = value; NotifyOfPropertyChange(() => MaxStation); }
        }

        /// <summary>
        /// 最小站
        /// </summary>
        public int MinStation
        {
            get { return _minStation; }
            set { _minStation = value; NotifyOfPropertyChange(() => MinStation); }
        }



        /// <summary>
        /// PLC厂家
        /// 主站
        /// </summary>
        public ManufacturerConfig SelectedManufacturer
        {
            get { return _selectedManufacturer; }
            set
            {
                _selectedManufacturer = value;
                // A new manufacturer changes the master PLC list, so it is re-read and the first
                // PLC type is selected.
                this.NotifyOfPropertyChange("SerialMasterPLCConfigs");
                //PLC类型选中第一条
                this._view.comboBoxDeviceType.SelectedIndex = 0;
            }
        }

        public ManufacturerCategory SerialCategory
        {
            get
            {
                return ManufacturerCategory.SerialCategory;
            }
        }

        /// <summary>
        /// Hmi通讯口配置
        /// </summary>
        public HMIConfig CurrentHmiConfig { get; set; }

        /// <summary>
        /// 设置通讯方式选项
        /// </summary>
        public string[] CommunicationTypeNames
        {
            get
            {
                // Rebuilt on every read, so IsUseComSetting and SelectedCommunicationType reflect
                // the port named by the model at the time of the last read.
                _communicationTypeNameDict.Clear();
                if (this._dataModel != null)
                {
                    List<string> list = new List<string>();
                    foreach (CommunicationType comType in this.GetPortConfig(this._dataModel.PortName).CommunicationTypes)
                    {
                        String s = Enum.GetName(typeof(CommunicationType), comType);
                        // Enum names cannot hold hyphens, so underscores become hyphens for
                        // display, and the dictionary maps the display form back to the enum
                        // value.
                        s = s.Replace("_", "-");
                        this._communicationTypeNameDict.Add(s, comType);
                        list.Add(s);
                    }
                    // Raised here because IsUseComSetting depends on the dictionary this getter
                    // has just filled.
                    this.NotifyOfPropertyChange("IsUseComSetting");
                    return list.ToArray();
                }
                // A null model gives no list and leaves the dictionary empty, so IsUseComSetting
                // reads false.
                return null;
            }
        }

        /// <summary>
        /// 是否使用通讯口
        /// </summary>
        public Boolean IsUseComSetting
        {
            get
            {
                // True only after CommunicationTypeNames has found at least one communication type
                // for this port.
                return _communicationTypeNameDict.Count > 0;
            }
        }

        /// <summary>
        /// 校验类型
        /// </summary>
        public List<string> ParityTypeNames
        {
            get
            {
                // The order None, Odd, Even sets the order in the parity combo box; the text must
                // match what SelectedParityType and SetDefaultComSettings compare against.
                return new List<string>()
                               {
                                    StringParser.Parse("${res:FenviDor.HMIWizard.None}"),
                                 StringParser.Parse("${res:FenviDor.HMIWizard.Odd}"),
                                 StringParser.Parse("${res:FenviDor.HMIWizard.Even}")
                               };
            }
        }

        /// <summary>
        /// 根据选择的厂家，返回可选的通讯口配置
        /// </summary>
        public Collection<SerialPLCConfig> SerialMasterPLCConfigs
        {
            get
            {

                Collection<SerialPLCConfig> serialPLCConfigCollection = null;
                //主机
                if (IsMaster)
                {
                    if (null != _selectedManufacturer)
                    {
                        // Manufacturers are matched by Name, not by reference; with no match, or
                        // no manufacturer selected, the result is null.
                        foreach (var item in PLCConfigManager.SerialMasterPLCConfigs)
                        {
                            if (item.Key.Name == _selectedManufacturer.Name)
                            {
                                serialPLCConfigCollection = item.Value;
                                break;
                            }
                        }
                    }
                    return serialPLCConfigCollection;
                }
                else //从机
                {
                    // Slave mode offers the slave configs whatever manufacturer is selected.
                    return PLCConfigManager.SerialSlavePLCConfigs;
                }
            }
        }

        /// <summary>
        /// 设置波特率
        /// </summary>
        public List<int> BaudNames
        {
            get
            {
                // Fixed choices for the baud combo box; SetDefaultComSettings selects the default
                // baud by value, so a default that is not in this list selects nothing.
                return new List<int>
                                       {
                                           110,
                                           300,
                                           600,
                                           1200,
                                           2400,
                                           4800,
                                           9600,
                                           14400,
                                           19200,
                                           38400,
                                           56000,
                                           57600,
                                           115200,
                                           187500
                                       };
            }
        }

        /// <summary>
        ///设置数据位长度
        /// </summary>
        public List<int> DataBitNames
        {
            get
            {
                return new List<int>() { 7, 8 };
            }
        }

        /// <summary>
        /// 设置停止位长度
        /// </summary>
        public List<int> StopBitNames
        {
            get
            {
                return new List<int>() { 1, 2 };
            }
        }

        /// <summary>
        /// 选择主站或者服务站
        /// </summary>
        public bool IsSlaveChecked
        {
            set
            {
                if (value) //从
                {
                    // The text box and the model are both set, so the Service alias shows even
                    // before any binding refresh.
                    _view.textBoxDeviceDeviceAlias.Text = StringParser.Parse("${res:FenviDor.HMIWizard.Service}");
                    _dataModel.DeviceAlias = StringParser.Parse("${res:FenviDor.HMIWizard.Service}");
                    this._dataModel.Mode = ModeType.Slave;
                    NotifyOfPropertyChange("DeviceAlias");
                    // A slave port is always marked used.
                    _dataModel.IsUsed = true;
                }
                else
                {
                    this._dataModel.Mode = ModeType.Master;
                }
                if (_dataModel.IsUsed)
                {
                    this.NotifyOfPropertyChange("SerialMasterPLCConfigs");
                    this._view.comboBoxDeviceType.SelectedIndex = 0;
                    // Unlike IsMaster, this path also reapplies the default serial settings to the
                    // combo boxes.
                    this.SetDefaultComSettings();
                }
                this.NotifyOfPropertyChange("DataModel");
                this.NotifyOfPropertyChange("CurrentDeviceAlias");
                CauseModelChanged();
            }
        }

        /// <summary>
        /// PLC站号类型
        /// </summary>
        public StationNoType StationNoType
        {
            get
            {
                return DataModel.UseAddressStation ? StationNoType.Variable : StationNoType.Constant;
            }
            set
            {
                // Variable maps to an address-based station and Constant to the fixed
                // DefaultStation.
                DataModel.UseAddressStation = value == StationNoType.Variable;
                if (DataModel.UseAddressStation && firstSelectUseAddr)
                {
                    firstSelectUseAddr = false;
                    AddressInfo temp = DataModel.AddressStation;
                    // Assigning null and then the same instance gives the model's AddressStation
                    // setter two changes while keeping the object; the flag limits this to the
                    // first switch to Variable.
                    DataModel.AddressStation = null;
                    DataModel.AddressStation = temp;
                }
            }
        }

        /// <summary>
        /// 服务站号类型
        /// </summary>
        public StationNoType ServiceStationNoType
        {
            get
            {
                return DataModel.UseServiceAddressStation ? StationNoType.Variable : StationNoType.Constant;
            }
            set
            {
                // Same mapping as StationNoType, applied to the service station flag.
                DataModel.UseServiceAddressStation = value == StationNoType.Variable;
                if (DataModel.UseServiceAddressStation && firstSelectServiceUseAddr)
                {
                    firstSelectServiceUseAddr = false;
                    AddressInfo temp = DataModel.ServiceAddressStation;
                    // Same one-time null-then-restore reassignment as in StationNoType, done for
                    // ServiceAddressStation.
                    DataModel.ServiceAddressStation = null;
                    DataModel.ServiceAddressStation = temp;

                }
            }
        }
        #endregion

        #region interface
        /// <summary>
        /// When true, ValidDataModel passes without running any check.
        /// </summary>
        public bool IsCancelWizard { get; set; }

        public IConfigViewModel ParentViewModel { get; set; }

        public string ModelValidMessage
        {
            // Read-only; only ValidDataModel writes the backing field.
            get { return _modelValidMessage; }
        }

        /// <summary>
        /// 根据comSetting情况获取默认配置值
        /// </summary>
        public void SetDefaultComSettings()
        {
            // Does nothing until the communication combo box has items and a PLC default exists,
            // so calls before a PLC is chosen are harmless.
            if (this._view.comboBoxCommunicationType.Items != null && this._view.comboBoxCommunicationType.Items.Count > 0 && _defaultSetting != null)
            {
                // Converts the default WorkMode into the same hyphenated display name used as the
                // dictionary key; if this port does not offer it, the first option is chosen.
                String s = Enum.GetName(typeof(CommunicationType), _defaultSetting.WorkMode).Replace("_", "-");
                if (this._communicationTypeNameDict.ContainsKey(s))
                {
                    this._view.comboBoxCommunicationType.SelectedValue = s;
                }
                else
                {
                    this._view.comboBoxCommunicationType.SelectedIndex = 0;
                }
                this._view.comboBoxBaud.SelectedItem = this._defaultSetting.Baud;
                this._view.comboBoxDataBit.SelectedItem = this._defaultSetting.DataBits;
                this._view.comboBoxStopBit.SelectedItem = this._defaultSetting.StopBits;
                // The parity enum name is lowercased to pick the matching localized item; a name
                // other than odd, even or none leaves the selection as it was.
                String comBoxParityTypeName = Enum.GetName(typeof(ParityType), this._defaultSetting.ParityType).ToLower();
                switch (comBoxParityTypeName)
                {
                    case "odd":
                        this._view.comboBoxParityType.SelectedItem = StringParser.Parse("${res:FenviDor.HMIWizard.Odd}");
                        break;
                    case "even":
                        this._view.comboBoxParityType.SelectedItem = StringParser.Parse("${res:FenviDor.HMIWizard.Even}");
                        break;
                    case "none":
                        this._view.comboBoxParityType.SelectedItem = StringParser.Parse("${res:FenviDor.HMIWizard.None}");
                        break;
                }
            }
        }

        /// <summary>
        /// 高级设置
        /// </summary>
        public void ComAdvanceSetting()
        {
            var wm = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            // A used master port passes the BigEndian value of its PLC's first register, cast to
            // int; any other port passes 0. First() throws if the config lists no registers.
            var plcConfig = _dataModel.IsUsed && _dataModel.Mode == ModeType.Master ? (int)_selectedSerialPlcConfig.Registers.First().BigEndian : 0;
            ComAdvanceSettingViewModel vm =new ComAdvanceSettingViewModel(_dataModel,true, plcConfig);


            // The dialog receives the PLC defaults as well as the live model.
            vm.DefaultSetting = _defaultSetting;
            wm.ShowDialog(vm);
            // ShowDialog blocks until the dialog closes, so the model is refreshed only after the
            // user has left the advanced settings.
            this.NotifyOfPropertyChange("DataModel");
        }

        /// <summary>
        /// 获取视图
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override object GetView(object context = null)
        {
            if (null == this._view)
            {
                this._view = new ComSettingView();
                // Binds once, when the view is first created; later calls return the same
                // instance.
                ViewModelBinder.Bind(this, this._view, null);
            }
            return this._view;
        }

        /// <summary>
        /// 视图加载
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Each handler is removed before being added, so a view loaded more than once still
            // calls each handler only once.
            this._view.IsVisibleChanged -= new System.Windows.DependencyPropertyChangedEventHandler(this._view_IsVisibleChanged);
            this._view.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(this._view_IsVisibleChanged);
            this._view.Unloaded -= _view_Unloaded;
            this._view.Unloaded += _view_Unloaded;
            // Ordering matters: defaults are applied, then the first manufacturer is selected,
            // then the alias is cleared so a fresh name can be generated when the view is hidden.
            this.SetDefaultComSettings();
            _view.comboBoxManufacturer.SelectedIndex = 0;
            this.DataModel.DeviceAlias = string.Empty;
            // Both address objects get local device info from the owning project, which needs the
            // full Parent chain to exist already.
            this.DataModel.AddressStation.LocalDeviceInfo = GetLocalDeviceInfo();
            this.DataModel.ServiceAddressStation.LocalDeviceInfo = GetLocalDeviceInfo();
            this.DataModel.PropertyChanged -= DataModel_PropertyChanged;
            this.DataModel.PropertyChanged += DataModel_PropertyChanged;
            NotifyOfPropertyChange("DeviceAlias");
        }

        private void DataModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsUsed")
            {
                // Negating the model value through the inverted IsUsed property writes back the
                // same model value, and on the way it raises the view notifications and reselects
                // the device type when the port is used.
                IsUsed = !DataModel.IsUsed;
                NotifyOfPropertyChange("IsUsed");
            }
        }

        /// <summary>
        /// 获取本机设备信息
        /// </summary>
        /// <returns></returns>
        private AddressDeviceInfo GetLocalDeviceInfo()
        {
            var addressDeviceManager = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>();
            // The true argument is passed through to the address device manager unchanged.
            return addressDeviceManager.GetLocalDeviceInfoFromHMIProjectInfo(GetHMIProjectInfo(), true);
        }

        private HMIProjectInfo GetHMIProjectInfo()
        {
            // Walks PortInfo to PortCollection to LocalConnectionInfo to HMIProjectInfo; if the
            // first link is not a PortCollection, pc is null and the next line throws.
            PortCollection pc = this.DataModel.Parent as PortCollection;
            LocalConnectionInfo li = pc.Parent as LocalConnectionInfo;
            return li.Parent as HMIProjectInfo;
        }

        private void _view_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the page is hidden, for example when the wizard moves on, so the user
            // can leave the alias empty and get a generated one.
            if (!(bool)e.NewValue)
            {
                NotifyOfPropertyChange("CurrentDeviceAlias");
                // Only used ports get an automatic alias; an alias the user typed is kept.
                if (DataModel.IsUsed && string.IsNullOrEmpty(DataModel.DeviceAlias))
                {
                    _dataModel.DeviceAlias = this.GetDeviceAlias();
                    this.NotifyOfPropertyChange("DataModel");
                    this.NotifyOfPropertyChange("DeviceAlias");
                    CauseModelChanged();
                }
            }
        }

        void _view_Unloaded(object sender, RoutedEventArgs e)
        {
            // ValidDataModel notifies the parent itself for station errors but not for a duplicate
            // alias, so this call makes sure the parent hears of any failure when the view
            // unloads.
            if (!ValidDataModel())
            {
                ParentViewModel.ActionChangedEventInvoked(_dataModel, ActionType.SELECT);
                CauseModelChanged();
            }
        }

        /// <summary>
        /// 获取PLC通讯口配置
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        private PortConfig GetPortConfig(String portName)
        {
            PortConfig result = null;
            // Returns the first port config whose DeviceName equals the port name, or null if none
            // matches.
            foreach (var item in this.CurrentHmiConfig.Ports)
            {
                if (item.DeviceName == portName)
                {
                    return item;
                }
            }
            return result;
        }

        /// <summary>
        /// 构造Device的别名，相邻配置的不同
        /// </summary>
        /// <returns></returns>
        private string GetDeviceAlias()
        {
            if (this._dataModel.Parent != null)
            {
                List<String> deviceAliasList = new List<string>();
                HMIProjectInfo hmiProjectInfo = GetHMIProjectInfo();
                // Gathers distinct non-empty aliases from the Ethernet HMI, Ethernet PLC and
                // Internet PLC lists, and from used serial ports.
                foreach (var item in hmiProjectInfo.EthernetConnectionInfo.EthernetHMIInfos)
                {
                    if (!string.IsNullOrEmpty(item.DeviceAlias) && !deviceAliasList.Contains(item.DeviceAlias))
                    {
                        deviceAliasList.Add(item.DeviceAlias);
                    }
                }
                foreach (var item in hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos)
                {
                    if (!string.IsNullOrEmpty(item.DeviceAlias) && !deviceAliasList.Contains(item.DeviceAlias))
                    {
                        deviceAliasList.Add(item.DeviceAlias);
                    }
                }
                foreach (var item in hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos)
                {
                    if (!string.IsNullOrEmpty(item.DeviceAlias) && !deviceAliasList.Contains(item.DeviceAlias))
                    {
                        deviceAliasList.Add(item.DeviceAlias);
                    }
                }
                foreach (var item in hmiProjectInfo.LocalConnectionInfo.PortInfos)
                {
                    if (item.IsUsed && !string.IsNullOrEmpty(item.DeviceAlias) && !deviceAliasList.Contains(item.DeviceAlias))
                    {
                        deviceAliasList.Add(item.DeviceAlias);
                    }
                }
                int maxNum = 0;
                for (int i = 0; i < deviceAliasList.Count; i++)
                {
                    // The text after the first six characters is parsed as a number; for example
                    // "Device3" and "Device7" give 3 and 7, so "Device8" is returned.
                    if (deviceAliasList[i].ToLower().Contains("device") && deviceAliasList[i].Length > 6)
                    {
                        string numStr = deviceAliasList[i].Substring(6);
                        int num = -1;
                        // TryParse sets num to 0 when the text is not a number, as with
                        // "MyDevice2", whose tail "e2" parses to nothing, so such aliases leave
                        // maxNum unchanged.
                        int.TryParse(numStr, out num);
                        if (num > maxNum)
                        {
                            maxNum = num;
                        }
                    }
                }

                // With no matching aliases maxNum stays 0, so the first generated name is
                // "Device1".
                return "Device" + (maxNum + 1);
            }
            return null;
        }

        private bool CheckDeviceAliasIsExist(string deviceAlias)
        {
            HMIProjectInfo hmiProjectInfo = GetHMIProjectInfo();
            if (null != hmiProjectInfo)
            {
                // Every Ethernet and Internet device counts, used or not; the comparison is exact
                // and case-sensitive.
                if (hmiProjectInfo.EthernetConnectionInfo.EthernetHMIInfos.Count(t => t.DeviceAlias == deviceAlias) > 0)
                {
                    return true;
                }
                if (hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.Count(t => t.DeviceAlias == deviceAlias) > 0)
                {
                    return true;
                }
                if (hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.Count(t => t.DeviceAlias == deviceAlias) > 0)
                {
                    return true;
                }
                foreach (var portInfo in hmiProjectInfo.LocalConnectionInfo.PortInfos)
                {
                    // Among serial ports, a clash counts only between two used, non-slave ports
                    // other than this one, so several slave ports may share the Service alias.
                    if (!portInfo.Equals(_dataModel) && ModeType.Slave != _dataModel.Mode && ModeType.Slave != portInfo.Mode && portInfo.IsUsed && portInfo.DeviceAlias == deviceAlias)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        #region

        public event DataModelChnagedEventHandler DataModelChanged
        {
            add { _modelChnaged += value; }
            remove { _modelChnaged -= value; }
        }

        public bool ValidDataModel()
        {
            // A cancelled wizard skips validation, leaving the last message untouched.
            if (IsCancelWizard)
                return true;
            _modelValidMessage = string.Empty;
            if (null != _selectedSerialPlcConfig)
            {
                _modelValidMessage = string.Empty;
                if (!UseServiceAddressStation)
                {
                    // The station that is not address-based must lie within the config's
                    // MinStation to MaxStation range, inclusive; with a range 1 to 31, a station
                    // of 0 or 32 fails.
                    if (_dataModel.ServiceStation < _selectedSerialPlcConfig.MinStation || _dataModel.ServiceStation > _selectedSerialPlcConfig.MaxStation)
                    {
                        _modelValidMessage = string.Format(StringParser.Parse("${res:FenviDor.HMIWizard.ServiceStationMustRight}"),
                            _selectedSerialPlcConfig.MinStation, _selectedSerialPlcConfig.MaxStation);
                        // Each failing station check notifies the parent with SELECT before
                        // returning, so the parent can bring this port forward.
                        ParentViewModel.ActionChangedEventInvoked(_dataModel, ActionType.SELECT);
                        return false;
                    }
                }
                if (!UseAddressStation)
                {
                    if (_dataModel.DefaultStation < _selectedSerialPlcConfig.MinStation || _dataModel.DefaultStation > _selectedSerialPlcConfig.MaxStation)
                    {
                        _modelValidMessage = string.Format(StringParser.Parse("${res:FenviDor.HMIWizard.DefaultStationMustRight}"),
                            _selectedSerialPlcConfig.MinStation, _selectedSerialPlcConfig.MaxStation);
                        ParentViewModel.ActionChangedEventInvoked(_dataModel, ActionType.SELECT);
                        return false;
                    }
                }
                // The broadcast number is checked against the same range, but only when broadcast
                // is enabled.
                if (DataModel.UseBroadCast)
                {
                    if (_dataModel.BoradCastNO < _selectedSerialPlcConfig.MinStation || _dataModel.BoradCastNO > _selectedSerialPlcConfig.MaxStation)
                    {
                        _modelValidMessage = string.Format(StringParser.Parse("${res:FenviDor.HMIWizard.BoradCastNOStationMustRight}"),
                            _selectedSerialPlcConfig.MinStation, _selectedSerialPlcConfig.MaxStation);
                        ParentViewModel.ActionChangedEventInvoked(_dataModel, ActionType.SELECT);
                        return false;
                    }
                }
            }
            // Alias uniqueness is checked even with no PLC config selected, but only for a used,
            // non-slave port with a non-empty alias.
            if (_dataModel.IsUsed && _dataModel.Mode != ModeType.Slave && !string.IsNullOrEmpty(_dataModel.DeviceAlias))
            {
                if (CheckDeviceAliasIsExist(_dataModel.DeviceAlias))
                {
                    // Unlike the station checks, a duplicate alias does not notify the parent
                    // here.
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.DeviceAliasCanNotBeRepeat}");
                    return false;
                }
            }
            return true;
        }

        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {
            // Whatever the arguments, the only effect is to refresh the generated alias shown in
            // CurrentDeviceAlias.
            this.NotifyOfPropertyChange("CurrentDeviceAlias");
        }
        #endregion

        /// <summary>
        /// Private backing delegate for the DataModelChanged event, raised only from
        /// CauseModelChanged.
        /// </summary>
        event DataModelChnagedEventHandler _modelChnaged;

        private void CauseModelChanged()
        {
            // The result is ignored: subscribers are notified even when validation fails, and
            // ModelValidMessage tells them why.
            ValidDataModel();
            if (_modelChnaged != null)
                _modelChnaged(this, null);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Handlers are removed before being added, so repeated activation does not stack
            // subscriptions on the two address objects.
            DataModel.AddressStation.PropertyChanged -= AddressStation_PropertyChanged;
            DataModel.ServiceAddressStation.PropertyChanged -= ServiceAddressStation_PropertyChanged;
            DataModel.AddressStation.PropertyChanged += AddressStation_PropertyChanged;
            DataModel.ServiceAddressStation.PropertyChanged += ServiceAddressStation_PropertyChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Detaches on deactivation so address changes made while the page is inactive do not
            // trigger rule checks from this view-model.
            DataModel.AddressStation.PropertyChanged -= AddressStation_PropertyChanged;
            DataModel.ServiceAddressStation.PropertyChanged -= ServiceAddressStation_PropertyChanged;
        }

        void ServiceAddressStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on either address object reruns the model's rules, whichever
            // property changed.
            DataModel.CheckRules();
        }

        void AddressStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataModel.CheckRules();
        }
    }
}
