/*
 * Lists MQTT monitor points read from the database, together with internal variables, time formats
 * and combination types, and lets the user filter, pick, add, copy, edit, delete, import and
 * export them. GetPointInternalVariableData fills the three side collections, and GetPoint reads
 * every point row into MonitorPointInfo and keeps the full set in CacheMonitorPoint. RefreshData
 * rebuilds the visible list from that cache using Device, Register, Information and GroupName.
 * After any database change the code reloads, rebuilds the device list, and sets Device and
 * Register to throwaway values and back so that their setters run the filter again. The chosen row
 * or variable becomes SelectedMqttTagInfo, which SelectExitOk and InternalOk pass to a follow-up
 * dialog before closing with a true result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq;
using Microsoft.Win32;
using Newtonsoft.Json;
using Torvoto;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls.ImportMqttAddress;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// A Caliburn.Micro screen. Every add, edit or copy it starts opens
    /// AddUpdateMqttMonitorPointViewModel with a fresh MqttAddressMonitorPointInfo, and the list
    /// itself holds MqttAddressMonitorPointInfoModel rows.
    /// </summary>
    public class MqttAddressMonitorPointViewModel : ScreenBase<MqttAddressMonitorPointInfo>
    {
        /// <summary>
        /// Like the other visibility properties below, this holds the name of a Visibility value
        /// ("Visible" or "Collapsed") as a string, not the enum itself.
        /// </summary>
        private string _isEnabledVisibility;
        /// <summary>
        /// When true, SelectExitOk and InternalOk open MqttLibraryBitWordViewModel before closing.
        /// When false, SelectExitOk closes at once and InternalOk does nothing.
        /// </summary>
        public bool IsMqttLabel = false;
        /// <summary>
        /// 连接ID
        /// </summary>
        private int ConnId;
        /// <summary>
        /// The unfiltered result of the last GetPoint. RefreshData always starts from this list, so
        /// filters never stack across calls. GetPoint assigns the same instance to
        /// MonitorPointInfo, so the two are one object until a filter replaces MonitorPointInfo.
        /// </summary>
        private ObservableCollection<MqttAddressMonitorPointInfoModel> CacheMonitorPoint = new ObservableCollection<MqttAddressMonitorPointInfoModel>();
        /// <summary>
        /// Every selection path replaces this with a new CreateAsChild instance and does not change
        /// the old one, so a reference held elsewhere keeps its values.
        /// </summary>
        private MqttInternalMonitorVariableInfo _selectedMqttTagInfo;
        private MqttAddressMonitorPointInfoModel mqttAddressMonitorPoint;
        /// <summary>
        /// IsTimeFormat and IsComType are read only by CreateView, to choose the starting tab when
        /// IntVariaDisplay is 2.
        /// </summary>
        private bool IsTimeFormat { get; set; }
        private bool IsComType { get; set; }
        /// <summary>
        /// 0 keeps only internal variables whose Function is Publishmonitorin. 1 keeps only
        /// WriteMonitorin. 2 also keeps WriteMonitorin but collapses both the internal and monitor
        /// panels. Any other value keeps every internal variable.
        /// </summary>
        public int IntVariaDisplay { get; set; }
        private AddressInternalVariableInfo _selectedInternalVariable;
        private MqttAddressMonitorPointView _view;
        /// <summary>
        /// While true, GetPoint returns without reading anything. The constructor sets it after the
        /// first load. Each method that writes to the database clears it before reloading.
        /// </summary>
        private bool lockOnlyPoint;

        /// <summary>
        /// singleSelectAndExit 1 shows the select-and-exit control. IsDelVis true collapses
        /// IsEnabledVisibility. time and comtype show the time-format and combination-type tabs.
        /// ConnId and IntVariaDisplay are assigned before the two load calls because both loads
        /// read them.
        /// </summary>
        public MqttAddressMonitorPointViewModel(int intVariaDisplay, int singleSelectAndExit, bool isMqttLabel, int connId, bool IsDelVis, bool time, bool comtype)
        {
            //是否打开时间格式
            IsTimeFormat = time;
            //是否打开组合类型
            IsComType = comtype;
            // GetPointInternalVariableData reads ConnId two lines later, so this assignment has to
            // come first.
            ConnId = connId;
            //设备变量显示区分
            IntVariaDisplay = intVariaDisplay;
            //获取特殊变量和时间格式数据
            GetPointInternalVariableData();
            //获取监控点数据
            GetPoint();
            //临时锁
            lockOnlyPoint = true;
            // RefreshDevice inside Init sets Device to Guid.Empty. The field already holds
            // Guid.Empty here, so the Device setter's equality guard returns early and no
            // filtering happens yet.
            Init();
            // The Register setter has no equality guard, so this first assignment always runs
            // RefreshData with the "all" filter. It then runs MonitorPointInfoSelectAll(false),
            // which clears every check and leaves the last row as MqttAddressMonitorPoint.
            Register = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}");
            //特殊变量
            InternalVariableVisibility = Visibility.Collapsed.ToString();
            //监控点
            MonitorPointVariableVisibility = Visibility.Visible.ToString();
            //时间格式
            TimeFormarVisibility = Visibility.Collapsed.ToString();
            //组合类型
            CombinTypeVisibility = Visibility.Collapsed.ToString();
            // Repeats the filter already applied in GetPointInternalVariableData. Applying the
            // same Where predicate to a list that is already filtered leaves it unchanged. For
            // example, with intVariaDisplay 1 only WriteMonitorin rows remain either way.
            if (intVariaDisplay == 0)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.Publishmonitorin).ToObservableCollection();
            }
            else if (intVariaDisplay == 1)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
            }
            else if (intVariaDisplay == 2)
            {
                // In mode 2 both lists are hidden and CreateView opens the time-format or
                // combination-type tab instead.
                InternalVariableVisibility = Visibility.Collapsed.ToString();
                MonitorPointVariableVisibility = Visibility.Collapsed.ToString();
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
                
            }
            if (time)
            {
                TimeFormarVisibility = Visibility.Visible.ToString();
            }
            if (comtype)
            {
                CombinTypeVisibility = Visibility.Visible.ToString();
            }
            DisplayName = StringParser.Parse("${res:iotmqtt.Mqtt.address.library}");
            if (MonitorPointInfo != null)
            {
                MqttAddressMonitorPoint = new MqttAddressMonitorPointInfoModel();
            }
            SingleSelectAndExit = Visibility.Collapsed.ToString();
            // Any value other than 1 keeps the select-and-exit control collapsed.
            if (singleSelectAndExit == 1)
            {
                SingleSelectAndExit = Visibility.Visible.ToString();
            }
            // Selection counts may have changed during construction, so the exit buttons' enabled
            // states are re-announced.
            NotifyOfPropertyChange(() => IsSelectExitOk);
            NotifyOfPropertyChange(() => IsInternalExitOk);
            IsMqttLabel = isMqttLabel;
            //是否显示保存按钮
            IsShowOK = true;
            IsEnabledVisibility = Visibility.Visible.ToString();
            // IsDelVis true hides whatever is bound to IsEnabledVisibility. By default it is
            // visible.
            if (IsDelVis == true)
            {
                IsEnabledVisibility = Visibility.Collapsed.ToString();
            }
            // MonitorImportExportType starts as Cfg, so this assignment changes it to Csv and also
            // raises CanExport.
            ImportExportType = ImportExportType.Csv;
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
            NotifyOfPropertyChange(() => IsSelectBinationType);
            //临时锁
            lockOnlyPoint = false;
        }
        /// <summary>
        /// Notifies on every set, even when the value is unchanged.
        /// </summary>
        public string IsEnabledVisibility
        {
            get
            {
                return _isEnabledVisibility;
            }
            set
            {
                _isEnabledVisibility = value;
                NotifyOfPropertyChange(() => IsEnabledVisibility);
            }
        }
        public MqttInternalMonitorVariableInfo SelectedMqttTagInfo
        {
            get
            {
                return _selectedMqttTagInfo;
            }
            set
            {
                _selectedMqttTagInfo = value;
                NotifyOfPropertyChange(() => SelectedMqttTagInfo);
            }
        }
        /// <summary>
        /// The row currently being acted on. Copy, edit and the edit command read it. Every set
        /// rebuilds SelectedMqttTagInfo as a Monitor entry from the row (TagId, name, data type,
        /// integer and decimal places). Null leaves a blank SelectedMqttTagInfo. It also re-raises
        /// the button states that depend on it.
        /// </summary>
        public MqttAddressMonitorPointInfoModel MqttAddressMonitorPoint
        {
            get
            {
                return mqttAddressMonitorPoint;
            }
            set
            {
                mqttAddressMonitorPoint = value;
                NotifyOfPropertyChange(() => MqttAddressMonitorPoint);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);

                // A new instance is created before filling, so setting null still clears the
                // earlier selection rather than keeping stale values.
                SelectedMqttTagInfo = MqttInternalMonitorVariableInfo.CreateAsChild();

                if (mqttAddressMonitorPoint != null)
                {
                    SelectedMqttTagInfo.TagId = mqttAddressMonitorPoint.TagId.ToString();
                    SelectedMqttTagInfo.MonitorInternalTagType = MqttMonitorInternalTypeInfo.Monitor;
                    SelectedMqttTagInfo.Name = mqttAddressMonitorPoint.Name;
                    SelectedMqttTagInfo.DataTypes = mqttAddressMonitorPoint.DataType;
                    SelectedMqttTagInfo.IntergerPlace = mqttAddressMonitorPoint.IntergerPlace;
                    SelectedMqttTagInfo.DecimalPlace = mqttAddressMonitorPoint.DecimalPlace;
                }
            }
        }
        /// <summary>
        /// Same pattern as MqttAddressMonitorPoint, but for internal variables. Only TagId (from
        /// Id), Name and the Internal type are filled. Data type and places stay at their
        /// CreateAsChild defaults.
        /// </summary>
        public AddressInternalVariableInfo SelectedInternalVariable
        {
            get
            {
                return _selectedInternalVariable;
            }
            set
            {
                _selectedInternalVariable = value;
                NotifyOfPropertyChange(() => SelectedInternalVariable);

                SelectedMqttTagInfo = MqttInternalMonitorVariableInfo.CreateAsChild();

                if (_selectedInternalVariable != null)
                {
                    SelectedMqttTagInfo.TagId = _selectedInternalVariable.Id.ToString();
                    SelectedMqttTagInfo.MonitorInternalTagType = MqttMonitorInternalTypeInfo.Internal;
                    SelectedMqttTagInfo.Name = _selectedInternalVariable.Name;
                }
            }
        }
        /// <summary>
        /// Builds the view and hooks the two filter text boxes. Removing each handler before adding
        /// it keeps one subscription even if CreateView runs more than once.
        /// </summary>
        protected override object CreateView()
        {
            _view = new MqttAddressMonitorPointView();
            _view.Information.TextChanged -= Information_TextChanged;
            _view.Information.TextChanged += Information_TextChanged;
            _view.GroupName.TextChanged -= GroupName_TextChanged;
            _view.GroupName.TextChanged += GroupName_TextChanged;
            // The starting tab is chosen by comparing each tab header's text with the localized
            // resource text. A renamed resource or header therefore leaves the default tab
            // selected. The time format wins when both flags are set.
            foreach (var item in _view.MqttCanKu.Items)
            {
                TabItem tabItem = item as TabItem;
                if (tabItem != null && IntVariaDisplay != -1 && IntVariaDisplay == 2)
                {
                    if (IsTimeFormat)
                    {
                        string timeFormar = DisplayName = StringParser.Parse("${res:iotmqtt.conn_time.format}");
                        if (tabItem.Header.ToString() == timeFormar)
                        {
                            tabItem.IsSelected = true;
                            break;
                        }
                    }
                    else if (IsComType)
                    {
                        string combinType = DisplayName = StringParser.Parse("${res:iotmqtt.data.configuration.Combination.Type}");
                        if (tabItem.Header.ToString() == combinType)
                        {
                            tabItem.IsSelected = true;
                            break;
                        }
                    }
                }
            }
            return _view;
        }

        /// <summary>
        /// Runs on every keystroke in the group box. It copies the text into GroupName, filters
        /// again from the cache, and reapplies the last select-all state to the rows now visible.
        /// </summary>
        private void GroupName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            GroupName = text.Text;
            NotifyOfPropertyChange(() => GroupName);
            RefreshData();
            // Filtering produces a new row list, so the select-all state is reapplied to it. This
            // also moves MqttAddressMonitorPoint to the last visible row.
            MonitorPointInfoSelectAll(_selectAll);
        }


        /// <summary>
        /// Same flow as GroupName_TextChanged, but for the name filter held in Information.
        /// </summary>
        private void Information_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            Information = text.Text;
            NotifyOfPropertyChange(() => Information);
            RefreshData();
            MonitorPointInfoSelectAll(_selectAll);
        }
        #region 监视点
        /// <summary>
        /// True only when exactly one row with a non-zero TagId is checked. For example, two
        /// checked rows give 2 != 1 and so false. A null list gives null != 1, which is also false.
        /// </summary>
        public bool IsDataConfigUpdEnabled
        {
            get
            {
                if (MonitorPointInfo?.Count(x => x.TagId != 0 && x.IsSelected) != 1)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A null list makes the count null, and null &gt; 0 is false, so the button stays
        /// disabled.
        /// </summary>
        public bool IsSelectExitOk
        {
            get
            {
                if (MonitorPointInfo?.Count(x => x.IsSelected) > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True when any internal variable is checked. A null collection gives false.
        /// </summary>
        public bool IsInternalExitOk
        {
            get
            {
                if (InternalVariableData?.Count(x => x.IsChecked) > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Rows whose TagId is 0 are ignored, so checking only such rows keeps delete disabled.
        /// </summary>
        public bool IsDataConfigDelEnabled
        {
            get
            {
                if (MonitorPointInfo?.Count(x => x.TagId != 0 && x.IsSelected) > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Depends only on whether a current row exists, not on any checkbox.
        /// </summary>
        public bool IsCopyDataConfigDelEnabled
        {
            get
            {
                if (MqttAddressMonitorPoint == null)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// The last value passed to MonitorPointInfoSelectAll with a non-empty list. Filter and
        /// device changes reapply it to the newly visible rows.
        /// </summary>
        private bool _selectAll = false;
        /// <summary>
        /// Compares checked rows with all rows, counting only non-zero TagIds. With 3 such rows and
        /// 3 checked the result is true; with 2 checked it is false. An empty list gives 0 == 0, so
        /// true.
        /// </summary>
        public bool MontorsIsCheckedSelectAll
        {
            get
            {
                if (MonitorPointInfo?.Count(x => x.TagId != 0 && x.IsSelected) ==
                    MonitorPointInfo.Count(x => x.TagId != 0))
                {
                    return true;
                }
                return false;
            }

        }
        /// <summary>
        /// Called from the view when a row's checkbox changes. It reads the row's own IsSelected
        /// rather than the selected argument. Setting MqttAddressMonitorPoint already fills
        /// SelectedMqttTagInfo, so unchecking a row still leaves that row's values there.
        /// </summary>
        public void MonitorPointInfoSelectCheck(object obj, bool selected)
        {
            MqttAddressMonitorPointInfoModel monitorPointInfo = obj as MqttAddressMonitorPointInfoModel;
            if (monitorPointInfo != null)
            {
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);
                SelectedMqttTagInfo = MqttInternalMonitorVariableInfo.CreateAsChild();

                MqttAddressMonitorPoint = monitorPointInfo;
                if (monitorPointInfo.IsSelected)
                {
                    SelectedMqttTagInfo.TagId = monitorPointInfo.TagId.ToString();
                    SelectedMqttTagInfo.MonitorInternalTagType = MqttMonitorInternalTypeInfo.Monitor;
                    SelectedMqttTagInfo.Name = monitorPointInfo.Name;
                    SelectedMqttTagInfo.DataTypes = monitorPointInfo.DataType;
                    SelectedMqttTagInfo.IntergerPlace = monitorPointInfo.IntergerPlace;
                    SelectedMqttTagInfo.DecimalPlace = monitorPointInfo.DecimalPlace;
                }
                // Keeps the header checkbox in step: it turns on only once every non-zero row is
                // checked.
                IsIsCheckedSelectAll = MontorsIsCheckedSelectAll;
            }
        }
        /// <summary>
        /// Checks or clears every visible row. Assigning each row to MqttAddressMonitorPoint in
        /// turn leaves the last row current. A null or empty list does nothing and leaves
        /// _selectAll as it was.
        /// </summary>
        public void MonitorPointInfoSelectAll(bool selected)
        {
            if (MonitorPointInfo != null)
            {
                if (MonitorPointInfo.Count > 0)
                {
                    MonitorPointInfo.ForEach(x =>
                    {
                        x.IsSelected = selected;
                        MqttAddressMonitorPoint = x;
                    });
                    NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                    NotifyOfPropertyChange(() => IsSelectExitOk);
                    NotifyOfPropertyChange(() => IsInternalExitOk);
                    _selectAll = selected;
                }
            }
        }
        /// <summary>
        /// Opens the add dialog with a blank info. On OK it runs the standard refresh sequence:
        /// clear the lock, reload, rebuild devices, replay the filters and flag the project for
        /// recompiling. Cancel changes nothing.
        /// </summary>
        public void Create()
        {
            var windowManager = IoC.Get<IWindowManager>();
            AddUpdateMqttMonitorPointViewModel viewModel =
                new AddUpdateMqttMonitorPointViewModel(MqttAddressMonitorPointInfo.CreateAsChild());
            windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (viewModel.IsOk)
            {
                //临时锁
                lockOnlyPoint = false;
                GetPoint();
                // Device and Register are saved before Init, because RefreshDevice inside Init
                // resets Device to Guid.Empty.
                Guid deviceId = Device;
                string reg = Register;
                // The first reloaded row becomes current for now. MonitorPointInfoSelectAll below
                // moves it to the last visible row.
                MqttAddressMonitorPoint = MonitorPointInfo.FirstOrDefault();

                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);
                IsIsCheckedSelectAll = false;
                Init();

                // Device's setter skips equal values, so assigning the saved id directly could do
                // nothing. Going through a fresh Guid and back forces both setters to filter
                // again. The in-between values match no rows, and because RefreshData reloads when
                // the list is empty and the lock is off, the database may be read again on the
                // way.
                Device = Guid.NewGuid();
                Register = Guid.NewGuid().ToString();
                Device = deviceId;
                Register = reg;
                MonitorPointInfoSelectAll(_selectAll);
                // Flags the project so that a later build recompiles after the point table
                // changed.
                FsProjectService.IsRecompileBuild = true;
                IsIsCheckedSelectAll = false;
            }
        }
        /// <summary>
        /// Copies the current row, or the first row if none is current, into a new info whose name
        /// gets a "_copy" suffix. It then opens the add dialog on it. An empty list returns without
        /// doing anything.
        /// </summary>
        public void CopyDataConfig()
        {
            bool isSelected = false;
            MqttAddressMonitorPointInfo mqttAddressMonitorPointInfo = MqttAddressMonitorPointInfo.CreateAsChild();
            if (MqttAddressMonitorPoint == null)
            {
                MqttAddressMonitorPoint = MonitorPointInfo.FirstOrDefault();
            }
            if (MqttAddressMonitorPoint == null)
            {
                return;
            }
            string name = MqttAddressMonitorPoint.Name;

            isSelected = true;
            mqttAddressMonitorPointInfo.MonitorInternalTagType = MqttAddressMonitorPoint.MonitorInternalTagType;

            mqttAddressMonitorPointInfo.Name = name;
            mqttAddressMonitorPointInfo.AddressType = MqttAddressMonitorPoint.AddressType;

            mqttAddressMonitorPointInfo.DataType = MqttAddressMonitorPoint.DataType;
            mqttAddressMonitorPointInfo.DecimalPlace = MqttAddressMonitorPoint.DecimalPlace;
            mqttAddressMonitorPointInfo.IntergerPlace = MqttAddressMonitorPoint.IntergerPlace;
            mqttAddressMonitorPointInfo.StringLength = MqttAddressMonitorPoint.StringLength;
            mqttAddressMonitorPointInfo.Encode = MqttAddressMonitorPoint.Encode;
            mqttAddressMonitorPointInfo.IsPossibleHighLow = MqttAddressMonitorPoint.IsPossibleHighLow;
            mqttAddressMonitorPointInfo.ReadWriteType = MqttAddressMonitorPoint.ReadWriteType;
            mqttAddressMonitorPointInfo.Unit = MqttAddressMonitorPoint.Unit;
            mqttAddressMonitorPointInfo.Conversion = MqttAddressMonitorPoint.Conversion;
            mqttAddressMonitorPointInfo.MinValue = MqttAddressMonitorPoint.MinValue;
            mqttAddressMonitorPointInfo.MaxValue = MqttAddressMonitorPoint.MaxValue;
            mqttAddressMonitorPointInfo.MinProportion = MqttAddressMonitorPoint.MinProportion;
            mqttAddressMonitorPointInfo.MaxProportion = MqttAddressMonitorPoint.MaxProportion;
            mqttAddressMonitorPointInfo.GainValue = MqttAddressMonitorPoint.GainValue;
            mqttAddressMonitorPointInfo.OffsetValue = MqttAddressMonitorPoint.OffsetValue;
            mqttAddressMonitorPointInfo.DeadZone = MqttAddressMonitorPoint.DeadZone;
            mqttAddressMonitorPointInfo.GroupName = MqttAddressMonitorPoint.GroupName;

            // The address is saved to a DTO and rebuilt with CreateAsChild, so the copy gets its
            // own AddressInfo built from the saved values.
            AddressInfoDto addressInfoDto = new AddressInfoDto();
            MqttAddressMonitorPoint.VariableAddress.Save(addressInfoDto);
            AddressInfo addressInfo = AddressInfo.CreateAsChild(addressInfoDto);
            mqttAddressMonitorPointInfo.VariableAddress = addressInfo;
            /*获取数据库名字*/
            string newName = MqttAddressMonitorPoint.Name + "_copy";
            // Picks the suffix from the rows this lookup returns. Each row adds 0, and a name
            // ending in "_copy" plus digits also adds that number; the new name is the base plus
            // (max + 1). For example, "Pump_copy" and "Pump_copy2" give {0,0,2}, so "Pump_copy3".
            // "Pump_copy" alone gives "Pump_copy1". No rows leaves "Pump_copy".
            DataTable dataTable = IotMqttDAL.GetIotMqttMonitorPointByNameLike(newName, 0);
            if (dataTable.Rows.Count > 0)
            {
                List<long> nums = new List<long>();
                long maxNum = 0;
                bool isGT = false;
                foreach (DataRow item in dataTable.Rows)
                {
                    string itemName = item["Name"].ToString();
                    isGT = true;
                    nums.Add(0);
                    // The pattern needs the digits to end the name, so "Pump_copy2a" adds only its
                    // 0.
                    Match match = Regex.Match(itemName, @"_copy(\d+)$");
                    if (match.Success)
                    {
                        string numStr = match.Groups[1].Value;
                        long num = 0;
                        if (long.TryParse(numStr, out num))
                        {
                            nums.Add(num);
                        }
                    }
                }
                if (isGT)
                {
                    maxNum = nums.Max() + 1;
                    newName += string.Format("{0}", maxNum);
                }
            }
            mqttAddressMonitorPointInfo.Name = newName;

            if (isSelected)
            {
                var windowManager = IoC.Get<IWindowManager>();
                // TagId is reset to 0 so the copy carries no identifier of the row it came from.
                mqttAddressMonitorPointInfo.TagId = 0;
                // A Bit address is always given the Bool data type, whatever type the source row
                // had.
                if (mqttAddressMonitorPointInfo.AddressType == AddressType.Bit)
                { mqttAddressMonitorPointInfo.DataType = DataType.Bool; }
                AddUpdateMqttMonitorPointViewModel viewModel =
                   new AddUpdateMqttMonitorPointViewModel(mqttAddressMonitorPointInfo);
                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                // On OK it shows a success message first, then runs the same refresh sequence as
                // Create.
                if (viewModel.IsOk)
                {
                    string caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.Mqtt.Success.copy.it}"), caption);
                    //临时锁
                    lockOnlyPoint = false;
                    GetPoint();
                    Guid deviceId = Device;
                    string reg = Register;
                    MqttAddressMonitorPoint = MonitorPointInfo.FirstOrDefault();

                    NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                    NotifyOfPropertyChange(() => IsSelectExitOk);
                    NotifyOfPropertyChange(() => IsInternalExitOk);
                    IsIsCheckedSelectAll = false;
                    Init();

                    Device = Guid.NewGuid();
                    Register = Guid.NewGuid().ToString();
                    Device = deviceId;
                    Register = reg;
                    MonitorPointInfoSelectAll(_selectAll);
                    FsProjectService.IsRecompileBuild = true;
                    IsIsCheckedSelectAll = false;
                }
            }
        }
        private ICommand connectionConfigEditCommand;
        public ICommand ConnectionConfigEditCommand
        {
            get
            {
                // Created once on first access. CanExecute follows MqttAddressMonitorPoint being
                // non-null, and Execute calls UpdateICommand.
                return connectionConfigEditCommand ?? (connectionConfigEditCommand = new DelegateCommand(() =>
                {

                    UpdateICommand();
                }, () =>
                {
                    return MqttAddressMonitorPoint != null;
                }));
            }
        }
        /// <summary>
        /// Finds the current row among the visible rows by TagId and copies its fields into a new
        /// info for the edit dialog. A missing current row, or one filtered out of view (index -1),
        /// shows the select-a-point message. With duplicate TagIds the first match is used.
        /// </summary>
        public void UpdateICommand()
        {
            if (MqttAddressMonitorPoint == null)
            {
                var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Please.select.monitoring.point.information}"), caption);
                return;
            }
            int index = ICSharpCode.SharpDevelop.ExtensionMethods.FindIndex(MonitorPointInfo, x => x.TagId == MqttAddressMonitorPoint.TagId);
            if (index == -1)
            {
                var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Please.select.monitoring.point.information}"), caption);
                return;
            }
            AddressInfoDto addressInfoDto = new AddressInfoDto();
            // The address is rebuilt from a saved DTO, so the dialog edits a separate AddressInfo
            // rather than the one shown in the list.
            MonitorPointInfo[index].VariableAddress.Save(addressInfoDto);
            AddressInfo addressInfo = AddressInfo.CreateAsChild(addressInfoDto);
            MqttAddressMonitorPointInfo mqttAddressMonitorPointInfo = MqttAddressMonitorPointInfo.CreateAsChild();
            mqttAddressMonitorPointInfo.TagId = MonitorPointInfo[index].TagId;
            // Always set to Monitor, whatever type the listed row has.
            mqttAddressMonitorPointInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
            mqttAddressMonitorPointInfo.Name =  MonitorPointInfo[index].Name;
            mqttAddressMonitorPointInfo.AddressType = MonitorPointInfo[index].AddressType;
            mqttAddressMonitorPointInfo.VariableAddress = addressInfo;
            mqttAddressMonitorPointInfo.DataType = MonitorPointInfo[index].DataType;
            mqttAddressMonitorPointInfo.DecimalPlace = MonitorPointInfo[index].DecimalPlace;
            mqttAddressMonitorPointInfo.IntergerPlace = MonitorPointInfo[index].IntergerPlace;
            mqttAddressMonitorPointInfo.StringLength = MonitorPointInfo[index].StringLength;
            mqttAddressMonitorPointInfo.Encode = MonitorPointInfo[index].Encode;
            mqttAddressMonitorPointInfo.IsPossibleHighLow = MonitorPointInfo[index].IsPossibleHighLow;
            mqttAddressMonitorPointInfo.ReadWriteType = MonitorPointInfo[index].ReadWriteType;
            mqttAddressMonitorPointInfo.Unit = MonitorPointInfo[index].Unit;
            mqttAddressMonitorPointInfo.Conversion = MonitorPointInfo[index].Conversion;
            mqttAddressMonitorPointInfo.MinValue = MonitorPointInfo[index].MinValue;
            mqttAddressMonitorPointInfo.MaxValue = MonitorPointInfo[index].MaxValue;
            mqttAddressMonitorPointInfo.MinProportion = MonitorPointInfo[index].MinProportion;
            mqttAddressMonitorPointInfo.MaxProportion = MonitorPointInfo[index].MaxProportion;
            mqttAddressMonitorPointInfo.GainValue = MonitorPointInfo[index].GainValue;
            mqttAddressMonitorPointInfo.OffsetValue = MonitorPointInfo[index].OffsetValue;
            mqttAddressMonitorPointInfo.DeadZone = MonitorPointInfo[index].DeadZone;
            mqttAddressMonitorPointInfo.GroupName = MonitorPointInfo[index].GroupName;
            var windowManager = IoC.Get<IWindowManager>();
            AddUpdateMqttMonitorPointViewModel viewModel =
                   new AddUpdateMqttMonitorPointViewModel(mqttAddressMonitorPointInfo);
            windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // On OK it runs the same refresh sequence as Create. If the dialog is cancelled, the
            // list and selection stay as they were.
            if (viewModel.IsOk)
            {
                //临时锁
                lockOnlyPoint = false;
                GetPoint();

                Guid deviceId = Device;
                string reg = Register;
                MqttAddressMonitorPoint = MonitorPointInfo.FirstOrDefault();

                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);
                IsIsCheckedSelectAll = false;
                Init();

                Device = Guid.NewGuid();
                Register = Guid.NewGuid().ToString();
                Device = deviceId;
                Register = reg;
                MonitorPointInfoSelectAll(_selectAll);
                FsProjectService.IsRecompileBuild = true;
                IsIsCheckedSelectAll = false;
            }
        }
        /// <summary>
        /// Same lookup, copy and refresh flow as UpdateICommand. It is reached as a view action
        /// rather than through the command.
        /// </summary>
        public void Update()
        {
            if (MqttAddressMonitorPoint == null)
            {
                var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Please.select.monitoring.point.information}"), caption);
                return;
            }
            int index = ICSharpCode.SharpDevelop.ExtensionMethods.FindIndex(MonitorPointInfo, x => x.TagId == MqttAddressMonitorPoint.TagId);
            if (index == -1)
            {
                var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Please.select.monitoring.point.information}"), caption);
                return;
            }

            AddressInfoDto addressInfoDto = new AddressInfoDto();
            MonitorPointInfo[index].VariableAddress.Save(addressInfoDto);
            AddressInfo addressInfo = AddressInfo.CreateAsChild(addressInfoDto);
            MqttAddressMonitorPointInfo mqttAddressMonitorPointInfo = MqttAddressMonitorPointInfo.CreateAsChild();
            mqttAddressMonitorPointInfo.TagId = MonitorPointInfo[index].TagId;
            mqttAddressMonitorPointInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
            mqttAddressMonitorPointInfo.Name = MonitorPointInfo[index].Name;
            mqttAddressMonitorPointInfo.AddressType = MonitorPointInfo[index].AddressType;
            mqttAddressMonitorPointInfo.VariableAddress = addressInfo;
            mqttAddressMonitorPointInfo.DataType = MonitorPointInfo[index].DataType;
            mqttAddressMonitorPointInfo.DecimalPlace = MonitorPointInfo[index].DecimalPlace;
            mqttAddressMonitorPointInfo.IntergerPlace = MonitorPointInfo[index].IntergerPlace;
            mqttAddressMonitorPointInfo.StringLength = MonitorPointInfo[index].StringLength;
            mqttAddressMonitorPointInfo.Encode = MonitorPointInfo[index].Encode;
            mqttAddressMonitorPointInfo.IsPossibleHighLow = MonitorPointInfo[index].IsPossibleHighLow;
            mqttAddressMonitorPointInfo.ReadWriteType = MonitorPointInfo[index].ReadWriteType;
            mqttAddressMonitorPointInfo.Unit = MonitorPointInfo[index].Unit;
            mqttAddressMonitorPointInfo.Conversion = MonitorPointInfo[index].Conversion;
            mqttAddressMonitorPointInfo.MinValue = MonitorPointInfo[index].MinValue;
            mqttAddressMonitorPointInfo.MaxValue = MonitorPointInfo[index].MaxValue;
            mqttAddressMonitorPointInfo.MinProportion = MonitorPointInfo[index].MinProportion;
            mqttAddressMonitorPointInfo.MaxProportion = MonitorPointInfo[index].MaxProportion;
            mqttAddressMonitorPointInfo.GainValue = MonitorPointInfo[index].GainValue;
            mqttAddressMonitorPointInfo.OffsetValue = MonitorPointInfo[index].OffsetValue;
            mqttAddressMonitorPointInfo.DeadZone = MonitorPointInfo[index].DeadZone;
            mqttAddressMonitorPointInfo.GroupName = MonitorPointInfo[index].GroupName;
            var windowManager = IoC.Get<IWindowManager>();
            AddUpdateMqttMonitorPointViewModel viewModel =
                   new AddUpdateMqttMonitorPointViewModel(mqttAddressMonitorPointInfo);
            windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (viewModel.IsOk)
            {
                //临时锁
                lockOnlyPoint = false;
                GetPoint();

                Guid deviceId = Device;
                string reg = Register;
                MqttAddressMonitorPoint = MonitorPointInfo.FirstOrDefault();

                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);
                IsIsCheckedSelectAll = false;
                Init();

                Device = Guid.NewGuid();
                Register = Guid.NewGuid().ToString();
                Device = deviceId;
                Register = reg;
                MonitorPointInfoSelectAll(_selectAll);
                FsProjectService.IsRecompileBuild = true;
                IsIsCheckedSelectAll = false;
            }
        }
        /// <summary>
        /// Deletes the checked visible rows in two passes. The first pass stops at the first
        /// checked row that is in use, names it, and deletes nothing. The second pass runs only
        /// when no checked row is in use and builds one DELETE per checked row. After that comes a
        /// success message and a reload.
        /// </summary>
        public void Delete()
        {
            if (MonitorPointInfo == null || MonitorPointInfo.Count <= 0)
            {
                var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Please.select.monitoring.point.information}"), caption);
                return;
            }
            // Anything other than OK, including closing the box, cancels the delete.
            if (Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemMessage}"),
               ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) !=
               MessageBoxResult.OK)
            {
                return;
            }
            var isSelect = false;
            using (IProgressMonitor progressMonitor =
            AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.mqtt.Processing.load}"), false, false))
            {
                using (var subTask = progressMonitor.CreateSubTask(1))
                {
                    int index = 0;
                    foreach (var item in MonitorPointInfo)
                    {
                        // The progress fraction is the number of rows already passed over the
                        // total. For example, the third of four rows reports 2/4 = 0.5.
                        subTask.Progress = ((double)index / MonitorPointInfo.Count);
                        if (item.IsSelected)
                        {
                            // Any returned row means the point is in use, which blocks the whole
                            // deletion.
                            if(IotMqttDAL.GetMonitorPointUse(Convert.ToInt32(item.TagId).ToString()).Rows.Count>0)
                            {
                                var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.library.Label.is.already.in.use.and.cannot.be.deleted}"),item.Name), caption);
                                isSelect = true;
                                break;
                            }
                        }
                        index++;
                    }
                }
            }
            if (isSelect == false)
            {
                using (IProgressMonitor progressMonitor =
                       AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Deleting}"), false, false))
                {
                    using (var subTask = progressMonitor.CreateSubTask(1))
                    {
                        List<string> operationFullNames = new List<string>();
                        foreach (var item in MonitorPointInfo)
                        {
                            if (item.IsSelected)
                            {
                                int id = Convert.ToInt32(item.TagId);
                                // TagId is converted to int and formatted into the statement, so
                                // only a number goes into the WHERE clause.
                                string fullNmae = string.Format(" DELETE FROM IotMqttMonitorPoint WHERE Id={0} ", id);
                                operationFullNames.Add(fullNmae);
                            }
                        }
                        if (operationFullNames.Count > 0)
                        {
                            // All statements go out in one call. With no checked rows the list
                            // stays empty and nothing is sent, but the success message below still
                            // appears.
                            OperationRecordDAL.UpdateOperationRecordFullName(operationFullNames);
                        }
                    }
                }
                // Clears the lock so that GetPoint below actually reads the table again.
                lockOnlyPoint = false;
                {
                    string caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), caption);
                    using (IProgressMonitor progressMonitor =
                       AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:ProgressBarLoading}"), false, false))
                    {
                        using (var subTask = progressMonitor.CreateSubTask(1))
                        {
                            //记录设备
                            Guid deviceId = Device;
                            string reg = Register;
                            GetPoint();

                            // After a delete the last row becomes current, instead of the first as
                            // in the add and edit paths.
                            MqttAddressMonitorPoint = MonitorPointInfo.LastOrDefault();

                            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                            NotifyOfPropertyChange(() => IsSelectExitOk);
                            NotifyOfPropertyChange(() => IsInternalExitOk);
                            Init();

                            Device = Guid.NewGuid();
                            Register = Guid.NewGuid().ToString();
                            Device = deviceId;
                            Register = reg;
                            MonitorPointInfoSelectAll(_selectAll);
                            FsProjectService.IsRecompileBuild = true;
                            IsIsCheckedSelectAll = false;
                            // Set again after MonitorPointInfoSelectAll, which also ends on the
                            // last visible row, and then the dependent button states are
                            // re-raised.
                            MqttAddressMonitorPoint = MonitorPointInfo.LastOrDefault();

                            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                            NotifyOfPropertyChange(() => IsSelectExitOk);
                            NotifyOfPropertyChange(() => IsInternalExitOk);
                        }
                    }
                }
            }
        }
        #endregion
        #region 内部地址
        private string _internalVariableVisibility;
        /// <summary>
        /// Shows or hides the internal-variable panel. An unchanged value is ignored, so repeated
        /// assignments do not notify.
        /// </summary>
        public string InternalVariableVisibility
        {
            get
            {
                return _internalVariableVisibility;
            }
            set
            {
                if (value == _internalVariableVisibility)
                {
                    return;
                }
                _internalVariableVisibility = value;
                NotifyOfPropertyChange("InternalVariableVisibility");
            }
        }
        /// <summary>
        /// Collapsed only in IntVariaDisplay mode 2.
        /// </summary>
        private string _monitorPointVariableVisibility;
        public string MonitorPointVariableVisibility
        {
            get
            {
                return _monitorPointVariableVisibility;
            }
            set
            {
                if (value == _monitorPointVariableVisibility)
                {
                    return;
                }
                _monitorPointVariableVisibility = value;
                NotifyOfPropertyChange("MonitorPointVariableVisibility");
            }
        }
        /// <summary>
        /// Visible only when the constructor's time flag is true.
        /// </summary>
        private string _timeFormarVisibility;
        public string TimeFormarVisibility
        {
            get
            {
                return _timeFormarVisibility;
            }
            set
            {
                if (value == _timeFormarVisibility)
                {
                    return;
                }
                _timeFormarVisibility = value;
                NotifyOfPropertyChange("TimeFormarVisibility");
            }
        }
        /// <summary>
        /// Visible only when the constructor's comtype flag is true.
        /// </summary>
        private string _combinTypeVisibility;
        public string CombinTypeVisibility
        {
            get
            {
                return _combinTypeVisibility;
            }
            set
            {
                if (value == _combinTypeVisibility)
                {
                    return;
                }
                _combinTypeVisibility = value;
                NotifyOfPropertyChange("CombinTypeVisibility");
            }
        }
        private bool _isIsCheckedSelectAll;
        /// <summary>
        /// Bound state of the rows' header checkbox. It notifies on every set.
        /// </summary>
        public bool IsIsCheckedSelectAll
        {
            get
            {
                return _isIsCheckedSelectAll;
            }
            set
            {
                _isIsCheckedSelectAll = value;
                NotifyOfPropertyChange("IsIsCheckedSelectAll");
            }
        }
        private string _singleSelectAndExit;
        /// <summary>
        /// Holds a Visibility name; only the constructor changes it.
        /// </summary>
        public string SingleSelectAndExit
        {
            get
            {
                return _singleSelectAndExit;
            }
            private set
            {
                if (value == _singleSelectAndExit)
                {
                    return;
                }
                _singleSelectAndExit = value;
                NotifyOfPropertyChange("SingleSelectAndExit");
            }
        }
        private ObservableCollection<AddressInternalVariableInfo> _InternalVariableData;
        /// <summary>
        /// Each IntVariaDisplay filter replaces this collection wholesale. The reference check
        /// means assigning the same instance raises no notification.
        /// </summary>
        public ObservableCollection<AddressInternalVariableInfo> InternalVariableData
        {
            get
            {
                return _InternalVariableData;
            }
            private set
            {
                if (value == _InternalVariableData)
                {
                    return;
                }
                _InternalVariableData = value;
                NotifyOfPropertyChange("InternalVariableData");
            }
        }
        private ObservableCollection<MqttAddressMonitorPointInfoModel> _MonitorPointInfo;
        /// <summary>
        /// Every filter step in RefreshData assigns a new collection here. The setter re-raises all
        /// button states that count its rows. Assigning the cache when it is already the current
        /// list is caught by the reference check and does not notify.
        /// </summary>
        public ObservableCollection<MqttAddressMonitorPointInfoModel> MonitorPointInfo
        {
            get
            {
                return _MonitorPointInfo;
            }
            private set
            {
                if (value == _MonitorPointInfo)
                {
                    return;
                }
                _MonitorPointInfo = value;
                NotifyOfPropertyChange("MonitorPointInfo");
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                NotifyOfPropertyChange(() => IsSelectExitOk);
                NotifyOfPropertyChange(() => IsInternalExitOk);

            }
        }
        private ObservableCollection<TimeFormatInfo> _TimeFormatInfoCollection;
        public ObservableCollection<TimeFormatInfo> TimeFormatInfoCollection
        {
            get
            {
                return _TimeFormatInfoCollection;
            }
            private set
            {
                if (value == _TimeFormatInfoCollection)
                {
                    return;
                }
                _TimeFormatInfoCollection = value;
                NotifyOfPropertyChange("TimeFormatInfoCollection");
            }
        }
        private ObservableCollection<CombinationTypeInfo> _CombinationTypeDatas;
        public ObservableCollection<CombinationTypeInfo> CombinationTypeDatas
        {
            get
            {
                return _CombinationTypeDatas;
            }
            private set
            {
                if (value == _CombinationTypeDatas)
                {
                    return;
                }
                _CombinationTypeDatas = value;
                NotifyOfPropertyChange("CombinationTypeDatas");
            }
        }
        /// <summary>
        /// Backing value for ImportExportType; it starts as Cfg.
        /// </summary>
        private ImportExportType _monitorImportExportType = ImportExportType.Cfg;
        public ImportExportType MonitorImportExportType
        {
            get
            {
                return _monitorImportExportType;
            }
            set
            {
                if (value == _monitorImportExportType)
                {
                    return;
                }
                _monitorImportExportType = value;
                NotifyOfPropertyChange("MonitorImportExportType");
            }
        }

        /// <summary>
        /// 获取特殊变量数据
        /// </summary>
        private void GetPointInternalVariableData()
        {
            // Runs the two default routines before reading, so the time-format and
            // combination-type reads come after them. The three collections are created anew on
            // each call, which drops any checkbox state the old objects held.
            IotMqttDAL.DefaultTimeFormatInit();
            IotMqttDAL.DefaultBinationType();
            DataTable dt = IotMqttDAL.GetMqttLibraryInternalVariable();
            //时间格式
            DataTable dtTimeF = IotMqttDAL.GetMqttTimeFormatInfo();
            //组合类型
            DataTable combinType = IotMqttDAL.GetBinationType(ConnId);
            InternalVariableData = new ObservableCollection<AddressInternalVariableInfo>();
            TimeFormatInfoCollection = new ObservableCollection<TimeFormatInfo>();
            CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
            foreach (DataRow row in dt.Rows)
            {
                // A non-numeric Id throws out of this method.
                int id = Convert.ToInt32(row["Id"].ToString());
                AddressFunctionType function;
                // If the stored text names no AddressFunctionType member, TryParse leaves the
                // default value, so such a row matches neither display filter unless that default
                // is one of them.
                Enum.TryParse(row["Function"].ToString(), out function);
                AddressFunctionType functionType = function;
                string name = row["Name"].ToString();
                string dataType = row["DataType"].ToString();
                // The description is run through StringParser, so resource references stored in
                // the table show as localized text.
                string describe = ICSharpCode.Core.StringParser.Parse(row["Describe"].ToString());

                AddressInternalVariableInfo addressInternalVariableInfo = AddressInternalVariableInfo.CreateAsChild();
                addressInternalVariableInfo.Id = id;
                addressInternalVariableInfo.Function = functionType;
                addressInternalVariableInfo.Name = name;
                addressInternalVariableInfo.DataType = dataType;
                addressInternalVariableInfo.Describe = describe;
                InternalVariableData.Add(addressInternalVariableInfo);
            }
            #region 时间格式变量
            foreach (DataRow row in dtTimeF.Rows)
            {
                TimeFormatInfo timeFormatInfo = TimeFormatInfo.CreateAsChild();
                timeFormatInfo.TimeId = Convert.ToInt32(row["TimeId"].ToString());
                // Id must be valid Guid text; Guid.Parse throws otherwise.
                timeFormatInfo.Id = Guid.Parse(row["Id"].ToString());
                timeFormatInfo.Name = row["Name"].ToString();
                timeFormatInfo.TimeFormat = row["TimeFormat"].ToString();
                // Only the exact text "UTC" maps to UTC. Any other value, including an empty one,
                // maps to Shanghai.
                if (row["TimeZone"].ToString() == "UTC")
                {
                    timeFormatInfo.TimeZone = TimeFormatInfo.TimeZoneType.UTC;
                }
                else
                {
                    timeFormatInfo.TimeZone = TimeFormatInfo.TimeZoneType.Shanghai;
                }
                timeFormatInfo.Describe = row["Describe"].ToString();
                timeFormatInfo.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                TimeFormatInfoCollection.Add(timeFormatInfo);
            }
            #endregion
            #region 组合类型
            foreach (DataRow row in combinType.Rows)
            {
                CombinationTypeInfo timeFormatInfo = CombinationTypeInfo.CreateAsChild();
                timeFormatInfo.Id = Convert.ToInt32(row["Id"].ToString());
                timeFormatInfo.Name = row["Name"].ToString();
                timeFormatInfo.Describe = row["Describe"].ToString();
                timeFormatInfo.Format = row["Format"].ToString();
                timeFormatInfo.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                CombinationTypeDatas.Add(timeFormatInfo);
            }
            #endregion
            // The first combination type and first time format become current. Empty tables give
            // null, which disables the preview, select and edit controls that check for a current
            // item.
            CombinationTypeSelectedItem = CombinationTypeDatas.FirstOrDefault();
            TimeFormatInfoData = TimeFormatInfoCollection.FirstOrDefault();
            // InternalVariableData was just rebuilt from every row, so the display filter is
            // applied again here.
            if (IntVariaDisplay == 0)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.Publishmonitorin).ToObservableCollection();
            }
            else if (IntVariaDisplay == 1)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
            }
            else if (IntVariaDisplay == 2)
            {
                InternalVariableVisibility = Visibility.Collapsed.ToString();
                MonitorPointVariableVisibility = Visibility.Collapsed.ToString();
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
            }
        }
        /// <summary>
        /// 获取监控点数据
        /// </summary>
        private void GetPoint()
        {
            // Rebuilds the whole point list from the table, but only while the lock is off.
            // Unknown text falls back to a default: MonitorInternalTagType goes to Monitor,
            // AddressType to Bit and DataType to Short. An empty DeadZone becomes 0.
            if (!lockOnlyPoint)
            {
                // Maps each DataType member name to its value, so a stored name can be looked up
                // without Enum.Parse throwing on unknown text.
                Dictionary<string, DataType> dicType = new Dictionary<string, DataType>();
                foreach (DataType item in Enum.GetValues(typeof(DataType)))
                {
                    dicType.Add(item.ToString(), item);
                }
                DataTable dataTable = IotMqttDAL.GetIotMqttMonitorPoint();
                // A new empty collection is assigned before filling. Its setter notifies once, and
                // each Add after that is reported by the ObservableCollection itself.
                MonitorPointInfo = new ObservableCollection<MqttAddressMonitorPointInfoModel>();
                foreach (DataRow row in dataTable.Rows)
                {
                    MqttAddressMonitorPointInfoModel modeltemp = new MqttAddressMonitorPointInfoModel();
                    modeltemp.TagId = Convert.ToInt32(row["Id"].ToString());
                    switch (row["MonitorInternalTagType"].ToString())
                    {
                        case "Monitor":
                            modeltemp.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                            break;
                        case "Internal":
                            modeltemp.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                            break;
                        default:
                            modeltemp.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                            break;
                    }
                    modeltemp.Name = row["Name"].ToString();
                    switch (row["AddressType"].ToString())
                    {
                        case "Bit":
                            modeltemp.AddressType = AddressType.Bit;
                            break;
                        case "Word":
                            modeltemp.AddressType = AddressType.Word;
                            break;
                        default:
                            modeltemp.AddressType = AddressType.Bit;
                            break;
                    }
                    // The column holds JSON for an AddressInfoDto. This is the same form
                    // ImportDataConfig writes using Save and SerializeObject.
                    AddressInfoDto addressInfoDto = JsonConvert.DeserializeObject<AddressInfoDto>(row["VariableAddress"].ToString());
                    modeltemp.VariableAddress = AddressInfo.FetchAsChild(addressInfoDto);
                    string dataTypeStr = row["DataType"].ToString();
                    // A name that is not a DataType member, such as an empty column, leaves the
                    // row as Short.
                    if (dicType.ContainsKey(dataTypeStr))
                    {
                        modeltemp.DataType = dicType[dataTypeStr];
                    }
                    else
                    {
                        modeltemp.DataType = DataType.Short;
                    }
                    // Numeric and boolean columns are converted with Convert, so an empty or
                    // malformed value throws out of GetPoint.
                    modeltemp.DecimalPlace = Convert.ToInt32(row["DecimalPlace"].ToString());
                    modeltemp.IntergerPlace = Convert.ToInt32(row["IntergerPlace"].ToString());
                    modeltemp.StringLength = Convert.ToInt32(row["StringLength"].ToString());
                    modeltemp.Encode = row["Encode"].ToString();
                    modeltemp.GroupName = row["GroupName"].ToString();
                    modeltemp.IsPossibleHighLow = Convert.ToBoolean(row["IsPossibleHighLow"].ToString());
                    modeltemp.ReadWriteType = Convert.ToInt32(row["ReadWriteType"].ToString());
                    modeltemp.Unit = row["Unit"].ToString();
                    modeltemp.Conversion = Convert.ToInt32(row["Conversion"].ToString());
                    modeltemp.MinValue = row["MinValue"].ToString();
                    modeltemp.MaxValue = row["MaxValue"].ToString();
                    modeltemp.GainValue = row["GainValue"].ToString();
                    modeltemp.OffsetValue = row["OffsetValue"].ToString();
                    modeltemp.MinProportion = row["MinProportion"].ToString();
                    modeltemp.MaxProportion = row["MaxProportion"].ToString();
                    decimal deadZone = 0;
                    // An empty DeadZone reads as 0. Anything else is parsed by Convert.ToDecimal
                    // using the current culture.
                    if (string.IsNullOrEmpty(row["DeadZone"].ToString()))
                    {
                        deadZone = 0;
                    }
                    else
                    {
                        deadZone = Convert.ToDecimal(row["DeadZone"].ToString());
                    }
                    modeltemp.DeadZone = deadZone;

                    MonitorPointInfo.Add(modeltemp);
                }
                // From here the cache and the visible list are the same object until RefreshData
                // narrows the visible list.
                CacheMonitorPoint = MonitorPointInfo;
                // Reapplies the IntVariaDisplay filter to the internal-variable list after each
                // reload.
                if (IntVariaDisplay == 0)
                {
                    InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                    InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.Publishmonitorin).ToObservableCollection();
                }
                else if (IntVariaDisplay == 1)
                {
                    InternalVariableVisibility = Visibility.Visible.ToString();//特殊变量
                    InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
                }
                else if (IntVariaDisplay == 2)
                {
                    InternalVariableVisibility = Visibility.Collapsed.ToString();
                    MonitorPointVariableVisibility = Visibility.Collapsed.ToString();
                    InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.WriteMonitorin).ToObservableCollection();
                }
            }
        }
        #endregion
        #region 设备
        /// <summary>
        /// Rebuilds the device list and the address-type filter. The filter maps the localized
        /// "all" text to itself, and the names "Bit" and "Word" to their localized labels.
        /// RefreshData compares Register against these keys.
        /// </summary>
        private void Init()
        {
            RefreshDevice();
            AddressInfoType = new ObservableDictionary<string, string>();
            string All = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}");
            AddressInfoType.Add(All, All);
            AddressInfoType.Add(AddressType.Bit.ToString(), ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.AddressType.Bit}"));
            AddressInfoType.Add(AddressType.Word.ToString(), ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.AddressType.Word}"));
        }
        /// <summary>
        /// Builds the device choices. "All" comes first, with id Guid.Empty. Next come the devices
        /// from GetDeviceItemsForAddress that have a PLC id and are not tag devices, then the local
        /// device when its id is not empty. Every added device is re-labelled with its current
        /// alias.
        /// </summary>
        private void RefreshDevice()
        {
            FsServiceContainer service = HmiServices.ProjectService.CurrentProject.Services;
            // Select, and later Concat, produce the ContinuousLinq read-only collection type that
            // Devices holds.
            var devices = new ObservableCollection<DeviceItem>()
            {
                new DeviceItem(Guid.Empty,
                    StringParser.Parse(
                        "${res:FenviDor.Components.Parts.TagPropertyView.All}"))
            }.Select(p => p);
            var tagDevices = service.DeviceService.GetDeviceItemsForAddress();
            var cloudDevices = new ObservableCollection<DeviceItem>();
            tagDevices.ForEach(x =>
                {
                    int? plcId = service.DeviceService.GetPLCIdByDeviceId(x.Id.Value);
                    // A device is skipped when it has no PLC id or when IsTagDevice is true for
                    // that id.
                    if (plcId.HasValue && !service.DeviceTagLibraryService.IsTagDevice(plcId.Value))
                    {
                        cloudDevices.Add(x);//原来的产品或其它数据云的设备
                    }
                }
             );
            //外网移动数据采集器IP设备
            var deviceId = service.DeviceService.GetLocalDeviceId();
            // Guid.Empty means there is no local device, so nothing is added for it.
            if (deviceId != Guid.Empty)
            {
                cloudDevices.Add(new DeviceItem(deviceId, service.DeviceService.GetDeviceAliasByDeviceId(deviceId)));//移动数据采集器
            }
            Devices = devices.Concat(cloudDevices.Select(p => new DeviceItem(p.Id.Value, service.DeviceService.GetDeviceAliasByDeviceId(p.Id.Value))));
            // Returns the filter to "All". If Device held another id, its setter filters the list
            // again. If it was already Guid.Empty, nothing happens.
            Device = Guid.Empty;
        }
        private ReadOnlyContinuousCollection<DeviceItem> _devices;

        /// <summary>
        /// The equality check uses Equals, so a different collection object always notifies.
        /// </summary>
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return _devices; }
            set
            {
                if (Equals(value, _devices))
                {
                    return;
                }
                _devices = value;
                NotifyOfPropertyChange(() => Devices);
            }
        }
        private Guid _device;

        /// <summary>
        /// Changing the device filters from the cache again and reapplies the select-all state. It
        /// also re-raises FL5 and SIEMENS availability, because those depend on the device.
        /// Re-raising ImportExportType lets its getter fall back to Cfg when the new device does
        /// not support the chosen type.
        /// </summary>
        public Guid Device
        {
            get { return _device; }
            set
            {
                if (Equals(value, _device))
                {
                    return;
                }
                _device = value;
                NotifyOfPropertyChange(() => Device);
                NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                RefreshData();
                MonitorPointInfoSelectAll(_selectAll);
                NotifyOfPropertyChange(() => IsFL5Enabled);
                NotifyOfPropertyChange(() => IsSIEMENSEnabled);
                NotifyOfPropertyChange(() => ImportExportType);
            }
        }
        private string _information;

        /// <summary>
        /// The setter only stores the value and notifies. Filtering by name is started from
        /// Information_TextChanged.
        /// </summary>
        public string Information
        {
            get { return _information; }
            set
            {
                if (value == _information)
                {
                    return;
                }
                _information = value;
                NotifyOfPropertyChange(() => Information);
            }
        }
        private string _groupName;

        /// <summary>
        /// Like Information, the setter does not filter; GroupName_TextChanged does.
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                if (value == _groupName)
                {
                    return;
                }
                _groupName = value;
                NotifyOfPropertyChange(() => GroupName);
            }
        }

        private string _register;
        /// <summary>
        /// There is no equality check, so every assignment runs RefreshData and reapplies the
        /// select-all state. The refresh sequences and the constructor rely on this. RefreshData
        /// runs before the notification.
        /// </summary>
        public string Register
        {
            get { return _register; }
            set
            {
                _register = value;
                RefreshData();
                NotifyOfPropertyChange(() => Register);
                MonitorPointInfoSelectAll(_selectAll);
            }
        }
        /// <summary>
        /// Fills dic with the register names of visible rows on device id. Recipe devices use keys
        /// "recipe" plus a hash of the formula register id. Other devices use "normal" plus plcId,
        /// ":" and a hash of the register identity. Later rows overwrite earlier ones with the same
        /// key. An unknown device leaves dic unchanged.
        /// </summary>
        private void GetRegisters(Guid id, ObservableDictionary<string, string> dic)
        {
            FsServiceContainer service = HmiServices.ProjectService.CurrentProject.Services;
            var device = service.DeviceService.Devices.TryGetValue(id);
            if (device == null) return;

            if (device.DeviceType == DeviceType.Recipe)//寄存器组类型
            {

                MonitorPointInfo.Where(x => x.VariableAddress.DeviceId == id).ForEach(t =>
                {
                    dic["recipe" + t.VariableAddress.FormulaRegisterId.GetHashCode().ToString()] = t.VariableAddress.RegName;
                });
            }
            else
            {
                int? plcId = service.DeviceService.GetPLCIdByDeviceId(id);
                MonitorPointInfo
                    .Where(p => p.VariableAddress.DeviceId == id)
                    .ForEach(t =>
                    {
                        // A null plcId formats as empty text, giving keys like "normal:12345".
                        // With plcId 3 the key is "normal3:12345".
                        string key = plcId + ":" +
                                     new RegisterIdentity(t.VariableAddress.RegInfo.Id,
                                         t.VariableAddress.RegInfo.AddressWidth).GetHashCode();
                        dic["normal" + key] = t.VariableAddress.RegName;
                    });
            }
        }

        private ObservableDictionary<string, string> addressInfoType;

        /// <summary>
        /// Set by Init to a new dictionary each time. The setter always notifies.
        /// </summary>
        public ObservableDictionary<string, string> AddressInfoType
        {
            get { return addressInfoType; }
            set
            {
                addressInfoType = value;
                NotifyOfPropertyChange(() => AddressInfoType);
            }
        }
        private int binationTypeId;
        /// <summary>
        /// Copied from MqttLibraryBitWordViewModel after it returns true, so that the caller can
        /// read it once this dialog closes.
        /// </summary>
        public int BinationTypeId
        {
            get { return binationTypeId; }
            set
            {
                binationTypeId = value;
                NotifyOfPropertyChange(() => BinationTypeId);
            }
        }
        private bool isChecked;
        /// <summary>
        /// Also copied from MqttLibraryBitWordViewModel on a true result.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
            }
        }
        /// <summary>
        /// Narrows the visible list in fixed order: reset to the cache, then device, address type,
        /// name text and group text. Each step takes the previous step's result. For example,
        /// Device empty, Register "Word" and Information "Temp" leave the Word-address rows whose
        /// Name contains "Temp".
        /// </summary>
        private void RefreshData()
        {
            // An absent or empty list triggers a reload first. This only reads anything while
            // lockOnlyPoint is false.
            if (MonitorPointInfo == null)
            {
                GetPoint();
            }
            if (MonitorPointInfo.Count == 0)
            {
                GetPoint();
            }
            // Starting again from the cache is what makes the filters replace each other instead
            // of stacking.
            MonitorPointInfo = CacheMonitorPoint;//物料点分组缓存
            string all = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}");
            if (Device != Guid.Empty)
            {
                // Guid.Empty stands for "All" in the device list, so it skips the device filter.
                MonitorPointInfo = CacheMonitorPoint.Where(x => x.VariableAddress.DeviceId == Device).ToObservableCollection();
            }
            if (string.IsNullOrEmpty(Register))
            {
                // This assignment re-enters RefreshData through the Register setter. The inner
                // call sees Register equal to "all" and skips the type filter.
                Register = all;
            }
            if (Register != all)
            {
                // Text that is neither "Bit" nor "Word", such as the temporary Guid string used in
                // the refresh sequence, filters as Bit.
                AddressType type = AddressType.Bit;
                switch (Register)
                {
                    case "Bit":
                        type = AddressType.Bit;
                        break;
                    case "Word":
                        type = AddressType.Word;
                        break;
                }
                // Filters on the AddressType stored in VariableAddress, not on the row's own
                // AddressType field.
                MonitorPointInfo = MonitorPointInfo.Where(x => (int)x.VariableAddress.AddressType == ((int)type)).ToObservableCollection();
            }
            if (!string.IsNullOrEmpty(_information))
            {
                // string.Contains is ordinal and case-sensitive, so "temp" does not match "Temp1".
                MonitorPointInfo = MonitorPointInfo.Where(x => x.Name.Contains(_information)).ToObservableCollection();
            }
            if (!string.IsNullOrEmpty(_groupName))
            {
                MonitorPointInfo = MonitorPointInfo.Where(x => x.GroupName.Contains(_groupName)).ToObservableCollection();
            }
        }
        /// <summary>
        /// Confirms the monitor-point choice. With IsMqttLabel, it builds
        /// AddressSelectedMqttTagInfo from SelectedMqttTagInfo and opens
        /// MqttLibraryBitWordViewModel. Only a true result copies BinationTypeId and IsChecked and
        /// closes this screen with true, so cancelling the second dialog keeps this one open.
        /// Without IsMqttLabel it closes with true at once.
        /// </summary>
        public void SelectExitOk()
        {
            if (IsMqttLabel)
            {
                AddressSelectedMqttTagInfo addressSelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
                addressSelectedMqttTagInfo.TagId = SelectedMqttTagInfo.TagId;
                // Monitor entries carry data type and integer and decimal places. Internal entries
                // carry only id and name.
                switch (SelectedMqttTagInfo.MonitorInternalTagType)
                {
                    case MqttMonitorInternalTypeInfo.Monitor:
                        addressSelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                        addressSelectedMqttTagInfo.DataTypes = SelectedMqttTagInfo.DataTypes;
                        addressSelectedMqttTagInfo.IntergerPlace = SelectedMqttTagInfo.IntergerPlace;
                        addressSelectedMqttTagInfo.DecimalPlace = SelectedMqttTagInfo.DecimalPlace;
                        break;
                    case MqttMonitorInternalTypeInfo.Internal:
                        addressSelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                        break;
                }
                addressSelectedMqttTagInfo.Name = SelectedMqttTagInfo.Name;
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                MqttLibraryBitWordViewModel viewModel = new MqttLibraryBitWordViewModel(addressSelectedMqttTagInfo, ConnId);
                var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (res == true)
                {
                    BinationTypeId = viewModel.BinationTypeId;
                    IsChecked = viewModel.IsChecked;
                    this.TryClose(true);
                }
            }
            else
            {
                this.TryClose(true);
            }
        }
        protected override void OnViewClosed()
        {

            base.OnViewClosed();
        }
        /// <summary>
        /// Set to true by the constructor.
        /// </summary>
        public bool IsShowOK { get; set; }
        /// <summary>
        /// Same flow as the IsMqttLabel branch of SelectExitOk, used for the internal-variable tab.
        /// When IsMqttLabel is false it does nothing at all.
        /// </summary>
        public void InternalOk()
        {
            if (IsMqttLabel)
            {
                AddressSelectedMqttTagInfo addressSelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
                addressSelectedMqttTagInfo.TagId = SelectedMqttTagInfo.TagId;
                switch (SelectedMqttTagInfo.MonitorInternalTagType)
                {
                    case MqttMonitorInternalTypeInfo.Monitor:
                        addressSelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                        addressSelectedMqttTagInfo.DataTypes = SelectedMqttTagInfo.DataTypes;
                        addressSelectedMqttTagInfo.IntergerPlace = SelectedMqttTagInfo.IntergerPlace;
                        addressSelectedMqttTagInfo.DecimalPlace = SelectedMqttTagInfo.DecimalPlace;
                        break;
                    case MqttMonitorInternalTypeInfo.Internal:
                        addressSelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                        break;
                }
                addressSelectedMqttTagInfo.Name = SelectedMqttTagInfo.Name;
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                MqttLibraryBitWordViewModel viewModel = new MqttLibraryBitWordViewModel(addressSelectedMqttTagInfo, ConnId);
                var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (res == true)
                {
                    BinationTypeId = viewModel.BinationTypeId;
                    IsChecked = viewModel.IsChecked;
                    this.TryClose(true);
                }
            }
        }
        /// <summary>
        /// Checks or clears every internal variable. When checking, the last one becomes
        /// SelectedInternalVariable, and its setter fills SelectedMqttTagInfo. When clearing,
        /// SelectedMqttTagInfo is left blank.
        /// </summary>
        public void InternalVariableSelectAll(bool selected)
        {
            SelectedMqttTagInfo = MqttInternalMonitorVariableInfo.CreateAsChild();
            InternalVariableData.ForEach(x =>
            {
                x.IsChecked = selected;
            });
            if (selected)
            {
                SelectedInternalVariable = InternalVariableData.LastOrDefault();
            }
            NotifyOfPropertyChange(() => IsInternalExitOk);
        }
        /// <summary>
        /// Makes the clicked variable current. Its setter already fills SelectedMqttTagInfo with
        /// Internal type, id and name. The isSelected branch repeats those values on the same
        /// instance, so unchecking still leaves the variable's values in place.
        /// </summary>
        public void InternalVariableChecked(object data, bool isSelected)
        {
            SelectedMqttTagInfo = MqttInternalMonitorVariableInfo.CreateAsChild();
            AddressInternalVariableInfo variableInfo = data as AddressInternalVariableInfo;
            if (variableInfo != null)
            {
                SelectedInternalVariable = variableInfo;
                if (isSelected)
                {
                    SelectedMqttTagInfo.TagId = variableInfo.Id.ToString();
                    SelectedMqttTagInfo.MonitorInternalTagType = MqttMonitorInternalTypeInfo.Internal;
                    SelectedMqttTagInfo.Name = variableInfo.Name;
                }
            }
            NotifyOfPropertyChange(() => IsInternalExitOk);
        }
        #endregion
        #region 数据配置导入导出
        /// <summary>
        /// Doubles each single quote so that the value can sit inside a quoted SQL literal; for
        /// example, it's becomes it''s. Null stays null, and interpolation turns it into empty
        /// text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
        /// <summary>
        /// Reads points from a cfg or csv file and writes them to the table by name: an existing
        /// name is updated and a new name is inserted. It then reloads and replays the filters. Any
        /// exception along the way shows a read-failure message instead.
        /// </summary>
        public void ImportDataConfig()
        {
            try
            {
                OpenFileDialog openFileDialog = null;
                switch (MonitorImportExportType)
                {
                    case ImportExportType.Cfg:
                        openFileDialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
                        break;
                    case ImportExportType.Csv:
                        openFileDialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
                        break;
                    case ImportExportType.FL5:
                        break;
                    case ImportExportType.SIEMENS:
                        break;
                    default:
                        break;
                }

                if (openFileDialog.ShowDialog() == true || !string.IsNullOrEmpty(openFileDialog.FileName) || File.Exists(openFileDialog.FileName))
                {
                    //临时锁
                    lockOnlyPoint = false;
                    //记录设备
                    Guid deviceId = Device;
                    // Saved here, and read again after the reload below before the filters are
                    // replayed.
                    string reg = Register;
                    // Opening with FileShare.None fails when another process holds the file open.
                    // That case shows an occupied-file message and stops before anything is read.
                    try
                    {
                        //查看文件是不是被打开
                        new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.None).Close();
                    }
                    catch
                    {
                        Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_Maximum_number_The_file_is_occupied_please_check}"));
                        return;
                    }

                    List<MqttAddressMonitorPointInfoModel> importData = new List<MqttAddressMonitorPointInfoModel>();
                    switch (MonitorImportExportType)
                    {
                        case ImportExportType.Cfg:
                            MqttImportExportCfg mqttImportExportCfg = new MqttImportExportCfg();
                            // The cfg reader is given the current Device, while the csv reader
                            // gets Guid.Empty. Both receive the visible list and false.
                            importData = mqttImportExportCfg.LoadFromData(openFileDialog.FileName, MonitorPointInfo, false, Device).ToList();
                            break;
                        case ImportExportType.Csv:
                            MqttImportExportCsv mqttImportExportCsv = new MqttImportExportCsv();
                            importData = mqttImportExportCsv.LoadFromData(openFileDialog.FileName, MonitorPointInfo, false, Guid.Empty).ToList();
                            break;
                        case ImportExportType.FL5:
                            break;
                        case ImportExportType.SIEMENS:
                            break;
                        default:
                            break;
                    }
                    // An empty import returns here, before any database write or reload.
                    if (importData.Count <= 0)
                    {
                        return;
                    }
                    using (IProgressMonitor progressMonitor =
                      AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
                    {
                        using (var subTask = progressMonitor.CreateSubTask(1))
                        {
                            List<string> insertNames = new List<string>();
                            List<string> upDateNames = new List<string>();
                            int index = 0;
                            foreach (var item in importData)
                            {
                                index++;
                                subTask.Progress = ((double)index / importData.Count);
                                AddressInfoDto addressDto = new AddressInfoDto();
                                // These visibility flags and UseAddressReference are cleared
                                // before Save, so the stored JSON always has them false.
                                item.VariableAddress.WordCountIsVisible = false;
                                item.VariableAddress.DataTypeIsVisible = false;
                                item.VariableAddress.SpeedIsVisible = false;
                                item.VariableAddress.SysRegIsVisible = false;
                                item.VariableAddress.UseAddressReferenceIsVisible = false;
                                item.VariableAddress.UseStationReferenceIsVisible = false;
                                item.VariableAddress.UseAddressReference = false;
                                item.VariableAddress.AddressLabelIsVisible = false;
                                item.VariableAddress.Save(addressDto);
                                // The name decides between update and insert. Importing "Temp1"
                                // when a point called "Temp1" exists rewrites that row; otherwise
                                // a new row is added.
                                if (IotMqttDAL.GetIotMqttMonitorPointByName(item.Name).Rows.Count > 0)
                                {
                                    // Text fields pass through EscapeSqlValue. Enum, number and
                                    // boolean fields are formatted directly.
                                    string upDateSql = $@" UPDATE IotMqttMonitorPoint SET GroupName='{EscapeSqlValue(item.GroupName)}',MonitorInternalTagType='{item.MonitorInternalTagType.ToString()}',AddressType='{item.AddressType.ToString()}',VariableAddress='{EscapeSqlValue(JsonConvert.SerializeObject(addressDto))}',DataType='{item.DataType.ToString()}',DecimalPlace='{item.DecimalPlace.ToString()}',IntergerPlace='{item.IntergerPlace.ToString()}'," +
                                                      $"StringLength='{item.StringLength.ToString()}',Encode='{EscapeSqlValue(item.Encode)}',IsPossibleHighLow='{item.IsPossibleHighLow}', " +
                                                      $"ReadWriteType='{item.ReadWriteType}',Unit='{EscapeSqlValue(item.Unit)}',Conversion='{item.Conversion}',MinValue='{EscapeSqlValue(item.MinValue)}',MaxValue='{EscapeSqlValue(item.MaxValue)}',GainValue='{EscapeSqlValue(item.GainValue)}',OffsetValue='{EscapeSqlValue(item.OffsetValue)}'," +
                                                      $"minProportion='{EscapeSqlValue(item.MinProportion)}',maxProportion='{EscapeSqlValue(item.MaxProportion)}',deadZone='{item.DeadZone.ToString()}'   WHERE Name='{EscapeSqlValue(item.Name)}' ";
                                    upDateNames.Add(upDateSql);
                                }
                                else
                                {
                                    string insertSql = $@" INSERT INTO IotMqttMonitorPoint (GroupName,MonitorInternalTagType,Name,AddressType,VariableAddress,DataType,DecimalPlace,IntergerPlace,StringLength,IsPossibleHighLow,Encode,ReadWriteType,Unit,Conversion,MinValue,MaxValue,GainValue,OffsetValue,minProportion,maxProportion,deadZone)values('{EscapeSqlValue(item.GroupName)}','{item.MonitorInternalTagType.ToString()}','{EscapeSqlValue(item.Name)}','{item.AddressType.ToString()}','{EscapeSqlValue(JsonConvert.SerializeObject(addressDto))}','{item.DataType.ToString()}'," +
                                                      $"'{item.DecimalPlace.ToString()}','{item.IntergerPlace.ToString()}','{item.StringLength.ToString()}','{item.IsPossibleHighLow}','{EscapeSqlValue(item.Encode)}','{item.ReadWriteType}','{EscapeSqlValue(item.Unit)}','{item.Conversion}','{EscapeSqlValue(item.MinValue)}','{EscapeSqlValue(item.MaxValue)}','{EscapeSqlValue(item.GainValue)}','{EscapeSqlValue(item.OffsetValue)}'," +
                                                      $"'{EscapeSqlValue(item.MinProportion)}','{EscapeSqlValue(item.MaxProportion)}','{item.DeadZone.ToString()}') ";
                                    insertNames.Add(insertSql);
                                }
                            }
                            // Inserts are sent before updates, each group in one call. A group
                            // with no statements is not sent.
                            if (insertNames.Count > 0)
                            {
                                OperationRecordDAL.UpdateOperationRecordFullName(insertNames);
                            }
                            if (upDateNames.Count > 0)
                            {
                                OperationRecordDAL.UpdateOperationRecordFullName(upDateNames);
                            }
                        }
                    }
                    using (IProgressMonitor progressMonitor =
                     AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:ProgressBarLoading}"), false, false))
                    {
                        // Progress is counted out of 10 steps, so it reports 0, 0.3, 0.5, 0.7, 0.8
                        // and then 1.0 as the refresh goes on.
                        int nsInt = 10;
                        int tnsInt = 0;
                        using (var subTask = progressMonitor.CreateSubTask(1))
                        {
                            subTask.Progress = (double)tnsInt / (double)(nsInt + 0);
                            //临时锁
                            lockOnlyPoint = false;
                            //重新添加完了解锁
                            GetPoint();
                            //记录设备
                            deviceId = Device;
                            // Captured after GetPoint, which does not change Device or Register.
                            reg = Register;
                            subTask.Progress = (double)3 / (nsInt);
                            Init();

                            // Same round trip through fresh values as in Create, so that the
                            // Device and Register setters filter again.
                            Device = Guid.NewGuid();
                            subTask.Progress = (double)5 / (nsInt);
                            Register = Guid.NewGuid().ToString();
                            subTask.Progress = (double)7 / (nsInt);
                            Device = deviceId;
                            Register = reg;
                            subTask.Progress = (double)8 / (nsInt);
                            MonitorPointInfoSelectAll(_selectAll);
                            FsProjectService.IsRecompileBuild = true;

                            NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsCopyDataConfigDelEnabled);
                            NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                            NotifyOfPropertyChange(() => IsSelectExitOk);
                            NotifyOfPropertyChange(() => IsInternalExitOk);
                            subTask.Progress = (double)10 / (nsInt);
                            FsProjectService.IsRecompileBuild = true;
                            IsIsCheckedSelectAll = false;
                            // Unlike the other refresh paths, import ends with everything
                            // unchecked. With a non-empty list this also sets _selectAll to false.
                            MonitorPointInfoSelectAll(IsIsCheckedSelectAll);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the import, including a parse or database error, is reported as a
                // file read failure.
                var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                System.Windows.MessageBox.Show(StringParser.Parse("${res:iotmqtt.System.exception.failed.to.read.file}"), caption);
            }
        }
        /// <summary>
        /// Matches the text before the first ':' in each device name. For example, a device named
        /// "PLC1:Main" matches "PLC1". The first match sets id and returns true. Otherwise id stays
        /// Guid.Empty and the result is false.
        /// </summary>
        private static bool TryGetDeviceIdByDeviceAlias(string name, out Guid id)
        {
            id = Guid.Empty;
            var device = (from p in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList()
                          where
                              p.Name.Split(':').Length>0 && p.Name.Split(':')[0] == name
                          select p).FirstOrDefault();
            if (device != null)
            {
                id = device.Id;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when a Bit address is asked of a Word or DWord register. A Word
        /// address on a Bit register throws, and the throw is caught here. That case, and every
        /// other one, returns false.
        /// </summary>
        private static bool IsUseWordResgisterAsBit(IRegister register, AddressType addressType)
        {
            try
            {
                AddressWidthType width = register.AddressWidth;
                switch (addressType)
                {
                    case AddressType.Bit:
                        return width == AddressWidthType.Word || width == AddressWidthType.DWord;
                    case AddressType.Word:
                        if (width == AddressWidthType.Bit)
                        {
                            throw new InvalidCastException("转换失败");
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// 导出配置
        /// </summary>
        public void ExportDataConfig()
        {
            switch (MonitorImportExportType)
            {
                case ImportExportType.Cfg:
                    MqttImportExportCfg mqttImportExportCfg = new MqttImportExportCfg();
                    mqttImportExportCfg.Export(MonitorPointInfo);
                    break;
                case ImportExportType.Csv:
                    MqttImportExportCsv mqttImportExportCsv = new MqttImportExportCsv();
                    mqttImportExportCsv.Export(MonitorPointInfo);
                    break;
                case ImportExportType.FL5:
                    break;
                case ImportExportType.SIEMENS:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Asks the address-label service about the current Device. Without a service it is false.
        /// </summary>
        public bool IsFL5Enabled
        {
            get
            {
                bool flg = false;
                {
                    var service = HmiServices.ProjectService.CurrentProject.Services;
                    if (service != null)
                    {
                        flg = service.AddressLabelService.IsFL5Device(Device);
                    }
                }
                return flg;
            }
        }
        /// <summary>
        /// Same check as IsFL5Enabled, for SIEMENS devices.
        /// </summary>
        public bool IsSIEMENSEnabled
        {
            get
            {
                bool flg = false;
                {
                    var service = HmiServices.ProjectService.CurrentProject.Services;
                    if (service != null)
                    {
                        flg = service.AddressLabelService.IsSIEMENSDevice(Device);
                    }
                }
                return flg;
            }
        }
        public void ImportExportType_Cvs()
        {
            ImportExportType = ImportExportType.Csv;
        }
        public void ImportExportType_Cfg()
        {
            ImportExportType = ImportExportType.Cfg;
        }
        public void ImportExportType_FL5()
        {
            ImportExportType = ImportExportType.FL5;
        }
        public void ImportExportType_SIEMENS()
        {
            ImportExportType = ImportExportType.SIEMENS;
        }
        /// <summary>
        /// The getter can change state. If FL5 or SIEMENS is chosen but the current device does not
        /// support it, it resets to Cfg. For example, choosing SIEMENS and then switching to
        /// another device makes the Device setter re-raise this property, which turns it back to
        /// Cfg.
        /// </summary>
        public ImportExportType ImportExportType
        {
            get
            {
                if ((MonitorImportExportType == ImportExportType.FL5 && IsFL5Enabled == false) ||
                    (MonitorImportExportType == ImportExportType.SIEMENS && IsSIEMENSEnabled == false))
                {
                    MonitorImportExportType = ImportExportType.Cfg;
                }
                return MonitorImportExportType;
            }
            set
            {
                if (value == MonitorImportExportType)
                {
                    return;
                }
                // Sets the backing field and notifies, so CanExport is re-raised after every real
                // change.
                MonitorImportExportType = value;
                NotifyOfPropertyChange(() => ImportExportType);
                NotifyOfPropertyChange(() => CanExport);
            }
        }
        /// <summary>
        /// False only for FL5 and SIEMENS, the two types that ExportDataConfig skips.
        /// </summary>
        public bool CanExport
        {
            get
            {
                return !(MonitorImportExportType == ImportExportType.FL5 || MonitorImportExportType == ImportExportType.SIEMENS);
            }
        }
        #endregion
        #region 时间格式
        private TimeFormatInfo timeFormatInfoData;
        /// <summary>
        /// The current time format. Preview, edit and SelectTimeFormat all act on it.
        /// </summary>
        public TimeFormatInfo TimeFormatInfoData
        {
            get { return timeFormatInfoData; }
            set
            {
                timeFormatInfoData = value;
                NotifyOfPropertyChange(() => TimeFormatInfoData);
            }
        }
        /// <summary>
        /// True when at least one time format is checked.
        /// </summary>
        public bool IsDelEnabled
        {
            get
            {
                if (TimeFormatInfoCollection.Count(x => x.IsSelected == true) <= 0)
                {
                    return false;
                }
                return true;
            }
        }
        public bool IsPreviewEnabled
        {
            get
            {
                if (TimeFormatInfoData == null)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Opens the time-format dialog on a blank UTC format. Guid.Empty marks it as new, while
        /// edits pass the existing Id. On OK it reloads the lists and clears the header checkbox.
        /// The try guards against the view not being created yet, or a header that is not a
        /// CheckBox.
        /// </summary>
        public void AddTimeFormat()
        {
            var windowManager = IoC.Get<IWindowManager>();
            var timeFormat = FenviDor.Models.HMI.MqttModel.TimeFormatInfo.CreateAsChild();
            timeFormat.IsEnableSetConn = false;
            timeFormat.Name = "";
            timeFormat.TimeFormat = "";
            timeFormat.TimeZone = TimeFormatInfo.TimeZoneType.UTC;
            timeFormat.Describe = "";
            timeFormat.IsSystem = false;
            FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel(timeFormat, TimeFormatInfoCollection,Guid.Empty);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                try
                {
                    (_view.TimeFormarDataGrid.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
        }
        private ICommand timecombinTypeEditCommand;
        /// <summary>
        /// Created once on first access. It can run only while a time format is current.
        /// </summary>
        public ICommand TimeFormatInfoEditCommand
        {
            get
            {
                return timecombinTypeEditCommand ?? (timecombinTypeEditCommand = new DelegateCommand(() =>
                {

                    UpdateTimeFormatData();
                }, () =>
                {
                    return TimeFormatInfoData != null;
                }));
            }
        }
        /// <summary>
        /// Passes a copy of the current time format, with its Id, to the dialog, so cancelling
        /// leaves the listed item untouched. On OK the reload creates new objects, and the last one
        /// becomes current.
        /// </summary>
        public void UpdateTimeFormatData()
        {
            if (TimeFormatInfoData == null)
            {
                return;
            }
            FenviDor.Models.HMI.MqttModel.TimeFormatInfo timeFormat = FenviDor.Models.HMI.MqttModel.TimeFormatInfo.CreateAsChild();
            timeFormat.TimeId = TimeFormatInfoData.TimeId;
            timeFormat.Id = TimeFormatInfoData.Id;
            timeFormat.Name = TimeFormatInfoData.Name;
            timeFormat.TimeFormat = TimeFormatInfoData.TimeFormat;
            timeFormat.TimeZone = TimeFormatInfoData.TimeZone;
            timeFormat.Describe = TimeFormatInfoData.Describe;
            timeFormat.IsSystem = TimeFormatInfoData.IsSystem;

            var windowManager = IoC.Get<IWindowManager>();
            FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel(timeFormat, TimeFormatInfoCollection, timeFormatInfoData.Id);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                TimeFormatInfoData = TimeFormatInfoCollection.LastOrDefault();
                try
                {
                    (_view.TimeFormarDataGrid.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
        }
        /// <summary>
        /// Same flow as UpdateTimeFormatData, reached from a different control.
        /// </summary>
        public void UpdateTimeFormat()
        {
            if (TimeFormatInfoData == null)
            {
                return;
            }
            FenviDor.Models.HMI.MqttModel.TimeFormatInfo timeFormat = FenviDor.Models.HMI.MqttModel.TimeFormatInfo.CreateAsChild();
            timeFormat.TimeId = TimeFormatInfoData.TimeId;
            timeFormat.Id = TimeFormatInfoData.Id;
            timeFormat.Name = TimeFormatInfoData.Name;
            timeFormat.TimeFormat = TimeFormatInfoData.TimeFormat;
            timeFormat.TimeZone = TimeFormatInfoData.TimeZone;
            timeFormat.Describe = TimeFormatInfoData.Describe;
            timeFormat.IsSystem = TimeFormatInfoData.IsSystem;
            var windowManager = IoC.Get<IWindowManager>();
            FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttTimeFormatViewModel(timeFormat, TimeFormatInfoCollection, timeFormatInfoData.Id);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                TimeFormatInfoData = TimeFormatInfoCollection.LastOrDefault();
                try
                {
                    (_view.TimeFormarDataGrid.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
        }

        /// <summary>
        /// Compares checked formats with all formats. An empty collection gives 0 == 0, so true.
        /// </summary>
        public bool TimeFormatCheckedSelectAll
        {
            get
            {
                if (TimeFormatInfoCollection?.Count(x => x.IsSelected) ==
                 TimeFormatInfoCollection.Count())
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public void TimeFormatSelect(object data, bool isSelected)
        {
            TimeFormatInfo timeFormat = data as TimeFormatInfo;
            if (timeFormat != null)
            {
                TimeFormatInfoCollection.FirstOrDefault(x => x.Id == timeFormat.Id).IsSelected = isSelected;
                TimeFormatInfoData = TimeFormatInfoCollection.FirstOrDefault(x => x.Id == timeFormat.Id);
            }
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
            try
            {
                (_view.TimeFormarDataGrid.Columns[0].Header as CheckBox).IsChecked = TimeFormatCheckedSelectAll;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Refuses to run when fewer than two formats exist; for example, with one format 1 - 1 = 0
        /// &lt; 1. After confirmation, any checked system format or format in use stops the whole
        /// delete before any row is removed.
        /// </summary>
        public void DelTimeFormat()
        {
            if (TimeFormatInfoCollection.Count - 1 < 1)
            {
                var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                System.Windows.MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_Must.preserve.a.time.format}"), caption);
                return;
            }
            if (Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemMessage}"),
                ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) !=
                MessageBoxResult.OK)
            {
                return;
            }
            var items = TimeFormatInfoCollection.Where(x => x.IsSelected == true).ToList();
            if (items.Count > 0)
            {
                //"系统默认设置时间格式不能删除"
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].IsSystem == true)
                    {
                        var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        System.Windows.MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.Systemdefault.settings.cannotbedeleted}"), caption);
                        return;
                    }
                    if (IotMqttDAL.GetMqttTimeFormatUse(items[i].TimeId).Rows.Count > 0)
                    {
                        var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        System.Windows.MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.iotmqtt.The.time.format.is.in.use.and.cannot.be.deleted}"), caption);
                        return;
                    }
                }

                //移除集合中的数据
                for (int i = 0; i < items.Count; i++)
                {
                    if (TimeFormatInfoCollection.Count - 1 < 1)
                    {
                        break;
                    }
                    // Rows are deleted by TimeId. The in-memory list is rebuilt only once,
                    // afterwards, by GetPointInternalVariableData.
                    IotMqttDAL.DeleteMqttTimeFormatInfo(items[i].TimeId);
                }
                GetPointInternalVariableData();
                try
                {
                    (_view.TimeFormarDataGrid.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
        }
        /// <summary>
        /// Checks or clears every format and makes the last one current. An empty collection leaves
        /// it null.
        /// </summary>
        public void TimeFormatSelectAll(bool selected)
        {
            TimeFormatInfoCollection.ForEach(x =>
            {
                x.IsSelected = selected;
            });
            TimeFormatInfoData = TimeFormatInfoCollection.LastOrDefault();
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsPreviewEnabled);
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
        }
        /// <summary>
        /// Shows the current format with a sample value in place of each token. Longer tokens are
        /// replaced first, so "yyyy" is handled before "yy" and "y". For 12345 ms since the epoch,
        /// "unix-long-m-utc" becomes 12345 and "unix-long-s-utc" becomes 12.345. Any exception is
        /// swallowed and nothing is shown.
        /// </summary>
        public void TimeFormatPreview()
        {
            try
            {
                NotifyOfPropertyChange(() => IsSelectTimeFormat);
                DateTime dateTime = System.DateTime.Now;

                // Milliseconds since the Unix epoch in UTC, cut to a whole number by the cast.
                TimeSpan elapsedTime = DateTimeOffset.UtcNow - new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
                long elapsedTicks = (long)elapsedTime.TotalMilliseconds;
                if (TimeFormatInfoData == null)
                {
                    TimeFormatInfoData = TimeFormatInfoCollection.FirstOrDefault();
                }
                // The calendar tokens use local DateTime.Now, not the format's TimeZone setting.
                string timeStr = TimeFormatInfoData.TimeFormat.
                    Replace("unix-long-m-utc", Convert.ToDecimal(elapsedTicks).ToString()).//UNIX-MS毫秒
                    Replace("unix-long-s-utc", (Convert.ToDecimal(elapsedTicks) / 1000).ToString()).//UNIX-秒
                    Replace("unix-string-m-utc", elapsedTicks.ToString()).//UNIX-MS毫秒STRING
                    Replace("unix-string-s-utc", (Convert.ToDecimal(elapsedTicks) / 1000).ToString()).//UNIX-秒STRING
                    Replace("unix-float-m-utc", elapsedTicks.ToString() + ".0").//UNIX-MS毫秒FLOAT
                    Replace("yyyy", dateTime.ToString("yyyy")).
                    Replace("yyy", dateTime.ToString("yyy")).
                    Replace("yy", dateTime.ToString("yy")).
                    Replace("y", dateTime.ToString("yy")).
                    Replace("MM", dateTime.ToString("MM")).
                    Replace("M", dateTime.ToString("MM")).
                    Replace("dd", dateTime.ToString("dd")).
                    Replace("d", dateTime.ToString("dd")).
                    Replace("HH", dateTime.ToString("HH")).
                    Replace("hh", dateTime.ToString("HH")).
                    Replace("h", dateTime.ToString("HH")).
                    Replace("mm", dateTime.ToString("mm")).
                    Replace("m", dateTime.ToString("mm")).
                    Replace("ss", dateTime.ToString("ss")).
                    Replace("s", dateTime.ToString("ss")).
                    Replace("ttt", dateTime.ToString("fff")).
                    Replace("tt", dateTime.ToString("ff")).
                    Replace("t", dateTime.ToString("f"));
                var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                System.Windows.MessageBox.Show(timeStr, caption);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// True whenever a time format is current.
        /// </summary>
        public bool IsSelectTimeFormat
        {
            get
            {
                if (TimeFormatInfoData != null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 选中确定保存时间格式
        /// </summary>
        public void SelectTimeFormat()
        {
            // Closes with true only when a time format is current; otherwise it does nothing.
            NotifyOfPropertyChange(() => IsSelectTimeFormat);
            if (TimeFormatInfoData != null)
            {
                this.TryClose(true);
            }
        }
        #endregion
        #region 组合类型
        /// <summary>
        /// True when at least one combination type is checked.
        /// </summary>
        public bool IsBinTypeDelEnabled
        {
            get
            {
                if (CombinationTypeDatas.Count(x => x.IsSelected == true) <= 0)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// True when a combination type is current, which is also what the edit command checks.
        /// </summary>
        public bool IsUpdateEnabled
        {
            get
            {
                if (CombinationTypeSelectedItem == null)
                {
                    return false;
                }
                return true;
            }
        }
        private CombinationTypeInfo combinationTypeSelectedItem;
        public CombinationTypeInfo CombinationTypeSelectedItem
        {
            get
            {
                return combinationTypeSelectedItem;
            }
            set
            {
                combinationTypeSelectedItem = value;
                NotifyOfPropertyChange(() => CombinationTypeSelectedItem);
            }
        }
        /// <summary>
        /// Opens the combination-type dialog on a blank item with connection 0. On OK it reloads,
        /// makes the last type current and clears the header checkbox.
        /// </summary>
        public void CreateBinationType()
        {
            FenviDor.Models.HMI.MqttModel.CombinationTypeInfo addInfo = FenviDor.Models.HMI.MqttModel.CombinationTypeInfo.CreateAsChild();
            var windowManager = IoC.Get<IWindowManager>();
            FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel(addInfo,0);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
                try
                {
                    (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
        }
        private ICommand combinTypeEditCommands;
        public ICommand CombinTypeEditCommand
        {
            get
            {
                // Created once on first access. It runs UpdateBinationTypeSelEcet while a
                // combination type is current.
                return combinTypeEditCommands ?? (combinTypeEditCommands = new DelegateCommand(() =>
                {

                    UpdateBinationTypeSelEcet();
                }, () =>
                {
                    return CombinationTypeSelectedItem != null;
                }));
            }
        }
        /// <summary>
        /// Edits a copy of the current combination type and passes its own ConnId to the dialog. On
        /// OK it reloads and makes the last type current. Cancelling leaves the list as it was.
        /// </summary>
        public void UpdateBinationTypeSelEcet()
        {
            if (CombinationTypeSelectedItem == null)
            {
                return;
            }
            FenviDor.Models.HMI.MqttModel.CombinationTypeInfo addInfo = FenviDor.Models.HMI.MqttModel.CombinationTypeInfo.CreateAsChild();
            addInfo.Id = CombinationTypeSelectedItem.Id;
            addInfo.ConnId = CombinationTypeSelectedItem.ConnId;
            addInfo.IsSystem = CombinationTypeSelectedItem.IsSystem;
            addInfo.Name = CombinationTypeSelectedItem.Name;
            addInfo.Format = CombinationTypeSelectedItem.Format;
            addInfo.Describe = CombinationTypeSelectedItem.Describe;
            addInfo.IsSystem = CombinationTypeSelectedItem.IsSystem;
            var windowManager = IoC.Get<IWindowManager>();
            FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel(addInfo, addInfo.ConnId);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
                try
                {
                    (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
        }
        /// <summary>
        /// Same flow as UpdateBinationTypeSelEcet, reached from a different control.
        /// </summary>
        public void UpdateBinationType()
        {
            if (CombinationTypeSelectedItem == null)
            {
                return;
            }
            FenviDor.Models.HMI.MqttModel.CombinationTypeInfo addInfo = FenviDor.Models.HMI.MqttModel.CombinationTypeInfo.CreateAsChild();
            addInfo.Id = CombinationTypeSelectedItem.Id;
            addInfo.ConnId = CombinationTypeSelectedItem.ConnId;
            addInfo.IsSystem = CombinationTypeSelectedItem.IsSystem;
            addInfo.Name = CombinationTypeSelectedItem.Name;
            addInfo.Format = CombinationTypeSelectedItem.Format;
            addInfo.Describe = CombinationTypeSelectedItem.Describe;
            addInfo.IsSystem = CombinationTypeSelectedItem.IsSystem;

            var windowManager = IoC.Get<IWindowManager>();
            FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel viewModel = new FenviDor.HMI.Controls.MqttLib.MqttCombinationTypeViewModel(addInfo, addInfo.ConnId);
            var res = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (res == true)
            {
                GetPointInternalVariableData();
                CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
                try
                {
                    (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
        }
        /// <summary>
        /// Adds a copy of each checked combination type, with connection 0 and IsSystem false. The
        /// name gets "_copy" plus a number. The lists are then reloaded and the last type made
        /// current.
        /// </summary>
        public void CopyBinationType()
        {
            #region 选中复制多选

            List<long> nums = new List<long>();
            long maxNum = 0;
            bool isGT = false;
            foreach (var item in CombinationTypeDatas.Where(x => x.IsSelected))
            {
                string newName = item.Name + "_copy";

                foreach (DataRow row in FenviDor.DAL.IotMqttDAL.GetMqttBinationTypeByNameExTent(newName,0).Rows)
                {
                    string itemName = row["Name"].ToString();
                    // Only returned names that contain the base "_copy" name count. Each adds 0,
                    // plus its trailing number if it has one. For example, "Mode_copy" and
                    // "Mode_copy4" give {0,0,4}, so the copy is named "Mode_copy5".
                    if (itemName.Contains(newName))
                    {
                        isGT = true;
                        nums.Add(0);
                        Match match = Regex.Match(itemName, @"_copy(\d+)$");
                        if (match.Success)
                        {
                            string numStr = match.Groups[1].Value;
                            long num = 0;
                            if (long.TryParse(numStr, out num))
                            {
                                nums.Add(num);
                            }
                        }
                    }
                }
                if (isGT)
                {
                    maxNum = nums.Max() + 1;
                    newName += string.Format("{0}", maxNum);
                }
                // The new type's format and description come from the source item.
                FenviDor.DAL.IotMqttDAL.AddBinationType(0, newName, item.Format,
            item.Describe, false);
            }
            GetPointInternalVariableData();
            CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
            try
            {
                (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = false;
            }
            catch (Exception)
            {
            }
            #endregion
        }
        /// <summary>
        /// After confirmation, the first checked type that is a system type or in use stops the
        /// whole delete with a message. Otherwise every checked type is deleted by Id, then the
        /// lists reload and the last type becomes current.
        /// </summary>
        public void DelBinationType()
        {
            var caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            if (Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.Delete.combination.type}"),
              caption, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) !=
              MessageBoxResult.OK)
            {
                return;
            }
            var isUse = false;
            var isSys = false;
            foreach (var item in CombinationTypeDatas.Where(x => x.IsSelected == true).ToList())
            {
                if (item.IsSystem == true)
                {
                    isSys = true;
                    var tip = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    System.Windows.MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.Systemdefault.settings.cannotbedeleted}"), tip);
                    return;
                }
                if (IotMqttDAL.GetBinationTypeUse(item.Id).Rows.Count > 0)
                {
                    isUse = true;
                    var tip = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    System.Windows.MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}"), tip);
                    return;
                }
            }
            if (isSys == false && isUse == false)
            {
                CombinationTypeDatas.Where(x => x.IsSelected == true).ToList().ForEach(x =>
                {
                    IotMqttDAL.DeleteBinationType(x.Id);
                });
                GetPointInternalVariableData();
                CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
                try
                {
                    (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = false;
                }
                catch (Exception)
                {
                }
            }
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
        }
        /// <summary>
        /// Checks or clears every combination type and makes the last one current.
        /// </summary>
        public void BinationTypeSelectAll(bool selected)
        {
            CombinationTypeDatas.ForEach(x =>
            {
                x.IsSelected = selected;
            });
            CombinationTypeSelectedItem = CombinationTypeDatas.LastOrDefault();
            NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            NotifyOfPropertyChange(() => IsSelectBinationType);
        }

        /// <summary>
        /// Compares checked types with all types. An empty collection gives true.
        /// </summary>
        public bool ComBinTypeCheckedSelectAll
        {
            get
            {
                if (CombinationTypeDatas?.Count(x => x.IsSelected) ==
                 CombinationTypeDatas.Count())
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public void BinationTypeSelectCheck(object obj, bool selected)
        {
            CombinationTypeInfo typeInfo = obj as CombinationTypeInfo;
            if (typeInfo != null)
            {
                if (CombinationTypeDatas.FirstOrDefault(x => x.Id == typeInfo.Id) != null)
                {
                    CombinationTypeDatas.FirstOrDefault(x => x.Id == typeInfo.Id).IsSelected = selected;
                    CombinationTypeSelectedItem = CombinationTypeDatas.FirstOrDefault(x => x.Id == typeInfo.Id);
                }
                NotifyOfPropertyChange(() => IsBinTypeDelEnabled);
                NotifyOfPropertyChange(() => IsUpdateEnabled);
                NotifyOfPropertyChange(() => IsSelectBinationType);
                try
                {
                    (_view.CombinType.Columns[0].Header as CheckBox).IsChecked = ComBinTypeCheckedSelectAll;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 选中确定保存时组合类型（刷新列表）
        /// </summary>
        public bool IsSelectBinationType
        {
            // True whenever a combination type is current, whether or not any checkbox is set.
            get
            {
                if (CombinationTypeSelectedItem != null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Closes with true only when a combination type is current; otherwise it does nothing.
        /// </summary>
        public void SelectBinationType()
        {
            NotifyOfPropertyChange(() => IsSelectBinationType);
            if (CombinationTypeSelectedItem != null)
            {
                this.TryClose(true);
            }
        }
        #endregion
    }
}
