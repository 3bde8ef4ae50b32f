/*
 * Backs a WPF dialog that lists, filters, sorts, edits, imports and exports the project's address
 * labels, for either the ordinary library or the MQTT one chosen by IsMqttLabel. The constructors
 * copy the matching labels from Model.AddressLabels into cacheAddressLabels. Every add, edit,
 * copy, delete and import then works on that cache and on cacheDelAddressLabels. When the view
 * closes with IsModelModify set, RefreshModel writes both lists back into the model and saves it.
 * Init builds the live SelectedAddressLabels rows when the view loads, and the Device, Register,
 * Information and GroupName setters rebuild them through RefreshData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ContinuousLinq;
using Torvoto;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls.ImportAndExport;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Project;
using Torvoto.Presentation.Services;
using Torvoto.Obdetor.Commons.Windows.Commands;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Application = System.Windows.Application;
using Enume = FenviDor.Hmi.AddressLabel.ImportExportType;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;
using IoC = Caliburn.Micro.IoC;
using IWindowManager = Caliburn.Micro.IWindowManager;
namespace FenviDor.HMI.Controls
{
    public class AddressLabelViewModel : DialogScreenBase<AddressLabelLibInfo>
    {
        /// <summary>
        /// Key under which PropertyService keeps the last grid sort, as an index from 1 to 12 that
        /// SetSort understands. When nothing is stored the default 0 is read, and SetSort leaves
        /// the view unchanged for it.
        /// </summary>
        private const string ADDRESS_LABEL_SORT_SETTING = "AddressLabelSortSetting";
        /// <summary>
        /// True only while Init rebuilds the list. The SelectedAddressLabel setter ignores every
        /// assignment while it is set, so replacing SelectedAddressLabels and resetting the device
        /// cannot move the selection partway through.
        /// </summary>
        bool isInit = false;
        AddressLabelInfo _selectedItem;
        /// <summary>
        /// The selected label itself. Assigning it also points SelectedAddressLabel at the grid row
        /// that wraps the same label. That setter assigns SelectedItem back, but its Equals check
        /// stops the round trip after one pass. Before Init has built SelectedAddressLabels, only
        /// the field changes.
        /// </summary>
        public AddressLabelInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange("SelectedItem");

                if (IsNotifying && SelectedAddressLabels != null)
                {
                    SelectedAddressLabel = SelectedAddressLabels.FirstOrDefault(p => p.AddressLabelInfo == SelectedItem);
                }
            }
        }

        /// <summary>
        /// Set by each successful add, edit, copy, delete and import. OnViewClosed writes the cache
        /// back into the model only when this is true.
        /// </summary>
        public bool IsModelModify { get; set; }

        bool _isNotify = true;
        /// <summary>
        /// _useFilter, _filterCase and _filterType are fixed by the constructor and decide what
        /// LabelFilter lets through. When _useFilter is false, every label passes.
        /// </summary>
        readonly bool _useFilter;
        readonly AddressLabelFilterCase _filterCase;
        /// <summary>
        /// Working list that the dialog edits: the model's labels whose IsMqttLabel matches the
        /// library kind. Labels removed from it go to cacheDelAddressLabels. RefreshModel
        /// reconciles both lists with Model.AddressLabels using Name, device id and MQTT flag as
        /// the key.
        /// </summary>
        public FenviDor.Models.HMI.AddressLabelCollection cacheAddressLabels = new FenviDor.Models.HMI.AddressLabelCollection();
        public List<AddressLabelInfo> cacheDelAddressLabels = new List<AddressLabelInfo>();
        readonly AddressType _filterType;
        /// <summary>
        /// _deviceInfo is the local device, resolved only for the device-specific filter cases.
        /// _registerId is that device's register named "RW" and is set only for OnlyDeviceRWReg.
        /// LabelFilter uses both, and they also pin the device and register of new or edited
        /// labels.
        /// </summary>
        readonly AddressDeviceInfo _deviceInfo;
        readonly uint _registerId;
        private string _internalVariableVisibility;
        private AddressSelectedMqttTagInfo _selectedMqttTagInfo;
        private int binationTypeId;
        private bool isChecked;
        /// <summary>
        /// Connection id passed to MqttLibraryBitWordViewModel when an MQTT selection is confirmed.
        /// Only the connId constructor sets it; otherwise it stays 0.
        /// </summary>
        private int ConnId = 0;
        public bool IsMultSel = false;
        private string _regTypeStr;
        #region Constructors

        /// <summary>
        /// Filters by data type only. Bit selects OnlyBitType and any other type selects
        /// OnlyWordType, and only the add action for that type is enabled. AddressLabelLoad then
        /// fills the cache from the library for the given MQTT flag.
        /// </summary>
        public AddressLabelViewModel(AddressType type, bool isMqttLabel = false)
            : base(FsProjectService.CurrentProject.AddressLabelLib, true, false, true)
        {
            DisplayName = "${res:FenviDor.HMIControls.AddressLabel.WinTitle}".Parse();
            SelectedItem = null;
            _useFilter = true;
            _filterType = type;

            if (_filterType == AddressType.Bit)
            {
                _filterCase = AddressLabelFilterCase.OnlyBitType;
                CanAddNewBitAddress = true;
                CanAddNewWordAddress = false;
            }
            else
            {
                _filterCase = AddressLabelFilterCase.OnlyWordType;

                CanAddNewWordAddress = true;
                CanAddNewBitAddress = false;
            }

            // IsMqttLabel is set before the load so that its setter picks the title and panel
            // visibility. The same flag then decides which labels enter the cache.
            IsMqttLabel = isMqttLabel;
            AddressLabelLoad(isMqttLabel);
        }
        /// <summary>
        /// Holds a Visibility name as text, either Visible or Collapsed, for the internal-variable
        /// panel. Only this class changes it, and the setter skips the notification when the value
        /// is unchanged.
        /// </summary>
        public string InternalVariableVisibility
        {
            get { return _internalVariableVisibility; }
            private set
            {
                if (value == _internalVariableVisibility)
                    return;
                _internalVariableVisibility = value;
                NotifyOfPropertyChange(() => InternalVariableVisibility);
            }
        }

        /// <summary>
        /// Works like the type constructor but takes the filter case directly. The three device
        /// cases also resolve the local device through IAddressDeviceManager. OnlyDeviceRWReg
        /// further reads the Id of that device's register named "RW", so such a register has to
        /// exist for FirstOrDefault to return an object. None turns filtering off.
        /// </summary>
        public AddressLabelViewModel(AddressLabelFilterCase filterCase, bool isMqttLabel = false)
            : base(FsProjectService.CurrentProject.AddressLabelLib, true, false, true)
        {
            DisplayName = "${res:FenviDor.HMIControls.AddressLabel.WinTitle}".Parse();
            SelectedItem = null;
            _useFilter = true;
            _filterCase = filterCase;

            switch (_filterCase)
            {
                case AddressLabelFilterCase.OnlyBitType:
                    _filterType = AddressType.Bit;
                    break;
                case AddressLabelFilterCase.OnlyWordType:
                    _filterType = AddressType.Word;
                    break;
                case AddressLabelFilterCase.OnlyDeviceRWReg:
                    _filterType = AddressType.Word;
                    _deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    _registerId = _deviceInfo.Registers.FirstOrDefault(t => t.Name == "RW")
                        .Id;
                    break;
                case AddressLabelFilterCase.OnlyWordTypeAndSpecifiedDevice:
                    _filterType = AddressType.Word;
                    _deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    break;
                case AddressLabelFilterCase.OnlyBitTypeAndSpecifiedDevice:
                    _filterType = AddressType.Bit;
                    _deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    break;
                case AddressLabelFilterCase.None:
                    _useFilter = false;
                    break;
            }
            // Only one add action stays enabled: the bit action when _filterType is Bit, and the
            // word action for anything else.
            if (_filterType == AddressType.Bit)
            {
                CanAddNewBitAddress = true;
                CanAddNewWordAddress = false;
            }
            else
            {
                CanAddNewWordAddress = true;
                CanAddNewBitAddress = false;
            }

            IsMqttLabel = isMqttLabel;
            AddressLabelLoad(isMqttLabel);
        }

        /// <summary>
        /// Describes the current pick for MQTT binding: its TagId, its Name, and whether it is a
        /// monitored library label (Monitor) or an internal variable (Internal). The
        /// SelectedAddressLabel and SelectedInternalVariable setters replace it with a new object
        /// on every change.
        /// </summary>
        public AddressSelectedMqttTagInfo SelectedMqttTagInfo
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
        /// BinationTypeId and IsChecked are copied from MqttLibraryBitWordViewModel after its
        /// dialog returns true, so they can be read from this view model once it has closed.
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

        /// <summary>
        /// MQTT libraries first ask for a data type; the dialog closes with true only when that
        /// step is confirmed, and base.OK runs only then.
        /// </summary>
        public override void OK()
        {
            #region 实现mqtt内部变量 和 点位库变量的关联关系,即无论是在库中选变量还是在内部变量中选变量,都必须先选择类型
            //如果是mqtt内部变量 先选类型
            if (IsMqttLabel)
            {
                // The type dialog receives the current SelectedMqttTagInfo and ConnId. Any result
                // other than true, including null when the window is simply closed, returns
                // without calling base.OK, so this dialog stays open.
                var win = IoC.Get<IWindowManager>();
                var viewModel = new MqttLibraryBitWordViewModel(SelectedMqttTagInfo, ConnId);
                var result = win.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (result == true)
                {
                    BinationTypeId = viewModel.BinationTypeId;
                    IsChecked = viewModel.IsChecked;
                    base.OK();
                }
                return;
            }
            #endregion

            base.OK();
        }

        /// <summary>
        /// Repeats the MQTT type step for internal variables but closes with TryClose(true) instead
        /// of base.OK. For a non-MQTT library it does nothing.
        /// </summary>
        public void InternalOk()
        {

            if (IsMqttLabel)
            {
                var win = IoC.Get<IWindowManager>();
                var viewModel = new MqttLibraryBitWordViewModel(SelectedMqttTagInfo, ConnId);
                var result = win.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (result == true)
                {
                    BinationTypeId = viewModel.BinationTypeId;
                    IsChecked = viewModel.IsChecked;
                    this.TryClose(true);
                }

            }
        }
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
        /// Checks or unchecks every internal variable. The tag info is reset first. When selecting,
        /// the last variable becomes SelectedInternalVariable and its setter fills the tag info.
        /// Clearing leaves the tag info empty, and so does an empty list, because LastOrDefault
        /// then returns null.
        /// </summary>
        public void InternalVariableSelectAll(bool selected)
        {
            SelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
            InternalVariableData.ForEach(x => x.IsChecked = selected); ;
            if (selected)
                SelectedInternalVariable = InternalVariableData.LastOrDefault();
        }

        /// <summary>
        /// Unfiltered constructor. Both add actions are enabled, internal variables are read from
        /// the database, and their panel starts collapsed.
        /// </summary>
        public AddressLabelViewModel(bool isMqttLabel = false)
            : base(FsProjectService.CurrentProject.AddressLabelLib, false, false, true)
        {
            _useFilter = false;
            CanAddNewBitAddress = true;
            CanAddNewWordAddress = true;
            DisplayName = "${res:FenviDor.HMIControls.AddressLabel.WinTitle}".Parse();
            SelectedItem = null;
            IsMqttLabel = isMqttLabel;
            AddressLabelLoad(isMqttLabel);
            GetInternalVariableData();
            InternalVariableVisibility = Visibility.Collapsed.ToString();
        }
        /// <summary>
        /// Unfiltered constructor that takes a connection id for MQTT binding. intVariaDisplay 0
        /// shows the internal-variable panel with only 加工模式 entries, and 1 shows it with only 工作状态
        /// entries. Any other value, such as the default -1, keeps the panel collapsed.
        /// </summary>
        public AddressLabelViewModel(int connId = 0, bool isMultSel = false, bool isMqttLabel = false, int intVariaDisplay = -1,bool isShowOK = false)
            : base(FsProjectService.CurrentProject.AddressLabelLib, false, false, true)
        {
            this.IsMultSel = isMultSel;
            ConnId = connId;
            IsShowOK = isShowOK;
            CanAddNewBitAddress = true;
            CanAddNewWordAddress = true;
            DisplayName = "${res:FenviDor.HMIControls.AddressLabel.WinTitle}".Parse();
            SelectedItem = null;
            IsMqttLabel = isMqttLabel;
            AddressLabelLoad(isMqttLabel);
            GetInternalVariableData();
            InternalVariableVisibility = Visibility.Collapsed.ToString();
            if (intVariaDisplay == 0)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();
                // The filtered result replaces InternalVariableData instead of being filtered in
                // place, so the private setter raises the change for bindings.
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.加工模式).ToObservableCollection();

            }
            else if (intVariaDisplay == 1)
            {
                InternalVariableVisibility = Visibility.Visible.ToString();
                InternalVariableData = InternalVariableData.Where(x => x.Function == AddressFunctionType.工作状态).ToObservableCollection();
            }
        }
        private ObservableCollection<AddressInternalVariableInfo> _InternalVariableData;

        public ObservableCollection<AddressInternalVariableInfo> InternalVariableData
        {
            get { return _InternalVariableData; }
            private set
            {
                if (value == _InternalVariableData)
                    return;
                _InternalVariableData = value;
                NotifyOfPropertyChange(() => InternalVariableData);
            }
        }
        /// <summary>
        /// Reads the internal variables from IotMqttDAL.GetMqttLibraryInternalVariable into a fresh
        /// collection. Each row needs Id as integer text, because Convert.ToInt32 throws otherwise.
        /// Function is parsed by name with Enum.TryParse. Describe goes through StringParser.Parse
        /// so that resource placeholders inside it are resolved.
        /// </summary>
        private void GetInternalVariableData()
        {
            InternalVariableData = new ObservableCollection<AddressInternalVariableInfo>();
            var dt = IotMqttDAL.GetMqttLibraryInternalVariable();
            foreach (DataRow row in dt.Rows)
            {
                int id = Convert.ToInt32(row["Id"].ToString());
                var fun = row["Function"].ToString();
                var ParseFun = AddressFunctionType.加工模式;
                Enum.TryParse(fun, out ParseFun);
                var Function = ParseFun;
                var Name = row["Name"].ToString();
                var DataType = row["DataType"].ToString();
                var Describe = StringParser.Parse(row["Describe"].ToString());
                var data = AddressInternalVariableInfo.CreateAsChild();
                data.Id = id;
                data.Function = Function;
                data.Name = Name;
                data.DataType = DataType;
                data.Describe = Describe;
                InternalVariableData.Add(data);
            }
        }

        /// <summary>
        /// Runs when an internal variable's check box changes. Assigning SelectedInternalVariable
        /// already builds tag info with TagId, the Internal type and the Name. A check therefore
        /// only rewrites the type and name, and an uncheck keeps that info. Data that is not an
        /// AddressInternalVariableInfo leaves the tag info empty.
        /// </summary>
        public void InternalVariableChecked(object data, bool isSelected)
        {
            SelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
            if (data is AddressInternalVariableInfo internalVariableInfo)
            {
                SelectedInternalVariable = internalVariableInfo;
                if (isSelected)
                {
                    this.SelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                    this.SelectedMqttTagInfo.Name = internalVariableInfo.Name;
                }
            }
        }
        #endregion

        /// <summary>
        /// Device list taken straight from the IAddressDeviceManager service, resolved again on
        /// every read.
        /// </summary>
        public IList<AddressDeviceInfo> DataContext
        {
            get { return Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().AddressDevices; }
        }

        AddressLabelView View;

        /// <summary>
        /// Keeps the created view in View. OnViewLoaded, DefaultSort, SelChanged and the sorting
        /// handler all use View.AddrGrid, so they work only after this has run.
        /// </summary>
        protected override object CreateView()
        {
            View = new AddressLabelView();
            NotifyOfPropertyChange(() => IsMqttLabel);
            return View;
        }


        /// <summary>
        /// Builds the grid rows and restores the selection once the view is loaded. isExportLabel
        /// stays true until the view closes or RefreshModel finishes.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            PerfLog.StartPerfLog("OpenAddressLabelSelectorAndLocate===>");
            base.OnViewLoaded(view);
            OperationRecordDAL.isExportLabel = true;

            var s = (view as AddressLabelView).Parent;
            // Init suppresses SelectedAddressLabel changes, so the row for the preset SelectedItem
            // is looked up afterwards. If no row matches, the grid index is cleared to -1.
            Init();
            SelectedAddressLabel = SelectedAddressLabels.FirstOrDefault(p => p.AddressLabelInfo == SelectedItem);
            if (SelectedAddressLabel != null)
            {
                CanCopySelLabelInfo = true;
                CanChangeSelLabelInfo = true;
                // This handler keeps CanDelSel and CanDelAll current when the row's IsChecked
                // changes. SelChanged moves it to whichever row becomes selected.
                SelectedAddressLabel.PropertyChanged += AddressLabelViewModel_PropertyChanged;
            }
            else
            {
                View.AddrGrid.SelectedIndex = -1;
            }

            NotifyOfPropertyChange(() => IsMqttLabel);
            // The group column is found by its localized header text and is hidden for a non-MQTT
            // library.
            var header = "${res:HmiConfiguration_OPCUATag_GroupName}".Parse();
            var index = View.AddrGrid.Columns.FindIndex(x => x.Header.ToString() == header);
            if (!this.IsMqttLabel)
            {
                View.AddrGrid.Columns[index].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The Information setter already refreshes when the text differs. The explicit notify and
        /// RefreshData here run the filter again for every change in the box.
        /// </summary>
        private void Information_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            Information = textBox.Text;
            NotifyOfPropertyChange(() => Information);
            RefreshData();
        }

        private void GroupName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            GroupName = textBox.Text;
            NotifyOfPropertyChange(() => GroupName);
            RefreshData();
        }

        /// <summary>
        /// Subscribes to grid sorting and to both filter boxes. OnViewClosed removes the same three
        /// handlers, so any handler added here must also be removed there.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            #region 绑定事件
            this.View.AddrGrid.Sorting += AddrGrid_Sorting;
            this.View.Information.TextChanged += Information_TextChanged;
            this.View.GroupName.TextChanged += GroupName_TextChanged;
            #endregion
        }


        /// <summary>
        /// Writes back under a wait dialog only when IsModelModify is set. It then unhooks the
        /// handlers and clears isExportLabel before the base close runs.
        /// </summary>
        protected override void OnViewClosed()
        {

            #region 拖拉式关闭窗口,进行异步保存数据,主要是库地址变量提供此功能
            using (var m = AsynchronousWaitDialog.ShowWaitDialog("${res:FileSaving}".Parse(), false, false))
            {
                using (var subTask = m.CreateSubTask(1))
                {
                    if (IsModelModify)
                    {
                        RefreshModel();
                    }
                }
            }
            #endregion

            #region 解除绑定事件
            this.View.AddrGrid.Sorting -= AddrGrid_Sorting;
            this.View.Information.TextChanged -= Information_TextChanged;
            this.View.GroupName.TextChanged -= GroupName_TextChanged;
            #endregion
            OperationRecordDAL.isExportLabel = false;
            base.OnViewClosed();
        }

        /// <summary>
        /// Reconciles the cache with Model.AddressLabels, using Name, device id and IsMqttLabel as
        /// the key, then saves. A cached label with no match in the model is added; a match gets
        /// Description, GroupName and AddressInfo copied onto it. Each cached key is also removed
        /// from the delete list, so a label that was deleted and then re-added is kept. Example:
        /// cache {A on device 1}, delete list {A on device 1, B on device 1}: A is updated and only
        /// B leaves the model.
        /// </summary>
        private void RefreshModel()
        {
            foreach (var cache in cacheAddressLabels)
            {
                var e = Model.AddressLabels.FirstOrDefault(p => p.Name == cache.Name && p.AddressInfo.DeviceId == cache.AddressInfo.DeviceId && p.IsMqttLabel == cache.IsMqttLabel);
                if (e == null)
                {
                    Model.AddressLabels.Add(cache);
                }
                else
                {
                    e.Description = cache.Description;
                    e.GroupName = cache.GroupName;
                    e.AddressInfo = cache.AddressInfo;
                }

                cacheDelAddressLabels.RemoveAll(p => p.Name == cache.Name && p.AddressInfo.DeviceId == cache.AddressInfo.DeviceId && p.IsMqttLabel == cache.IsMqttLabel);
            }

            foreach (var del in cacheDelAddressLabels)
            {
                Model.AddressLabels.RemoveAll(p => p.Name == del.Name && p.AddressInfo.DeviceId == del.AddressInfo.DeviceId && p.IsMqttLabel == del.IsMqttLabel);
            }

            // A model flagged IsNew is written with SaveToFile under its FileName; any other model
            // is saved with Save.
            if (Model.IsNew)
            {
                Model.SaveToFile(Model.FileName);
            }
            else
            {
                Model.Save();
            }
            OperationRecordDAL.isExportLabel = false;
        }

        /// <summary>
        /// Filter for the cache's default view and for the lists that RefreshData builds. With
        /// filtering off, every item passes. Otherwise the item's AddressInfo must match
        /// _filterType, plus the local device id for the device cases and _registerId for
        /// OnlyDeviceRWReg. Example: OnlyWordTypeAndSpecifiedDevice accepts a word label on the
        /// local device but rejects a bit label there and a word label on another device.
        /// </summary>
        public bool LabelFilter(object item)
        {
            bool re = false;

            if (!_useFilter)
            {
                re = true;
                return re;
            }

            var tem = item as AddressLabelInfo;
            switch (_filterCase)
            {
                case AddressLabelFilterCase.None:
                    break;
                case AddressLabelFilterCase.OnlyBitType:
                case AddressLabelFilterCase.OnlyWordType:
                    if (tem.AddressInfo.AddressType == _filterType)
                    {
                        re = true;
                    }
                    else
                    {
                        re = false;
                    }
                    break;
                case AddressLabelFilterCase.OnlyDeviceRWReg:
                    if (tem.AddressInfo.AddressType == _filterType && tem.AddressInfo.DeviceId == _deviceInfo.DeviceId && tem.AddressInfo.RegisterId == _registerId)
                    {
                        re = true;
                    }
                    else
                    {
                        re = false;
                    }
                    break;
                case AddressLabelFilterCase.OnlyWordTypeAndSpecifiedDevice:
                    if (tem.AddressInfo.AddressType == _filterType && tem.AddressInfo.DeviceId == _deviceInfo.DeviceId)
                    {
                        re = true;
                    }
                    else
                    {
                        re = false;
                    }
                    break;
                case AddressLabelFilterCase.OnlyBitTypeAndSpecifiedDevice:
                    if (tem.AddressInfo.AddressType == _filterType && tem.AddressInfo.DeviceId == _deviceInfo.DeviceId)
                    {
                        re = true;
                    }
                    else
                    {
                        re = false;
                    }
                    break;
                default:
                    break;
            }
            return re;
        }

        /// <summary>
        /// Refills both caches for one library kind. The parameter shadows the IsMqttLabel
        /// property, and only labels whose flag equals it are copied. The default view is then
        /// sorted by Name ascending and filtered with LabelFilter.
        /// </summary>
        public void AddressLabelLoad(bool IsMqttLabel)
        {
            cacheAddressLabels.Clear();
            cacheDelAddressLabels.Clear();

            foreach (var item in Model.AddressLabels)
            {
                if (item.IsMqttLabel == IsMqttLabel)
                {
                    cacheAddressLabels.Add(item);
                }
            }

            var cacheView = CollectionViewSource.GetDefaultView(cacheAddressLabels);
            cacheView.SortDescriptions.Add(new SortDescription(AddressLabelInfo.NameProperty.Name, ListSortDirection.Ascending));
            cacheView.Filter = LabelFilter;
        }

        /// <summary>
        /// Runs when the grid selection changes, and handles only the first removed row and the
        /// first added row. The removed row loses the IsChecked handler and the added row gains it.
        /// With nothing selected, change, copy and OK are disabled, and no handler is attached.
        /// </summary>
        public void SelChanged(SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                (e.RemovedItems[0] as SelectedAddressLabelInfo).PropertyChanged -= AddressLabelViewModel_PropertyChanged;
            }

            if (View.AddrGrid.SelectedIndex == -1)
            {
                CanChangeSelLabelInfo = false;
                CanCopySelLabelInfo = false;
                CanOk = false;
                return;
            }
            CanChangeSelLabelInfo = true;
            CanCopySelLabelInfo = true;
            CanOk = true;

            if (e.AddedItems.Count > 0)
            {
                (e.AddedItems[0] as SelectedAddressLabelInfo).PropertyChanged += AddressLabelViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Only IsChecked matters here, because the delete buttons depend on which rows are
        /// checked.
        /// </summary>
        private void AddressLabelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                NotifyOfPropertyChange(() => CanDelSel);
                NotifyOfPropertyChange(() => CanDelAll);
            }
        }

        #region CanAddNewWordAddress

        bool _canAddNewWordAddress;
        /// <summary>
        /// Set once by the constructors from the filter type; bit-only filters turn it off.
        /// </summary>
        public bool CanAddNewWordAddress
        {
            get { return _canAddNewWordAddress; }
            set
            {
                _canAddNewWordAddress = value;
                NotifyOfPropertyChange(() => CanAddNewWordAddress);
            }
        }

        /// <summary>
        /// Creates a word label for the current library kind and opens it in the edit dialog. The
        /// duplicate check looks for another cached label with the same Name, MQTT flag and device
        /// id. OnlyDeviceRWReg pins both the local device and the RW register, while
        /// OnlyWordTypeAndSpecifiedDevice pins only the device. EnableReference runs before the
        /// dialog. Cancelling calls DisableReference; confirming adds the label to the cache and
        /// selects it.
        /// </summary>
        public void AddNewWordAddress()
        {
            AddressLabelInfo addressLabel = AddressLabelInfo.CreateAsChild();
            addressLabel.IsMqttLabel = IsMqttLabel;
            addressLabel.ContainsSameNamePredicator = new Func<AddressLabelInfo, bool>(n => cacheAddressLabels.Any(x => x.Name == n.Name && x.IsMqttLabel == n.IsMqttLabel && x.AddressInfo?.DeviceId == n.AddressInfo?.DeviceId && x != n));
            addressLabel.AddressInfo.AddressLabelIsVisible = false;
            addressLabel.AddressInfo.AddressType = AddressType.Word;
            switch (_filterCase)
            {
                case AddressLabelFilterCase.OnlyDeviceRWReg:
                    addressLabel.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    addressLabel.AddressInfo.SpecifiedRegisterId = _registerId;
                    break;
                case AddressLabelFilterCase.OnlyWordTypeAndSpecifiedDevice:
                    addressLabel.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    break;
                case AddressLabelFilterCase.None:
                    break;
                case AddressLabelFilterCase.OnlyBitType:
                    break;
                case AddressLabelFilterCase.OnlyWordType:
                    break;
                case AddressLabelFilterCase.OnlyBitTypeAndSpecifiedDevice:
                    break;
                default:
                    break;
            }
            AddressLabelEditViewModel vm = new AddressLabelEditViewModel(addressLabel, true);
            addressLabel.EnableReference(Model.ProjectContext);
            var dr = IoC.Get<IWindowManager>().ShowDialog(vm);
            if (dr == true)
            {
                IsModelModify = true;
                IsSelectAll = false;
                cacheAddressLabels.Add(addressLabel);
                // Rebuilding the registers picks up the new label's register. Resetting Register
                // then reruns RefreshData, so the new label appears in the grid.
                RefreshRegisters();
                SelectedItem = vm.Model;
            }
            else
            {
                addressLabel.DisableReference();
            }
        }

        #endregion

        #region CanAddNewBitAddress

        bool _canAddNewBitAddress;
        public bool CanAddNewBitAddress
        {
            get { return _canAddNewBitAddress; }
            set
            {
                _canAddNewBitAddress = value;
                NotifyOfPropertyChange(() => CanAddNewBitAddress);
            }
        }

        /// <summary>
        /// Bit counterpart of AddNewWordAddress. Only OnlyBitTypeAndSpecifiedDevice pins the local
        /// device, and no register is ever pinned.
        /// </summary>
        public void AddNewBitAddress()
        {
            AddressLabelInfo addressLabel = AddressLabelInfo.CreateAsChild();
            addressLabel.IsMqttLabel = IsMqttLabel;
            addressLabel.ContainsSameNamePredicator = new Func<AddressLabelInfo, bool>(n => cacheAddressLabels.Any(x => x.Name == n.Name && x.IsMqttLabel == n.IsMqttLabel && x.AddressInfo?.DeviceId == n.AddressInfo?.DeviceId && x != n));
            addressLabel.AddressInfo.AddressLabelIsVisible = false;
            addressLabel.AddressInfo.AddressType = AddressType.Bit;
            switch (_filterCase)
            {
                case AddressLabelFilterCase.OnlyBitTypeAndSpecifiedDevice:
                    addressLabel.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    break;
                case AddressLabelFilterCase.None:
                    break;
                case AddressLabelFilterCase.OnlyBitType:
                    break;
                case AddressLabelFilterCase.OnlyWordType:
                    break;
                case AddressLabelFilterCase.OnlyDeviceRWReg:
                    break;
                case AddressLabelFilterCase.OnlyWordTypeAndSpecifiedDevice:
                    break;
                default:
                    break;
            }
            AddressLabelEditViewModel vm = new AddressLabelEditViewModel(addressLabel, true);
            addressLabel.EnableReference(Model.ProjectContext);
            var dr = IoC.Get<IWindowManager>().ShowDialog(vm);
            if (dr == true)
            {
                IsModelModify = true;
                IsSelectAll = false;
                cacheAddressLabels.Add(addressLabel);
                RefreshRegisters();
                SelectedItem = vm.Model;
            }
            else
            {
                addressLabel.DisableReference();
            }
        }

        #endregion

        #region DelAllLabel

        /// <summary>
        /// After a Yes answer, moves every cached label to the delete list and returns true. No
        /// returns false and changes nothing. The model itself changes only later, through
        /// RefreshModel when the view closes.
        /// </summary>
        public bool DelAllLabel()
        {
            if (MessageService.Show("${res:FenviDor.HMIControls.AddressLabel.SureDelAll}".Parse(), "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse(),
              MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                using (var m = AsynchronousWaitDialog.ShowWaitDialog("${res:ItemsDeleting}".Parse(), false, false))
                {
                    using (var subTask = m.CreateSubTask(1))
                    {
                        // The count is taken first, and index 0 is removed that many times.
                        // Progress is i/scount, so for four labels it steps through 0, 0.25, 0.5
                        // and 0.75.
                        var scount = cacheAddressLabels.Count;
                        foreach (var cache in cacheAddressLabels)
                        {
                            cacheDelAddressLabels.Add(cache);
                        }
                        for (int i = 0; i < scount; i++)
                        {
                            cacheAddressLabels.RemoveAt(0);
                            subTask.Progress = (double)i / scount;
                        }
                        IsSelectAll = false;
                        UpdateSelectedDevice();
                        IsModelModify = true;
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region ChangeSelLabelInfo


        /// <summary>
        /// Edits the selected label in place through PreEdit. On confirm the data is marked as
        /// changed, and the device and register lists are rebuilt, since the label's device or
        /// register may have changed.
        /// </summary>
        public void ChangeSelLabelInfo()
        {
            if (SelectedItem != null)
            {
                AddressLabelEditViewModel vm = PreEdit(SelectedItem);
                var dr = IoC.Get<IWindowManager>().ShowDialog(vm);
                if (dr == true)
                {
                    IsModelModify = true;
                    UpdateSelectedDevice();
                }
            }
        }


        #endregion

        #region CopySelLabelInfo

        /// <summary>
        /// Duplicates the selected label and gives both the label and its AddressInfo new ids, so
        /// the copy is a separate entry. Its duplicate check compares Name only, not device or MQTT
        /// flag. CheckeRules runs before the dialog opens, and only a confirmed copy is added to
        /// the cache and selected.
        /// </summary>
        public void CopySelLabelInfo()
        {
            if (SelectedItem != null)
            {
                AddressLabelInfo source = SelectedItem.Clone();
                source.ContainsSameNamePredicator = new Func<AddressLabelInfo, bool>(n => cacheAddressLabels.Any(x => x.Name == n.Name && x != n));
                source.AddressInfo.Id = Guid.NewGuid();
                AddressLabelEditViewModel vm = new AddressLabelEditViewModel(source, true);
                source.Id = Guid.NewGuid();
                source.CheckeRules();
                var dr = IoC.Get<IWindowManager>().ShowDialog(vm);
                if (dr == true)
                {
                    cacheAddressLabels.Add(source);
                    IsSelectAll = false;
                    IsModelModify = true;
                    SelectedItem = vm.Model;
                }
                else
                {
                    cacheAddressLabels.Remove(source);
                }
            }
        }



        /// <summary>
        /// Prepares the edit dialog for an existing label, passing false as the second argument
        /// where new labels pass true. The duplicate check compares Name and device id. All three
        /// device cases pin the local device; only OnlyDeviceRWReg also pins the RW register.
        /// </summary>
        AddressLabelEditViewModel PreEdit(AddressLabelInfo addressLabel)
        {
            AddressLabelEditViewModel vm = new AddressLabelEditViewModel(addressLabel, false);
            vm.Model.ContainsSameNamePredicator = new Func<AddressLabelInfo, bool>(n => cacheAddressLabels.Any(x => x.Name == n.Name && x.AddressInfo?.DeviceId == n.AddressInfo?.DeviceId && x != n));
            vm.Model.AddressInfo.AddressLabelIsVisible = false;
            switch (_filterCase)
            {
                case AddressLabelFilterCase.OnlyDeviceRWReg:
                    vm.Model.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    vm.Model.AddressInfo.SpecifiedRegisterId = _registerId;
                    break;
                case AddressLabelFilterCase.OnlyWordTypeAndSpecifiedDevice:
                    vm.Model.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    break;
                case AddressLabelFilterCase.OnlyBitTypeAndSpecifiedDevice:
                    vm.Model.AddressInfo.LocalDeviceInfo = _deviceInfo;
                    break;
                case AddressLabelFilterCase.None:
                    break;
                case AddressLabelFilterCase.OnlyBitType:
                    break;
                case AddressLabelFilterCase.OnlyWordType:
                    break;
                default:
                    break;
            }
            return vm;
        }

        #endregion

        #region ItemDoubleClickedCommand

        ICommand itemDoubleClickedCommand;
        public ICommand ItemDoubleClickedCommand
        {
            get
            {
                // Created on first read and reused afterwards. A double-click opens the same edit
                // as ChangeSelLabelInfo.
                return itemDoubleClickedCommand ?? (itemDoubleClickedCommand = new DelegateCommand(DoubleClickItem));
            }
        }
        public void DoubleClickItem()
        {
            ChangeSelLabelInfo();
        }
        #endregion

        #region CanChangeSelLabelInfo

        bool _canChangeSelLabelInfo;
        /// <summary>
        /// CanChangeSelLabelInfo and CanCopySelLabelInfo follow the grid selection through
        /// SelChanged and OnViewLoaded.
        /// </summary>
        public bool CanChangeSelLabelInfo
        {
            get { return _canChangeSelLabelInfo; }
            set
            {
                _canChangeSelLabelInfo = value;
                NotifyOfPropertyChange(() => CanChangeSelLabelInfo);
            }
        }
        #endregion

        #region CanCopySelLabelInfo

        bool _canCopySelLabelInfo;
        public bool CanCopySelLabelInfo
        {
            get { return _canCopySelLabelInfo; }
            set
            {
                _canCopySelLabelInfo = value;
                NotifyOfPropertyChange(() => CanCopySelLabelInfo);
            }
        }
        #endregion



        #region DelSel

        /// <summary>
        /// Deletes the checked rows after a Yes answer. For an MQTT library, each checked MQTT
        /// label is first looked up by id with GetMonitorPointUse. If any row comes back, a message
        /// names that label and the whole deletion stops with false before anything is removed.
        /// </summary>
        public bool DelSel()
        {
            if (MessageService.Show("${res:FenviDor.HMIControls.AddressLabel.SureDel}".Parse(), "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse(),
               MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                var chackeditems = SelectedAddressLabels.Where(p => p.IsChecked);
                //如果模型是MQTT点位,先判断它是否被引用,如果被引用将无法删除
                if (this.IsMqttLabel)
                {
                    for (int i = 0; i < chackeditems.Count(); i++)
                    {
                        var chackeditem = chackeditems[i];
                        if (chackeditem.AddressLabelInfo.IsMqttLabel)
                        {
                            var addressLabelInfoId = chackeditem.AddressLabelInfo.Id.ToString();
                            var isUseTable = IotMqttDAL.GetMonitorPointUse(addressLabelInfoId);
                            if (isUseTable.Rows.Count > 0)
                            {
                                var headerTip = "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse();
                                MessageBox.Show(string.Format("${res:iotmqtt.library.Label.is.already.in.use.and.cannot.be.deleted}".Parse(), chackeditem.AddressLabelInfo.Name), headerTip);
                                return false;
                            }
                        }
                    }
                }

                // i never advances, because --i and ++i cancel, so each pass takes the first
                // checked row. Removing its label from the cache drops it from the live
                // ContinuousLinq query behind chackeditems. Count() therefore falls by one per
                // pass, and the loop ends when no checked row is left.
                for (int i = 0; i < chackeditems.Count(); --i, ++i)
                {
                    var chackeditem = chackeditems[i];
                    cacheAddressLabels.Remove(chackeditem.AddressLabelInfo);
                    cacheDelAddressLabels.Add(chackeditem.AddressLabelInfo);
                }
                // After deletion the selection is cleared, select-all is reset, and the device and
                // register lists are refreshed, since a register may have lost its last label.
                SelectedItem = null;
                IsSelectAll = false;
                IsModelModify = true;
                UpdateSelectedDevice();
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when at least one visible row is checked; false before the list has been built.
        /// </summary>
        public bool CanDelSel
        {
            get
            {
                if (SelectedAddressLabels != null)
                {
                    return SelectedAddressLabels.Any(p => p.IsChecked);
                }
                return false;
            }
        }

        /// <summary>
        /// True when every visible row is checked. All returns true for an empty sequence, so an
        /// empty list also gives true.
        /// </summary>
        public bool CanDelAll
        {
            get
            {
                if (SelectedAddressLabels != null)
                {
                    return SelectedAddressLabels.All(p => p.IsChecked);
                }
                return false;
            }
        }


        #endregion

        public bool CanOk
        {
            get { return _canOk; }
            set
            {
                if (value == _canOk) return;
                _canOk = value;

                NotifyOfPropertyChange(() => CanOk);
            }
        }

        #region ImportExportType

        /// <summary>
        /// IsFL5Enabled, IsSIEMENSEnabled, IsInovanceEnabled and IsXMLEnabled ask
        /// AddressLabelService whether the chosen Device supports that format. They return false
        /// when the project has no services.
        /// </summary>
        public bool IsFL5Enabled
        {
            get
            {
                bool isfl5 = false;
                var service = HmiServices.ProjectService.CurrentProject.Services;
                if (service != null)
                    isfl5 = service.AddressLabelService.IsFL5Device(Device);
                return isfl5;
            }
        }

        public bool IsSIEMENSEnabled
        {
            get
            {
                bool isSIEMENS = false;
                var service = HmiServices.ProjectService.CurrentProject.Services;
                if (service != null)
                    isSIEMENS = service.AddressLabelService.IsSIEMENSDevice(Device);
                return isSIEMENS;
            }
        }

        public bool IsInovanceEnabled
        {
            get
            {
                bool isInovance = false;
                var service = HmiServices.ProjectService.CurrentProject.Services;
                if (service != null)
                    isInovance = service.AddressLabelService.IsInovanceDevice(Device);

                return isInovance;
            }
        }


        /// <summary>
        /// Reading this has a side effect: when the device supports XML, ImportExportType is
        /// switched to XML.
        /// </summary>
        public bool IsXMLEnabled
        {
            get
            {
                bool isXML = false;
                var service = HmiServices.ProjectService.CurrentProject.Services;
                if (service != null)
                    isXML = service.AddressLabelService.IsINVTDeviceXML(Device);
                if (isXML)
                {
                    ImportExportType = Enume.XML;
                }

                return isXML;
            }
        }

        /// <summary>
        /// False for Inovance variable-tag devices and VEICHI VC5 devices; reading it for them also
        /// forces ImportExportType to Csv. True for every other device.
        /// </summary>
        public bool IsCFGEnabled
        {
            get
            {
                if (VariableTagManager.Instance.IsInovanceVariableTag(Device))
                {
                    if (ImportExportType != ImportExportType.Csv)
                    {
                        ImportExportType = ImportExportType.Csv;
                    }
                    return false;
                }

                string deviceModel = "";
                if (VariableTagManager.Instance.IsVEICHIVC5VariableTag(Device, ref deviceModel))
                {
                    if (ImportExportType != ImportExportType.Csv)
                    {
                        ImportExportType = ImportExportType.Csv;
                    }
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Export is disabled for FL5, SIEMENS and XML; any other stored type allows it.
        /// </summary>
        public bool CanExport
        {
            get
            {
                return Model.ImportExportType != Enume.FL5 && Model.ImportExportType != Enume.SIEMENS && Model.ImportExportType != Enume.XML;
            }
        }

        public bool IsShowOK { get; set; }
        /// <summary>
        /// Cancelling runs ApplyEdit instead of the base CancelEdit.
        /// </summary>
        protected override void CancelEdit()
        {
            ApplyEdit();
        }
        /// <summary>
        /// The getter corrects the stored type before returning it. FL5, SIEMENS or XML falls back
        /// to Cfg when the device lacks support. Inovance variable-tag and VEICHI VC5 devices are
        /// then forced to Csv, which overrides that fallback. Example: a stored FL5 on an Inovance
        /// device without FL5 support becomes Cfg and then Csv. The setter also notifies CanExport,
        /// because export depends on the type.
        /// </summary>
        public ImportExportType ImportExportType
        {
            get
            {

                if ((Model.ImportExportType == ImportExportType.FL5 && !IsFL5Enabled) || (Model.ImportExportType == ImportExportType.SIEMENS && !IsSIEMENSEnabled) || (Model.ImportExportType == ImportExportType.XML && !IsXMLEnabled))
                {
                    Model.ImportExportType = ImportExportType.Cfg;
                }
                if (VariableTagManager.Instance.IsInovanceVariableTag(Device))
                {
                    if (Model.ImportExportType != ImportExportType.Csv)
                    {
                        Model.ImportExportType = ImportExportType.Csv;
                    }
                }

                string deviceModel = "";
                if (VariableTagManager.Instance.IsVEICHIVC5VariableTag(Device, ref deviceModel))
                {
                    if (Model.ImportExportType != ImportExportType.Csv)
                    {
                        Model.ImportExportType = ImportExportType.Csv;
                    }
                }

                return Model.ImportExportType;
            }
            set
            {
                if (value == Model.ImportExportType)
                    return;
                Model.ImportExportType = value;
                NotifyOfPropertyChange(() => ImportExportType);
                NotifyOfPropertyChange(() => CanExport);
            }
        }

        /// <summary>
        /// Menu actions that each pick one format. The setter ignores a choice equal to the current
        /// type, so no notification is raised for it.
        /// </summary>
        public void ImportExportType_Cvs()
        {
            ImportExportType = Enume.Csv;
        }

        public void ImportExportType_Cfg()
        {
            ImportExportType = ImportExportType.Cfg;
        }

        public void ImportExportType_FL5()
        {
            ImportExportType = Enume.FL5;
        }
        public void ImportExportType_SIEMENS()
        {
            ImportExportType = Enume.SIEMENS;
        }

        public void ImportExportType_XML()
        {
            ImportExportType = Enume.XML;
        }
        #endregion
        #region SelectedAddressLabels

        ReadOnlyContinuousCollection<SelectedAddressLabelInfo> _selectedAddressLabels;
        /// <summary>
        /// Live rows shown in the grid, each wrapping one cached label with its own IsChecked. Init
        /// and RefreshData replace the whole query instead of editing it, so per-row check marks
        /// start fresh after each rebuild.
        /// </summary>
        public ReadOnlyContinuousCollection<SelectedAddressLabelInfo> SelectedAddressLabels
        {
            get { return _selectedAddressLabels; }
            set
            {
                if (Equals(value, _selectedAddressLabels)) return;
                _selectedAddressLabels = value;
                NotifyOfPropertyChange(() => SelectedAddressLabels);
            }
        }



        SelectedAddressLabelInfo _selectedAddressLabel;
        /// <summary>
        /// Grid selection, ignored while Init runs. Each change sets SelectedItem to the wrapped
        /// label and replaces SelectedMqttTagInfo with one marked Monitor that carries the label's
        /// id and name. A null selection leaves the new tag info empty.
        /// </summary>
        public SelectedAddressLabelInfo SelectedAddressLabel
        {
            get { return _selectedAddressLabel; }
            set
            {
                if (isInit) return;
                if (Equals(value, _selectedAddressLabel)) return;
                _selectedAddressLabel = value;
                NotifyOfPropertyChange(() => SelectedAddressLabel);
                SelectedItem = _selectedAddressLabel?.AddressLabelInfo;

                //添加MqttData的编辑信息
                this.SelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
                if (_selectedAddressLabel != null)
                {
                    this.SelectedMqttTagInfo.TagId = _selectedAddressLabel.AddressLabelInfo.Id.ToString();
                    this.SelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                    this.SelectedMqttTagInfo.Name = _selectedAddressLabel.AddressLabelInfo.Name;
                }
            }
        }

        AddressInternalVariableInfo _selectedInternalVariable;
        /// <summary>
        /// Internal-variable counterpart of SelectedAddressLabel. Each assignment replaces
        /// SelectedMqttTagInfo; when the value is not null, the new info is marked Internal and
        /// carries the variable's id and name.
        /// </summary>
        public AddressInternalVariableInfo SelectedInternalVariable
        {
            get { return _selectedInternalVariable; }
            set
            {
                _selectedInternalVariable = value;
                NotifyOfPropertyChange(() => SelectedInternalVariable);
                //添加MqttData的编辑信息
                this.SelectedMqttTagInfo = new AddressSelectedMqttTagInfo();
                if (_selectedInternalVariable != null)
                {
                    this.SelectedMqttTagInfo.TagId = _selectedInternalVariable.Id.ToString();
                    this.SelectedMqttTagInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                    this.SelectedMqttTagInfo.Name = _selectedInternalVariable.Name;
                }
            }
        }



        ReadOnlyContinuousCollection<DeviceItem> _devices;
        /// <summary>
        /// Device filter items. The first entry is "All" with Guid.Empty, followed by the devices
        /// chosen in RefreshDevice; RefreshRegisters relies on that first position when it skips
        /// one entry.
        /// </summary>
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return _devices; }
            private set
            {
                if (value == _devices) return;
                _devices = value;
                NotifyOfPropertyChange(() => Devices);
            }
        }

        ObservableDictionary<string, string> _registers;
        /// <summary>
        /// Register filter. Each key is "all", "recipe" plus a hash, or "normal" plus PLC id, ":"
        /// and a hash, and each value is the register name shown. RefreshRegisters builds it and
        /// SelectByRegister reads the keys.
        /// </summary>
        public ObservableDictionary<string, string> Registers
        {
            get { return _registers; }
            private set
            {
                if (value == _registers) return;
                _registers = value;
                NotifyOfPropertyChange(() => Registers);
            }
        }

        private string _MqttPoint;

        /// <summary>
        /// Caption text chosen by the IsMqttLabel setter for the current library kind.
        /// </summary>
        public string MqttPoint
        {
            get { return _MqttPoint; }
            private set
            {
                if (value == _MqttPoint)
                    return;
                _MqttPoint = value;
                NotifyOfPropertyChange(() => MqttPoint);
            }
        }


        bool _isMqttLabel;
        /// <summary>
        /// Sets the library kind's captions. For MQTT it sets the point caption and the window
        /// title; otherwise the caption falls back to the window title resource and the
        /// internal-variable panel is collapsed. It does not reload the cache; AddressLabelLoad
        /// does that.
        /// </summary>
        public bool IsMqttLabel
        {
            get
            { return _isMqttLabel; }
            set
            {
                _isMqttLabel = value;

                if (_isMqttLabel)
                {
                    MqttPoint = "${res:Hmi.Mqtt.Point}".Parse();
                    this.DisplayName = "${res:iotmqtt.Mqtt.address.library}".Parse();
                }
                else
                {
                    MqttPoint = "${res:FenviDor.HMIControls.AddressLabel.WinTitle}".Parse();
                    InternalVariableVisibility = Visibility.Collapsed.ToString();
                }

                NotifyOfPropertyChange(() => IsMqttLabel);

            }
        }


        string _information;
        public string Information
        {
            get { return _information; }
            set
            {
                if (value == _information) return;
                _information = value;
                NotifyOfPropertyChange(() => Information);
                RefreshData();
            }
        }

        string _groupName;
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                if (value == _groupName) return;
                _groupName = value;
                NotifyOfPropertyChange(() => GroupName);
                RefreshData();
            }
        }

        Guid _device;
        /// <summary>
        /// Device filter, where Guid.Empty means all devices. A change rebuilds the register list,
        /// which resets Register and so reruns RefreshData. It also tells bindings to reread the
        /// delete and format properties that depend on the device.
        /// </summary>
        public Guid Device
        {
            get { return _device; }
            set
            {
                if (Equals(value, _device)) return;
                _device = value;
                NotifyOfPropertyChange(() => Device);
                RefreshRegisters();
                NotifyOfPropertyChange(() => CanDelSel);
                NotifyOfPropertyChange(() => CanDelAll);
                NotifyOfPropertyChange(() => IsFL5Enabled);
                NotifyOfPropertyChange(() => IsSIEMENSEnabled);
                NotifyOfPropertyChange(() => ImportExportType);
                NotifyOfPropertyChange(() => IsInovanceEnabled);
                NotifyOfPropertyChange(() => IsCFGEnabled);
                NotifyOfPropertyChange(() => IsXMLEnabled);
            }
        }

        string _register;
        /// <summary>
        /// There is no equality check, so every assignment, even of the same key, reruns
        /// RefreshData.
        /// </summary>
        public string Register
        {
            get { return _register; }
            set
            {
                _register = value;
                NotifyOfPropertyChange(() => Register);
                RefreshData();
                NotifyOfPropertyChange(() => CanDelSel);
                NotifyOfPropertyChange(() => CanDelAll);
            }
        }
        #endregion



        /// <summary>
        /// Builds the first grid list from the filtered cache, fills the device and register lists,
        /// and applies the saved sort. RefreshDevice sets Device to Guid.Empty, which rebuilds the
        /// registers only if Device was not already empty, so RefreshRegisters is also called
        /// explicitly.
        /// </summary>
        void Init()
        {
            isInit = true;
            var ss = cacheAddressLabels.Where(p => LabelFilter(p));
            SelectedAddressLabels = ss.Select(p => new SelectedAddressLabelInfo { AddressLabelInfo = p });
            RefreshDevice();
            RefreshRegisters();
            DefaultSort();
            isInit = false;
        }

        /// <summary>
        /// Takes the devices from GetDeviceItemsForAddress and keeps those whose PLC id exists and
        /// is not a tag-library device. It adds the local device when its id is not empty, then
        /// rebuilds every kept entry with its alias after the "All" item.
        /// </summary>
        void RefreshDevice()
        {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            var all = new ObservableCollection<DeviceItem>
            {
                new DeviceItem(Guid.Empty,"${res:FenviDor.Components.Parts.TagPropertyView.All}".Parse())
            }.Select(p => p);
            var devices = service.DeviceService.GetDeviceItemsForAddress();
            var list = new ObservableCollection<DeviceItem>();

            devices.ForEach(x =>
            {
                var plcId = service.DeviceService.GetPLCIdByDeviceId(x.Id.Value);
                if (plcId != null && !(service.DeviceTagLibraryService.IsTagDevice(plcId.Value)))
                {
                    list.Add(x);
                }
            });

            var localDeviceId = service.DeviceService.GetLocalDeviceId();
            if (localDeviceId != Guid.Empty)
            {
                list.Add(new DeviceItem(localDeviceId, service.DeviceService.GetDeviceAliasByDeviceId(localDeviceId)));
            }
            Devices = all.Concat(list.Select(p => new DeviceItem(p.Id.Value, service.DeviceService.GetDeviceAliasByDeviceId(p.Id.Value))));
            Device = Guid.Empty;

        }

        /// <summary>
        /// Rebuilds the register filter with "all" plus the registers used by cached labels on the
        /// chosen device, or on every listed device when Device is Guid.Empty. Skip(1) passes over
        /// the All entry. Register is then set to the dictionary's first key, which triggers
        /// RefreshData.
        /// </summary>
        void RefreshRegisters()
        {
            var device = Device;
            Registers = new ObservableDictionary<string, string>();
            Registers[@"all"] = "${res:FenviDor.Components.Parts.TagPropertyView.All}".Parse();
            if (Device == Guid.Empty)
            {
                foreach (var itemx in Devices.Skip(1))
                {
                    GetRegisters(itemx.Id.Value, Registers);
                }
            }
            else
            {
                GetRegisters(Device, Registers);
            }
            Register = Registers.FirstOrDefault().Key;
        }

        /// <summary>
        /// Rebuilds the grid rows from the cache and returns at once while Register is still null.
        /// Rows pass LabelFilter, then the chosen device unless it is Guid.Empty, then the
        /// register. A non-empty Information keeps names containing it, ignoring case, so "ab"
        /// keeps "MotorAB". A non-empty GroupName keeps group names containing it, matching case.
        /// The new list gets a new default view, so the saved sort is applied again.
        /// </summary>
        void RefreshData()
        {
            var device = Device;
            if (Register == null)
                return;
            if (Device == Guid.Empty)
            {
                SelectByRegister(cacheAddressLabels.Where(p => LabelFilter(p)).Select(p => (AddressLabelInfo)p));
            }
            else
            {
                var labels = cacheAddressLabels.Where(p => LabelFilter(p)).Where(p => p.AddressInfo.DeviceId == Device);
                SelectByRegister(labels);
            }

            //拿到的结果过滤Information允许为空
            if (!string.IsNullOrEmpty(_information))
                SelectedAddressLabels = SelectedAddressLabels.Where(x => x.AddressLabelInfo.Name.ToLower().Contains(_information.ToLower()));
            //赛选GroupName
            if (!string.IsNullOrEmpty(_groupName))
                SelectedAddressLabels = SelectedAddressLabels.Where(x => x.AddressLabelInfo.GroupName.Contains(_groupName));
            DefaultSort();
        }

        /// <summary>
        /// Applies the register filter by rebuilding, for each label, the same key that
        /// GetRegisters stored. "all" keeps everything. A "recipe" key, with its prefix stripped,
        /// is compared with the hash of the label's FormulaRegisterId. Otherwise the label's PLC
        /// id, ":" and RegisterIdentity hash must equal the key without "normal". Example: key
        /// "normal" + P + ":42" keeps labels with PLC id P whose register identity hashes to 42.
        /// </summary>
        void SelectByRegister(ReadOnlyContinuousCollection<AddressLabelInfo> list)
        {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            if (Register == @"all")
            {
                SelectedAddressLabels = list.Select(p => new SelectedAddressLabelInfo { AddressLabelInfo = p });
            }

            else if (Register.StartsWith("recipe"))
            {
                var labels = list.Where(p => p.AddressInfo.FormulaRegisterId.GetHashCode().ToString() == Register.Replace("recipe", ""));
                SelectedAddressLabels = labels.Select(t => new SelectedAddressLabelInfo { AddressLabelInfo = t });
            }

            else
            {
                var labels = list.Where(p => service.DeviceService.GetPLCIdByDeviceId(p.AddressInfo.DeviceId) + ":" + new RegisterIdentity(p.AddressInfo.RegInfo.Id, p.AddressInfo.RegInfo.AddressWidth).GetHashCode().ToString() == Register.Replace("normal", ""));

                SelectedAddressLabels = labels.Select(t => new SelectedAddressLabelInfo { AddressLabelInfo = t });
            }
        }

        /// <summary>
        /// Adds one entry per register used by the cached labels on the device; labels on the same
        /// register overwrite the same key. An unknown device id adds nothing. Recipe devices are
        /// keyed by the FormulaRegisterId hash, and other devices by PLC id plus the
        /// RegisterIdentity hash of register id and address width.
        /// </summary>
        void GetRegisters(Guid id, ObservableDictionary<string, string> dic)
        {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            var device = service.DeviceService.Devices.TryGetValue(id);
            if (device == null)
                return;
            if (device.DeviceType == DeviceType.Recipe)
            {
                cacheAddressLabels.Where(p => p.AddressInfo.DeviceId == id).ForEach(t =>
                {
                    dic[@"recipe" + t.AddressInfo.FormulaRegisterId.GetHashCode()] = t.AddressInfo.RegName;
                });
            }
            else
            {
                var plcId = service.DeviceService.GetPLCIdByDeviceId(id);
                cacheAddressLabels.Where(p => p.AddressInfo.DeviceId == id).ForEach(t =>
               {
                   var registerIndex = plcId + ":" + new RegisterIdentity(t.AddressInfo.RegInfo.Id, t.AddressInfo.RegInfo.AddressWidth).GetHashCode();
                   dic[@"normal" + registerIndex] = t.AddressInfo.RegName;
               });
            }

        }

        /// <summary>
        /// Used after changes that may empty the list. With rows left, Device is re-notified; with
        /// none, Device goes back to Guid.Empty. The registers are rebuilt either way.
        /// </summary>
        void UpdateSelectedDevice()
        {
            if (SelectedAddressLabels.Count > 0)
                NotifyOfPropertyChange(() => Device);
            else
                Device = Guid.Empty;
            RefreshRegisters();
        }

        /// <summary>
        /// Starts true, so OK is allowed until SelChanged sees an empty selection.
        /// </summary>
        bool _canOk = true;

        #region 反选

        bool _isSelectAll;
        /// <summary>
        /// State of the select-all box. Adding, copying and deleting labels reset it to false, and
        /// SeLectAllStatus recomputes it from the rows.
        /// </summary>
        public bool IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                if (value == _isSelectAll)
                    return;
                _isSelectAll = value;
                NotifyOfPropertyChange(() => IsSelectAll);
            }
        }

        #endregion

        #region ICommand

        ICommand _SelectAllCommand;

        public ICommand SelectAllCommand
        {
            get
            {
                // CheckAll ignores the command's bool argument and copies IsSelectAll into every
                // row, so IsSelectAll must already hold the new state when the command runs.
                return _SelectAllCommand ?? (_SelectAllCommand = new DelegateCommand<bool>(CheckAll));
            }
        }

        #endregion

        /// <summary>
        /// Reapplies the saved sort index to the grid's default view; 0 or an unknown index leaves
        /// the order as it is. The view is cast directly, so it has to be a ListCollectionView.
        /// </summary>
        private void DefaultSort()
        {
            var sort = PropertyService.Get<int>(ADDRESS_LABEL_SORT_SETTING, 0);
            var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
            if (lview != null)
                SetSort(lview, sort);
        }

        /// <summary>
        /// Takes over sorting for six headers, matched by localized text, and sets Handled so the
        /// grid's own sort is skipped; other columns keep the built-in sort. Each click flips
        /// between the column's ascending and descending comparer and stores the index. The first
        /// click gives descending, because the current comparer is not that column's descending
        /// one. Example: the Name header with no custom sort sets index 2, and a second click sets
        /// 1.
        /// </summary>
        private void AddrGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.Header.ToString() == "${res:FenviDor.HMIControls.AddressLabel.LabelName}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is AddressNameComparerDesc)
                {
                    SetSort(lview, 1);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 1);
                }
                else
                {
                    SetSort(lview, 2);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 2);
                }
            }
            else if (e.Column.Header.ToString() == "${res:FenviDor.HMIControls.AddressLabel.DeviceName}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is DeviceNameComparerDesc)
                {
                    SetSort(lview, 3);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 3);
                }
                else
                {
                    SetSort(lview, 4);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 4);
                }
            }
            else if (e.Column.Header.ToString() == "${res:FenviDor.HMIControls.AddressLabel.StationNo}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is StationNoComparerDesc)
                {
                    SetSort(lview, 5);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 5);
                }
                else
                {
                    SetSort(lview, 6);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 6);
                }
            }
            else if (e.Column.Header.ToString() == "${res:FenviDor.HMIControls.AddressLabel.AddressType}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is AddressRegNameComparerDesc)
                {
                    SetSort(lview, 7);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 7);
                }
                else
                {
                    SetSort(lview, 8);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 8);
                }
            }
            else if (e.Column.Header.ToString() == "${res:FenviDor.HMI.Controls.AddressLabel.Address}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is MainAddComparerDesc)
                {
                    SetSort(lview, 9);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 9);
                }
                else
                {
                    SetSort(lview, 10);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 10);
                }
            }
            else if (e.Column.Header.ToString() == "${res:Address.Label.description_Nodou}".Parse())
            {
                e.Handled = true;
                var lview = (ListCollectionView)CollectionViewSource.GetDefaultView(View.AddrGrid.ItemsSource);
                if (lview.CustomSort is DescriptionComparerDesc)
                {
                    SetSort(lview, 11);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 11);
                }
                else
                {
                    SetSort(lview, 12);
                    PropertyService.Set<int>(ADDRESS_LABEL_SORT_SETTING, 12);
                }
            }
        }

        /// <summary>
        /// Maps sort indexes to comparers: odd numbers are ascending and even numbers descending.
        /// The pairs are name (1, 2), device name (3, 4), station number (5, 6), register name (7,
        /// 8), address (9, 10) and description (11, 12).
        /// </summary>
        private void SetSort(ListCollectionView lview, int sortIndex)
        {
            switch (sortIndex)
            {
                case 1:
                    lview.CustomSort = AddressNameComparerAsc.Instance;
                    break;
                case 2:
                    lview.CustomSort = AddressNameComparerDesc.Instance;
                    break;
                case 3:
                    lview.CustomSort = DeviceNameComparerAsc.Instance;
                    break;
                case 4:
                    lview.CustomSort = DeviceNameComparerDesc.Instance;
                    break;
                case 5:
                    lview.CustomSort = StationNoComparerAsc.Instance;
                    break;
                case 6:
                    lview.CustomSort = StationNoComparerDesc.Instance;
                    break;
                case 7:
                    lview.CustomSort = AddressRegNameComparerAsc.Instance;
                    break;
                case 8:
                    lview.CustomSort = AddressRegNameComparerDesc.Instance;
                    break;
                case 9:
                    lview.CustomSort = MainAddComparerAsc.Instance;
                    break;
                case 10:
                    lview.CustomSort = MainAddComparerDesc.Instance;
                    break;
                case 11:
                    lview.CustomSort = DescriptionComparerAsc.Instance;
                    break;
                case 12:
                    lview.CustomSort = DescriptionComparerDesc.Instance;
                    break;
                default:
                    break;
            }
        }

        #region IComparer

        /// <summary>
        /// Each comparer below is a single instance created on first use. It casts both items to
        /// SelectedAddressLabelInfo, so it works only on the grid's rows. The descending versions
        /// swap x and y or invert the results.
        /// </summary>
        private class AddressNameComparerAsc : IComparer
        {
            private static AddressNameComparerAsc _instance;

            private AddressNameComparerAsc()

            {

            }

            public static AddressNameComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new AddressNameComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)x).AddressLabelInfo.Name.CompareTo(((SelectedAddressLabelInfo)y).AddressLabelInfo.Name);
            }
        }

        private class AddressNameComparerDesc : IComparer
        {
            private static AddressNameComparerDesc _instance;

            private AddressNameComparerDesc()

            {

            }

            public static AddressNameComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new AddressNameComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)y).AddressLabelInfo.Name.CompareTo(((SelectedAddressLabelInfo)x).AddressLabelInfo.Name);
            }
        }

        private class DeviceNameComparerAsc : IComparer
        {
            private static DeviceNameComparerAsc _instance;

            private DeviceNameComparerAsc()

            {

            }

            public static DeviceNameComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new DeviceNameComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)x).AddressLabelInfo.AddressInfo.DeviceInfo.Name.CompareTo(((SelectedAddressLabelInfo)y).AddressLabelInfo.AddressInfo.DeviceInfo.Name);
            }
        }

        private class DeviceNameComparerDesc : IComparer
        {
            private static DeviceNameComparerDesc _instance;

            private DeviceNameComparerDesc()

            {

            }

            public static DeviceNameComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new DeviceNameComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)y).AddressLabelInfo.AddressInfo.DeviceInfo.Name.CompareTo(((SelectedAddressLabelInfo)x).AddressLabelInfo.AddressInfo.DeviceInfo.Name);
            }
        }

        private class StationNoComparerAsc : IComparer
        {
            private static StationNoComparerAsc _instance;

            private StationNoComparerAsc()

            {

            }

            public static StationNoComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new StationNoComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)x).AddressLabelInfo.AddressInfo.StationNO.CompareTo(((SelectedAddressLabelInfo)y).AddressLabelInfo.AddressInfo.StationNO);
            }
        }

        private class StationNoComparerDesc : IComparer
        {
            private static StationNoComparerDesc _instance;

            private StationNoComparerDesc()

            {

            }

            public static StationNoComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new StationNoComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)y).AddressLabelInfo.AddressInfo.StationNO.CompareTo(((SelectedAddressLabelInfo)x).AddressLabelInfo.AddressInfo.StationNO);
            }
        }

        /// <summary>
        /// Orders by RegName using string.Compare; when the names are equal it orders by
        /// MainAddress and then SubAddress, returning only -1, 0 or 1. Example: two labels on the
        /// same register at 10.0 and 10.3 give -1, so 10.0 comes first.
        /// </summary>
        private class AddressRegNameComparerAsc : IComparer
        {
            private static AddressRegNameComparerAsc _instance;

            private AddressRegNameComparerAsc()

            {

            }

            public static AddressRegNameComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new AddressRegNameComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                var xlabel = ((SelectedAddressLabelInfo)x).AddressLabelInfo;
                var ylabel = ((SelectedAddressLabelInfo)y).AddressLabelInfo;
                var xname = xlabel.AddressInfo.RegName;
                var yname = ylabel.AddressInfo.RegName;
                if (xname == yname)
                {
                    if (xlabel.AddressInfo.MainAddress > ylabel.AddressInfo.MainAddress)
                    {
                        return 1;
                    }
                    else if (xlabel.AddressInfo.MainAddress == ylabel.AddressInfo.MainAddress)
                    {
                        if (xlabel.AddressInfo.SubAddress > ylabel.AddressInfo.SubAddress)
                        {
                            return 1;
                        }
                        else if (xlabel.AddressInfo.SubAddress == ylabel.AddressInfo.SubAddress)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }

                int result = string.Compare(xname, yname);
                if (result > 0)
                {
                    return 1;
                }
                else if (result < 0)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Mirror of the ascending register comparer with every sign flipped, so 10.3 sorts before
        /// 10.0 on the same register.
        /// </summary>
        private class AddressRegNameComparerDesc : IComparer
        {
            private static AddressRegNameComparerDesc _instance;

            private AddressRegNameComparerDesc()

            {

            }

            public static AddressRegNameComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new AddressRegNameComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                var xlabel = ((SelectedAddressLabelInfo)x).AddressLabelInfo;
                var ylabel = ((SelectedAddressLabelInfo)y).AddressLabelInfo;
                var xname = xlabel.AddressInfo.RegName;
                var yname = ylabel.AddressInfo.RegName;
                if (xname == yname)
                {
                    if (xlabel.AddressInfo.MainAddress > ylabel.AddressInfo.MainAddress)
                    {
                        return -1;
                    }
                    else if (xlabel.AddressInfo.MainAddress == ylabel.AddressInfo.MainAddress)
                    {
                        if (xlabel.AddressInfo.SubAddress > ylabel.AddressInfo.SubAddress)
                        {
                            return -1;
                        }
                        else if (xlabel.AddressInfo.SubAddress == ylabel.AddressInfo.SubAddress)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }

                int result = string.Compare(xname, yname);
                if (result > 0)
                {
                    return -1;
                }
                else if (result < 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Orders by MainAddress and then SubAddress and ignores the register name, so labels on
        /// different registers at the same address compare as equal.
        /// </summary>
        private class MainAddComparerAsc : IComparer
        {
            private static MainAddComparerAsc _instance;

            private MainAddComparerAsc()

            {

            }

            public static MainAddComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new MainAddComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                var xlabel = ((SelectedAddressLabelInfo)x).AddressLabelInfo;
                var ylabel = ((SelectedAddressLabelInfo)y).AddressLabelInfo;

                if (xlabel.AddressInfo.MainAddress > ylabel.AddressInfo.MainAddress)
                {
                    return 1;
                }
                else if (xlabel.AddressInfo.MainAddress == ylabel.AddressInfo.MainAddress)
                {
                    if (xlabel.AddressInfo.SubAddress > ylabel.AddressInfo.SubAddress)
                    {
                        return 1;
                    }
                    else if (xlabel.AddressInfo.SubAddress == ylabel.AddressInfo.SubAddress)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
        }

        private class MainAddComparerDesc : IComparer
        {
            private static MainAddComparerDesc _instance;

            private MainAddComparerDesc()

            {

            }

            public static MainAddComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new MainAddComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                var xlabel = ((SelectedAddressLabelInfo)x).AddressLabelInfo;
                var ylabel = ((SelectedAddressLabelInfo)y).AddressLabelInfo;

                if (xlabel.AddressInfo.MainAddress > ylabel.AddressInfo.MainAddress)
                {
                    return -1;
                }
                else if (xlabel.AddressInfo.MainAddress == ylabel.AddressInfo.MainAddress)
                {
                    if (xlabel.AddressInfo.SubAddress > ylabel.AddressInfo.SubAddress)
                    {
                        return -1;
                    }
                    else if (xlabel.AddressInfo.SubAddress == ylabel.AddressInfo.SubAddress)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }

        private class DescriptionComparerAsc : IComparer
        {
            private static DescriptionComparerAsc _instance;

            private DescriptionComparerAsc()

            {

            }

            public static DescriptionComparerAsc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new DescriptionComparerAsc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)x).AddressLabelInfo.Description.CompareTo(((SelectedAddressLabelInfo)y).AddressLabelInfo.Description);
            }
        }

        private class DescriptionComparerDesc : IComparer
        {
            private static DescriptionComparerDesc _instance;

            private DescriptionComparerDesc()

            {

            }

            public static DescriptionComparerDesc Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new DescriptionComparerDesc();
                    }
                    return _instance;
                }
            }

            public int Compare(object x, object y)
            {
                return ((SelectedAddressLabelInfo)y).AddressLabelInfo.Description.CompareTo(((SelectedAddressLabelInfo)x).AddressLabelInfo.Description);
            }
        }

        #endregion 

        /// <summary>
        /// Sets every visible row's IsChecked to IsSelectAll through go, ignoring the argument,
        /// then refreshes both delete buttons.
        /// </summary>
        public void CheckAll(bool isChecked)
        {
            SelectedAddressLabels.ForEach(p => go(p));
            NotifyOfPropertyChange(() => CanDelSel);
            NotifyOfPropertyChange(() => CanDelAll);
        }

        /// <summary>
        /// Sets IsSelectAll to whether every visible row is checked. An empty list gives 0 == 0, so
        /// the result is true.
        /// </summary>
        public void SeLectAllStatus()
        {
            if (SelectedAddressLabels.Count(x => x.IsChecked) == SelectedAddressLabels.Count)
                IsSelectAll = true;
            else
                IsSelectAll = false;
        }
        private void go(SelectedAddressLabelInfo p)
        {
            p.IsChecked = IsSelectAll;
        }
        private void SetSelectedItem()
        {
            _isNotify = false;
            SelectedItem = SelectedAddressLabel?.AddressLabelInfo;
            IsNotifying = true;
        }

        #region Locate

        /// <summary>
        /// Opens the label named by the next GuidIdentityLocationFrame; its id must be in the
        /// cache, because First throws otherwise. The edit dialog is queued with
        /// InvokeAsyncAndForget, so this returns the edit view model's own Locate task at once and
        /// locating continues inside the dialog. On confirm the model is saved directly; otherwise
        /// the device and register lists are refreshed and the selection is set to the edited
        /// label.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            var frame = locatingContext.Dequeue<GuidIdentityLocationFrame>();
            var address = cacheAddressLabels.First(t => t.Id == frame.Id);
            SelectedItem = address;
            var vm = PreEdit(SelectedItem);
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                var dr = WindowManager.ShowDialog(vm);
                if (dr == true)
                {
                    Model.Save();
                }
                else
                {
                    UpdateSelectedDevice();
                    SelectedItem = vm.Model;
                }
            });
            return vm.Locate(locatingContext, token, errorCallback);
        }


        #endregion


        #region Import Export

        /// <summary>
        /// Exports the whole cache, not only the filtered rows, using the handler for the stored
        /// type.
        /// </summary>
        public void Export()
        {
            new AddressLibImportExportFactory(Model.ImportExportType)
                    .ImportExport.Export(cacheAddressLabels);
        }


        /// <summary>
        /// Replaces labels with imported ones. When no device is chosen, or the type is Csv or Cfg,
        /// every cached label is replaced; otherwise only the labels on the chosen device are.
        /// SIEMENS imports directly through the factory. Other types go through
        /// AddressLibImportViewModel, which can also ask to drop all current labels. If nothing is
        /// imported, the replaced labels stay.
        /// </summary>
        public void Import()
        {
            var deleteAddressLabels = Device.IsEmpty() || Model.ImportExportType == Enume.Csv || Model.ImportExportType == Enume.Cfg
                ? cacheAddressLabels.ToList()
                : cacheAddressLabels.Where(addressLabelItem =>
                        addressLabelItem.AddressInfo.DeviceId == Device)
                    .ToList();




            //将导入有效的文件名和设备Id传入页面
            var addressLabelInfos = new List<IAddressLabel>();
            if (Model.ImportExportType == ImportExportType.SIEMENS)
            {
                var datas = new AddressLibImportExportFactory(Model.ImportExportType)
                    .ImportExport.Import(deleteAddressLabels, Device, IsMqttLabel);
                addressLabelInfos = datas?.ToList();

            }
            else
            {
                var importViewModel = new AddressLibImportViewModel(Model.ImportExportType, deleteAddressLabels, cacheAddressLabels, Device, IsMqttLabel);

                IoC.Get<IWindowManager>().ShowDialog(importViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                addressLabelInfos = importViewModel.AddressLabelData;
                // With IsRemoveoIdtags, every cached label goes to the delete list at once, as in
                // DelAllLabel, even if the import then returns no labels.
                if (importViewModel.Model.IsRemoveoIdtags)
                {
                    var scount = cacheAddressLabels.Count;
                    foreach (var cache in cacheAddressLabels)
                    {
                        cacheDelAddressLabels.Add(cache);
                    }
                    for (int i = 0; i < scount; i++)
                    {
                        cacheAddressLabels.RemoveAt(0);
                    }
                    IsSelectAll = false;
                    UpdateSelectedDevice();
                }
            }



            // Past this check the replaced labels are removed and the imported ones added, each
            // wrapped with FetchAsChild, with progress reported as i/count.
            if (addressLabelInfos == null || !addressLabelInfos.Any()) return;
            using (var m = AsynchronousWaitDialog.ShowWaitDialog("${res:FileSaving}".Parse(), false, false))
            {
                using (var subTask = m.CreateSubTask(1))
                {
                    if (addressLabelInfos == null || !addressLabelInfos.Any()) return;
                    try
                    {
                        // Replaced labels go to the delete list, so RefreshModel removes them from
                        // the model unless an imported label has the same key, in which case that
                        // model label is updated instead.
                        if (deleteAddressLabels.Count > 0)
                            deleteAddressLabels.ForEach(deleteItem => { cacheAddressLabels.Remove(deleteItem); cacheDelAddressLabels.Add(deleteItem); });
                        cacheAddressLabels.ClearDelete();
                        var count = addressLabelInfos.Count;
                        for (int i = 0; i < count; i++)
                        {
                            cacheAddressLabels.Add(AddressLabelInfo.FetchAsChild(addressLabelInfos[i]));
                            subTask.Progress = (double)i / count;
                        }
                        IsModelModify = true;

                        UpdateSelectedDevice();
                    }
                    catch (Exception e)
                    {
                        // An exception during the swap shows the failure message and returns,
                        // leaving the cache in whatever state the swap had reached.
                        FenviDor.Services.Fs.MessageService.ShowMessage("${res:SaveFailed}".Parse());
                        return;
                    }
                }
            }
            // Reached only after a successful swap. The imported labels are still only in the
            // cache until the view closes and RefreshModel runs.
            FenviDor.Services.Fs.MessageService.ShowMessage("${res:SaveSuccessful}".Parse());
        }

        #endregion
    }
}
