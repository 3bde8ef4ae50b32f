/*
 * Runs a four-step wizard window that builds a new HMI project. Each step has its own view model,
 * and each of these edits one part of a shared HMIProjectInfo. This class moves between the steps,
 * keeps a navigation tree of the configured objects in step with the model, and creates the
 * project when the user finishes. When the view loads, it creates the data model, registers the
 * step view models (which call back through DataModelChanged), shows step 1 and subscribes to the
 * model's child changes. Every step change, tree selection or model change reloads the step's view
 * and rebuilds the tree, then raises CanPrevious and CanNext again so the buttons re-evaluate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Views;
using FenviDor.Hmi.Device;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;


namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 工控机配置向导视图模型
    /// </summary>
    public partial class HMIWizardViewModel : ScreenBase<HMIWizardViewModel>, IConfigViewModel
    {
        /// <summary>
        /// 依赖解析器。
        /// </summary>
        private readonly IDependencyResolver _dependencyResolver;

        /// <summary>
        /// 文件系统。
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// 消息服务。
        /// </summary>
        private readonly IMessageService _messageService;

        /// <summary>
        /// 字符串解析器。
        /// </summary>
        private readonly IStringParser _stringParser;

        /// <summary>
        /// 当前步骤。
        /// </summary>
        private ConfigStepEnum _currentStep = ConfigStepEnum.Step1;

        /// <summary>
        /// 首步骤。
        /// </summary>
        private ConfigStepEnum _firstStep = ConfigStepEnum.Step1;

        /// <summary>
        /// 末尾步骤。
        /// </summary>
        private ConfigStepEnum _endStep = ConfigStepEnum.Step1;

        /// <summary>
        /// 配置视图。
        /// </summary>
        private HMIWizardView _view;

        /// <summary>
        /// 配置视图模型集合。
        /// </summary>
        private readonly Dictionary<ConfigStepEnum, IConfigViewModel> _configViewModelDictionary;

        /// <summary>
        /// 当前HMI选型配置信息。
        /// </summary>
        private HMIConfig _currentHmiConfig;

        /// <summary>
        /// 当前选中树对象。
        /// </summary>
        private object _currentSelectedObject;

        /// <summary>
        /// 远程连接是否已经设置。
        /// </summary>
        private bool _remoteConnectionSettingHasSetting;

        /// <summary>
        /// 本地服务是否已经设置。
        /// </summary>
        private bool _localServiceSettingHasSetting;

        /// <summary>
        /// 本地端口是否已经设置。
        /// </summary>
        private bool _localConnectionSettingHasSetting;

        /// <summary>
        /// 树结构新宽度。
        /// </summary>
        private double _treeViewNewWidth = 300;

        /// <summary>
        /// 工程名称。
        /// </summary>
        private string _projectName = string.Empty;

        /// <summary>
        /// 工程位置。
        /// </summary>
        private string _projectLocation = string.Empty;

        /// <summary>
        /// 工程文件名。
        /// </summary>
        public string ProjectFileName { get; set; }

        /// <summary>
        /// 工控机配置数据模型。
        /// </summary>
        private HMIProjectInfo _dataModel;

        /// <summary>
        /// Part of IConfigViewModel. When the dialog closes without a true result, OnViewClosed
        /// sets this same flag on every step view model.
        /// </summary>
        public bool IsCancelWizard { get; set; }

        /// <summary>
        /// 工控机向导数据模型。
        /// </summary>
        public HMIProjectInfo DataModel
        {
            // Null until OnViewLoaded creates it with HMIProjectInfo.CreateAsChild, so
            // FinishConfig, OnViewClosed and GetDeviceAlias only work after the view has loaded.
            get { return _dataModel; }
        }

        /// <summary>
        /// Replaced as a whole list by SetTreeView each time the tree is rebuilt; it is never
        /// edited in place.
        /// </summary>
        private List<TreeItem> _treeModel;

        /// <summary>
        /// 树数据列表。
        /// </summary>
        public List<TreeItem> TreeModel
        {
            get { return _treeModel; }
            // The setter is private and raises the change notification, so the tree bound to it
            // rebuilds whenever a new list is assigned.
            private set { _treeModel = value; NotifyOfPropertyChange("TreeModel"); }
        }

        /// <summary>
        /// 判断“下一步”按钮当前状态是否可用
        /// </summary>
        public bool CanNext
        {
            get
            {
                var canNext = false; //默认状态
                // At the last step Next is always disabled; on any other step the step-specific
                // rules in ValidCanNext decide.
                if (_currentStep != _endStep)
                {
                    canNext = ValidCanNext();
                }
                return canNext;
            }
        }

        /// <summary>
        /// 判断“上一步”按钮当前状态是否可用
        /// </summary>
        public bool CanPrevious
        {
            get
            {
                var canPrevious = false; //默认状态
                // On the first step Previous is always disabled; otherwise ValidCanPrevious checks
                // that the current step's data is valid before leaving it.
                if (_currentStep != _firstStep)
                {
                    canPrevious = ValidCanPrevious();
                } 
                return canPrevious;
            }
        }

        /// <summary>
        /// 工程名称
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            // Plain setters that raise no notification; CheckDirectory and FinishConfig combine
            // the two values into the project folder path.
            set { _projectName = value; }
        }

        /// <summary>
        /// 工程位置
        /// </summary>
        public string ProjectLocation
        {
            get { return _projectLocation; }
            set { _projectLocation = value; }
        }

        /// <summary>
        /// 判断“完成”按钮当前状态是否可用
        /// </summary>
        private bool _canFinish;

        /// <summary>
        /// 判断“完成”按钮当前状态是否可用
        /// </summary>
        public bool CanFinish
        {
            get
            {
                IConfigViewModel configViewModel = null;
                // Computed from the current step on every read, so the stored _canFinish only
                // matters for a step outside the four cases.
                switch (_currentStep)
                {
                    case ConfigStepEnum.Step1:
                        // Step 1 only needs an HMI type chosen; _currentHmiConfig is set by
                        // viewModel_ModelChnaged when the type step reports a selection.
                        return _dataModel != null && _currentHmiConfig != null;
                    case ConfigStepEnum.Step2:
                        configViewModel = _configViewModelDictionary[ConfigStepEnum.Step2];
                        if (!configViewModel.ValidDataModel())
                        {
                            return false;
                        }
                        return true;
                    case ConfigStepEnum.Step3:
                        configViewModel = _configViewModelDictionary[ConfigStepEnum.Step3];
                        if (!configViewModel.ValidDataModel())
                        {
                            return false;
                        }
                        return true;

                    case ConfigStepEnum.Step4:
                        configViewModel = _configViewModelDictionary[ConfigStepEnum.Step4];
                        // Step 4 uses the stricter ValidDataModelForFinish. The cast holds because
                        // InitConfigViewModels registers a LocalServiceSettingViewModel for Step4.
                        // When the check fails, reading this property also shows the step's
                        // validation message.
                        if (!((LocalServiceSettingViewModel)configViewModel).ValidDataModelForFinish())
                        {
                            MessageService.Show(configViewModel.ModelValidMessage, StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                            return false;
                        }
                        return true;
                    default:
                        return _canFinish;
                }
            }
            set
            {
                // Stores the flag and raises CanFinish, so the bound Finish button reads the
                // getter again; the getter works from the current step rather than from this
                // value.
                _canFinish = value;
                NotifyOfPropertyChange("CanFinish");
            }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public HMIWizardViewModel([NotNull] IDependencyResolver dependencyResolver, [NotNull] IFileSystem fileSystem, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser)
        {
            // All four services are required; a null one fails construction before any state is
            // set.
            if (dependencyResolver == null)
            {
                throw new ArgumentNullException("dependencyResolver");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            _dependencyResolver = dependencyResolver;
            _fileSystem = fileSystem;
            _messageService = messageService;
            _stringParser = stringParser;
            // The window title is resolved from a resource key once, at construction.
            DisplayName = StringParser.Parse("${res:FenviDor.HMIWizard.CreateHMIProject}");
            // Stays empty until OnViewLoaded calls InitConfigViewModels, so step lookups before
            // the view loads would fail.
            _configViewModelDictionary = new Dictionary<ConfigStepEnum, IConfigViewModel>();
        }

        private void DataModel_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Only a child change on the ServiceInfo or EthernetConnectionInfo object rebuilds the
            // tree here; the step callbacks in viewModel_ModelChnaged rebuild it in other cases.
            if (e.ChildObject == DataModel.ServiceInfo || e.ChildObject == DataModel.EthernetConnectionInfo)
            {
                SetTreeView();
            }
        }

        /// <summary>
        /// 下一步命令
        /// </summary>
        public void NextConfig()
        {
            if (CanNext)
            {
                // Leaving step 2 also requires a valid FTP password; CheckPassWordValue shows its
                // own message when the password fails.
                if (_currentStep == ConfigStepEnum.Step2 && !CheckPassWordValue())
                {
                    return;
                }
                // Incrementing the enum relies on Step1 to Step4 being consecutive values. CanNext
                // has already ensured the wizard is not at _endStep.
                ++_currentStep;
                LoadViews(_currentStep);
            }
        }

        /// <summary>
        /// 上一步命令
        /// </summary>
        public void PreviousConfig()
        {
            if (CanPrevious)
            {
                // The mirror of NextConfig; CanPrevious has already ensured the wizard is not at
                // _firstStep, so the decrement stays in range.
                --_currentStep;
                LoadViews(_currentStep);
            }
        }

        /// <summary>
        /// 完成命令
        /// </summary>
        public void FinishConfig()
        {
            // The checks run in order: password, disk space, step validity, then target folder.
            // Each check reports its own problem and stops. Because the folder check comes last,
            // the user is asked about deleting an existing folder only after every other check has
            // passed.
            if (!CheckPassWordValue())
            {
                return;
            }
            // A null location skips the disk space check.
            if (ProjectLocation != null && !DiskSpaceHelper.CheckDiskSpace(ProjectLocation))
            {
                FenviDor.Services.Fs.MessageService.ShowWarning(FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
                return;
            }
            if (!CanFinish)
            {
                return;
            }
            if (!CheckDirectory())
            {
                return;
            }
            NotifyOfPropertyChange("DataModel");
            // Each used port without an alias gets one from GetDeviceAlias, which numbers it after
            // the highest "device" alias already in the model.
            foreach (var portInfo in DataModel.LocalConnectionInfo.Ports.Where(p => p != null))
            {
                if (portInfo.IsUsed && string.IsNullOrEmpty(portInfo.DeviceAlias))
                {
                    portInfo.DeviceAlias = this.GetDeviceAlias();
                }
            }
            // The creator receives the current step along with the model. A null path means
            // nothing was created, and the wizard stays open without a further message here.
            var projectPath = _dependencyResolver.Resolve<HMIProjectCreator>().Create(ProjectLocation, ProjectName, DataModel, _currentStep);
            if (projectPath == null)
            {
                return;
            }
            ProjectFileName = projectPath;
            // The dialog closes with a true result only when the project file actually exists on
            // disk; otherwise the failure message is shown and the wizard stays open.
            if (File.Exists(ProjectFileName))
            {
                TryClose(true);
            }
            else
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.CreateProjectFail}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
            }
        }

        /// <summary>
        /// The target folder is ProjectLocation combined with ProjectName. If it already exists,
        /// the user is asked whether to replace it: yes deletes it recursively, and no cancels the
        /// finish. An IOException from the check or the delete is shown and also cancels; other
        /// exceptions propagate.
        /// </summary>
        private bool CheckDirectory()
        {
            DirectoryName projectDir = new DirectoryName(Path.Combine(ProjectLocation, ProjectName));
            try
            {
                if (_fileSystem.DirectoryExists(projectDir))
                {
                    if (_messageService.AskQuestion(_stringParser.Format("${res:HmiWizard_ProjectLocationExists}", projectDir), null))
                    {
                        _fileSystem.DeleteDirectory(projectDir, recursive: true);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (IOException ex)
            {
                _messageService.ShowHandledException(ex, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new alias by collecting the distinct non-empty aliases of the Ethernet PLCs,
        /// the Ethernet HMIs, the Internet PLCs and the used local ports. It finds the largest
        /// number among them and returns "Device" followed by that number plus one. For example,
        /// aliases "Device3", "device10" and "PLC1" give a maximum of 10 and the result "Device11";
        /// with no numbered aliases the result is "Device1".
        /// </summary>
        private String GetDeviceAlias()
        {
            var deviceAliasList = new List<string>();
            HMIProjectInfo dataModel = _dataModel;
            foreach (var ethernetPlcInfo in dataModel.EthernetConnectionInfo.EthernetPLCInfos)
            {
                if (!string.IsNullOrEmpty(ethernetPlcInfo.DeviceAlias) && !deviceAliasList.Contains(ethernetPlcInfo.DeviceAlias))
                {
                    deviceAliasList.Add(ethernetPlcInfo.DeviceAlias);
                }
            }
            foreach (var ethernetHmiInfo in dataModel.EthernetConnectionInfo.EthernetHMIInfos)
            {
                if (!string.IsNullOrEmpty(ethernetHmiInfo.DeviceAlias) && !deviceAliasList.Contains(ethernetHmiInfo.DeviceAlias))
                {
                    deviceAliasList.Add(ethernetHmiInfo.DeviceAlias);
                }
            }
            foreach (var internetPlcInfo in dataModel.EthernetConnectionInfo.InternetPLCInfos)
            {
                if (!string.IsNullOrEmpty(internetPlcInfo.DeviceAlias) && !deviceAliasList.Contains((internetPlcInfo.DeviceAlias)))
                {
                    deviceAliasList.Add(internetPlcInfo.DeviceAlias);
                }
            }
            foreach (var portInfo in dataModel.LocalConnectionInfo.PortInfos)
            {
                if (portInfo.IsUsed && !string.IsNullOrEmpty(portInfo.DeviceAlias) && !deviceAliasList.Contains((portInfo.DeviceAlias)))
                {
                    deviceAliasList.Add(portInfo.DeviceAlias);
                }
            }
            var DevicenNmbers = 0; 
            for (var i = 0; i < deviceAliasList.Count; i++)
            {
                // The match is case-insensitive, and the number is read from character 6 onward,
                // so only aliases that begin with a six-letter prefix parse. "MyDevice2" yields
                // "ce2", which does not parse and is ignored.
                if (deviceAliasList[i].ToLower().Contains("device") && deviceAliasList[i].Length > 6)
                {
                    var tempNumber = deviceAliasList[i].Substring(6);
                    var dNumber = -1;
                    // When parsing fails, TryParse sets dNumber to 0, so unparsable and negative
                    // suffixes never raise the maximum.
                    Int32.TryParse(tempNumber, out dNumber);
                    if (dNumber > DevicenNmbers)
                    {
                        DevicenNmbers = dNumber;
                    }
                }
            }
            return "Device" + (DevicenNmbers + 1);
        }

        protected override void OnViewClosed()
        {
            // Any result other than true counts as a cancel. The wizard flags every step view
            // model and restores HMIBrandTypeDAL.isGlobalMatic from isGlobalMaticOld.
            if (DialogResult != true)
            {
                foreach (var viewModel in _configViewModelDictionary.Values)
                {
                    viewModel.IsCancelWizard = true;
                }

                HMIBrandTypeDAL.isGlobalMatic = HMIBrandTypeDAL.isGlobalMaticOld;
            }
            // Pairs with the subscription made at the end of OnViewLoaded.
            DataModel.ChildChanged -= DataModel_ChildChanged;
            base.OnViewClosed();
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Assumes the view is an HMIWizardView whose Parent is the hosting Window; otherwise
            // the following member accesses throw.
            _view = view as HMIWizardView;
            // The handler is removed before it is added, so loading the view again does not attach
            // the splitter handler twice.
            _view.gridSpliter.DragCompleted -= gridSpliter_DragCompleted;
            _view.gridSpliter.DragCompleted += gridSpliter_DragCompleted;
            _view.treeView.SizeChanged += treeView_SizeChanged;
            var wizardWindow = _view.Parent as Window;
            wizardWindow.ResizeMode = ResizeMode.NoResize;
            wizardWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            wizardWindow.ShowInTaskbar = false;
            // A fresh project model is created on each load. InitConfigViewModels must run before
            // LoadViews because LoadViews looks up the current step's view model in the
            // dictionary.
            _dataModel = HMIProjectInfo.CreateAsChild();
            InitConfigViewModels();
            LoadViews(_currentStep);
            // Subscribed after LoadViews has already built the first tree, so loading does not
            // trigger an extra rebuild through DataModel_ChildChanged.
            DataModel.ChildChanged += DataModel_ChildChanged;
        }
        protected override object CreateView()
        {
            return new HMIWizardView();
        }
        private void treeView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Remembers the tree's latest width so that gridSpliter_DragCompleted can size the
            // window around it.
            _treeViewNewWidth = e.NewSize.Width;
        }
        private void gridSpliter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var wizardWindow = _view.Parent as Window;
            // minWidth is the width left for the tree when the config column keeps 500 and 20 more
            // is reserved. For example, with a view 820 wide and the tree dragged to 350, minWidth
            // is 300, so the view grows to 870 and the window moves 25 to the left to stay
            // centred.
            var minWidth = _view.Width - 500 - 20;
            if (_treeViewNewWidth > minWidth)
            {
                _view.Width += _treeViewNewWidth - minWidth;
                wizardWindow.Left -= (_treeViewNewWidth - minWidth) / 2;
            }
            else
            {
                _view.Width -= minWidth - _treeViewNewWidth;
                wizardWindow.Left += (minWidth - _treeViewNewWidth) / 2;
            }
            // Resets the right column to 500 after the view width has absorbed the change in tree
            // width.
            _view.gridMain.ColumnDefinitions[1].Width = new GridLength(500);
        }
        private ContextMenu GetDeleteContextMenu()
        {
            var contextMenu = new ContextMenu();
            var deleteItem = new MenuItem();
            deleteItem.Click += deleteItem_Click;
            deleteItem.Header = StringParser.Parse("${res:FenviDor.HMIWizard.Delete}");
            deleteItem.Name = StringParser.Parse("${res:FenviDor.HMIWizard.Delete}");
            contextMenu.Items.Add(deleteItem);
            return contextMenu;
        }
        /// <summary>
        /// Sends a DEL action for the node last chosen in the tree to every step view model; each
        /// one decides whether the object belongs to it.
        /// </summary>
        private void deleteItem_Click(Object sender, RoutedEventArgs e)
        {
            foreach (var configViewModel in _configViewModelDictionary.Values)
            {
                configViewModel.ActionChangedEventInvoked(_currentSelectedObject, ActionType.DEL);
            }
        }
        private ContextMenu GetAddContextMenu()
        {
            var contextMenu = new ContextMenu();
            var addItem = new MenuItem();
            addItem.Click += addItem_Click;
            addItem.Header = StringParser.Parse("${res:FenviDor.HMIWizard.Add}");
            addItem.Name = StringParser.Parse("${res:FenviDor.HMIWizard.Add}");
            contextMenu.Items.Add(addItem);
            return contextMenu;
        }
        /// <summary>
        /// Same broadcast as deleteItem_Click, but with ActionType.ADD.
        /// </summary>
        void addItem_Click(object sender, RoutedEventArgs e)
        {
            foreach (var configViewModel in _configViewModelDictionary.Values)
            {
                configViewModel.ActionChangedEventInvoked(_currentSelectedObject, ActionType.ADD);
            }
        }
        private void InitConfigViewModels()
        {
            // Clearing is needed on a second load because AddConfigStepViewModel ignores keys that
            // already exist, so the new instances would otherwise be dropped.
            _configViewModelDictionary.Clear();
            // Steps map to view models in order: device type, local connection, remote connection,
            // local service. Each one gets the change callback and this wizard as its parent
            // before it is registered.
            IConfigViewModel configViewModel = new DeviceTypeSettingViewModel();
            configViewModel.DataModelChanged += viewModel_ModelChnaged;
            configViewModel.ParentViewModel = this;
            AddConfigStepViewModel(ConfigStepEnum.Step1, configViewModel);
            configViewModel = new LocalConnectionSettingViewModel();
            configViewModel.DataModelChanged += viewModel_ModelChnaged;
            configViewModel.ParentViewModel = this;
            AddConfigStepViewModel(ConfigStepEnum.Step2, configViewModel);
            configViewModel = new RemoteConnectionSettingViewModel();
            configViewModel.DataModelChanged += viewModel_ModelChnaged;
            configViewModel.ParentViewModel = this;
            AddConfigStepViewModel(ConfigStepEnum.Step3, configViewModel);
            configViewModel = new LocalServiceSettingViewModel();
            configViewModel.DataModelChanged += viewModel_ModelChnaged;
            configViewModel.ParentViewModel = this;
            AddConfigStepViewModel(ConfigStepEnum.Step4, configViewModel);
            // These bounds drive CanNext, CanPrevious and the ++/-- step moves, and the wizard
            // restarts at the first step.
            _firstStep = ConfigStepEnum.Step1;
            _endStep = ConfigStepEnum.Step4;
            _currentStep = _firstStep;
        }
        //作用：回调函数，液晶屏的选取，远程连接的设置，对象的导航树也会发生相应的变化
        private void viewModel_ModelChnaged(object sender, EventArgs args)
        {
            // A type chosen in step 1 copies its ID into the project. It then hands the HMI config
            // to steps 2–4 and adopts their DataModel objects as the project's
            // LocalConnectionInfo, ServiceInfo and EthernetConnectionInfo, so the steps edit the
            // very objects the project is built from.
            if (sender is DeviceTypeSettingViewModel)
            {
                var ctrl = sender as DeviceTypeSettingViewModel;
                var data = ctrl.DataModel;
                if (data != null)
                {
                    _currentHmiConfig = data;
                    CanFinish = true;
                    _dataModel.ID = data.ID;
                    var localConnectionSettingViewModel = (_configViewModelDictionary[ConfigStepEnum.Step2] as LocalConnectionSettingViewModel);
                    localConnectionSettingViewModel.CurrentHmiConfig = _currentHmiConfig;
                    _dataModel.LocalConnectionInfo = localConnectionSettingViewModel.DataModel;
                    _dataModel.LocalConnectionInfo.DisplayType = ctrl.LocalConnectionInfoDataModel.DisplayType;
                    var localServiceSettingViewModel = (_configViewModelDictionary[ConfigStepEnum.Step4] as LocalServiceSettingViewModel);
                    localServiceSettingViewModel.CurrentHmiConfig = _currentHmiConfig;
                    // The service step receives the project model after LocalConnectionInfo has
                    // already been assigned on it.
                    localServiceSettingViewModel.CurrentProjectInfo = _dataModel;
                    _dataModel.ServiceInfo = localServiceSettingViewModel.DataModel;
                    var remoteConnectionSettingViewModel = (_configViewModelDictionary[ConfigStepEnum.Step3] as RemoteConnectionSettingViewModel);
                    remoteConnectionSettingViewModel.CurrentHmiConfig = _currentHmiConfig;
                    _dataModel.EthernetConnectionInfo = remoteConnectionSettingViewModel.DataModel;
                }
                else
                {
                    // Clearing the type sets the ID to -1 and disables Finish, but leaves the
                    // sub-models already attached to the project.
                    _currentHmiConfig = null;
                    CanFinish = false;
                    _dataModel.ID = -1;
                }
                RefreshNavigationButtonStatus();
            }
            else if (sender is RemoteConnectionSettingViewModel)
            {
                // These flags make the matching branch appear in the tree. Each is set when its
                // step first reports a change and is never reset.
                _remoteConnectionSettingHasSetting = true;
            }
            else if (sender is LocalServiceSettingViewModel)
            {
                _localServiceSettingHasSetting = true;
            }
            else if (sender is LocalConnectionSettingViewModel)
            {
                _localConnectionSettingHasSetting = true;
            }
            RefreshNavigationButtonStatus();
            // Every step change rebuilds the navigation tree so the tree shows the new data.
            SetTreeView();
        }
        /// <summary>
        /// 作用：加载相应的液晶屏
        /// </summary>
        /// <param name="step"></param>
        private void LoadViews(ConfigStepEnum step)
        {
            // Swaps the step's view into the holder. The view is disabled while the tree is
            // rebuilt and enabled again afterwards.
            Control control = GetCurrentConfigView(step);
            _view.ConfigViewHolder.Children.Clear();
            _view.ConfigViewHolder.Children.Add(control);
            _view.IsEnabled = false;
            SetTreeView();
            _view.IsEnabled = true;
            RefreshNavigationButtonStatus();
        }
        /// <summary>
        /// 作用：刷新状态
        /// </summary>
        private void RefreshNavigationButtonStatus()
        {
            // Raising these makes the bound Previous and Next buttons read their guards again;
            // CanFinish is not raised here.
            NotifyOfPropertyChange("CanPrevious");
            NotifyOfPropertyChange("CanNext");
        }
        private void SetTreeView()
        {
            // The handlers are detached during the rebuild so that selection changes caused by
            // replacing the tree do not run treeView_MouseDoubleClick, which can call LoadViews
            // and so SetTreeView again.
            _view.treeView.SelectedItemChanged -= treeView_SelectedItemChanged;
            _view.treeView.MouseDoubleClick -= treeView_MouseDoubleClick;
            var items = new List<TreeItem>();
            {
                if (_dataModel == null)
                {
                    // Without a project model the tree holds only the bare root node.
                    items.Add(new TreeItem { Id = 0, Name = StringParser.Parse("${res:FenviDor.HMIWizard.LocalHMI}"), Children = new List<TreeItem>() });
                }
                else
                {
                    items.Add(new TreeItem { Id = 0, Name = StringParser.Parse("${res:FenviDor.HMIWizard.LocalHMI}") + _dataModel.Name, BindingObject = _dataModel, Children = new List<TreeItem>() });
                    // First-level branches are numbered 1, 2, 3 in the order they are added.
                    var childIndex = 0;
                    if (_dataModel.LocalConnectionInfo != null && _localConnectionSettingHasSetting)
                    {
                        var localInfo = _dataModel.LocalConnectionInfo;
                        var localTreeItem = new TreeItem { Id = childIndex + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.LocalConnection}"), BindingObject = localInfo, Children = new List<TreeItem>() };
                        childIndex++;
                        items[0].Children.Add(localTreeItem);
                        // Port nodes take Id index+1. An unused port shows as "port:not used", and
                        // a used one as "port:alias:PLC".
                        for (var i = 0; i < localInfo.Ports.Count; i++)
                        {
                            var item = localInfo.Ports[i];
                            if (!item.IsUsed)
                            {
                                localTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = item.PortName + ":" + StringParser.Parse("${res:FenviDor.HMIWizard.NotUsed}"), BindingObject = item, Children = new List<TreeItem>() });
                            }
                            else
                            {
                                localTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = item.PortName + ":" + item.DeviceAlias + ":" + item.PLCName, BindingObject = item, Children = new List<TreeItem>() });
                            }
                        }
                    }
                    if (_dataModel.EthernetConnectionInfo != null && _remoteConnectionSettingHasSetting)
                    {
                        var remoteInfo = _dataModel.EthernetConnectionInfo;
                        var remoteTreeItem = new TreeItem { Id = childIndex + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.RemoteConnection}"), BindingObject = remoteInfo, Children = new List<TreeItem>() };
                        childIndex++;
                        items[0].Children.Add(remoteTreeItem);
                        // One counter runs across all three lists, so ids continue on: for
                        // example, 2 HMIs and 1 PLC take ids 1–3, and the Internet PLCs start at
                        // 4.
                        int i = 0;
                        foreach (var item in remoteInfo.EthernetHMIInfos)
                        {
                            remoteTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.RemoteHMI}") + ":" + item.DeviceAlias + ":" + item.IPString + ":" + item.PortString, BindingObject = item, Children = new List<TreeItem>() });
                            ++i;
                        }
                        foreach (var item in remoteInfo.EthernetPLCInfos)
                        {
                            remoteTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.RemotePLC2}") + ":" + item.DeviceAlias + ":" + item.PLCName + "(" + item.IPString + ":" + item.PortString + "," + item.COMPortName + ")", BindingObject = item, Children = new List<TreeItem>() });
                            ++i;
                        }
                        // Indexes the Ethernet master PLC configs by ID to look up display names;
                        // ToDictionary throws if two configs share an ID.
                        var ethernetPLCConfigDictionary = PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(o => o.Value).ToDictionary(o => o.ID, o => o);
                        foreach (var item in remoteInfo.InternetPLCInfos)
                        {
                            EthernetPLCConfig ethernetPLCInfo;
                            // An Internet PLC whose PLCID is null (looked up as -1) or not found
                            // gets no node and does not advance the counter.
                            if (ethernetPLCConfigDictionary.TryGetValue(item.PLCID ?? -1, out ethernetPLCInfo))
                            {
                                remoteTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.NetworkPLC2}") + ":" + item.DeviceAlias + ":" + ethernetPLCInfo.Name + "(" + item.IPString + ":" + item.PortString + ")", BindingObject = item, Children = new List<TreeItem>() });
                                ++i;
                            }
                        }
                    }
                    if (_dataModel.ServiceInfo != null && _localServiceSettingHasSetting)
                    {
                        var servInfo = _dataModel.ServiceInfo;
                        TreeItem servTreeItem = new TreeItem { Id = childIndex + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.Service}"), BindingObject = servInfo, Children = new List<TreeItem>() };
                        childIndex++;
                        items[0].Children.Add(servTreeItem);
                        // Used slave-mode ports each get Id portChildIndex+1, which is 101, above
                        // the 1-based ids of the Ethernet services listed after them.
                        var portChildIndex = 100;
                        foreach (var portInfo in _dataModel.LocalConnectionInfo.Ports)
                        {
                            if (portInfo.IsUsed && portInfo.Mode == ModeType.Slave)
                            {
                                servTreeItem.Children.Add(new TreeItem { Id = portChildIndex + 1, Name = portInfo.PortName + ":" + portInfo.DeviceAlias + ":" + portInfo.PLCName, BindingObject = portInfo, Children = new List<TreeItem>() });
                            }
                        }
                        if (servInfo.EthernetServiceInfos.Count > 0)
                        {
                            for (int i = 0; i < servInfo.EthernetServiceInfos.Count; i++)
                            {
                                var ethServ = servInfo.EthernetServiceInfos[i];
                                servTreeItem.Children.Add(new TreeItem { Id = i + 1, Name = StringParser.Parse("${res:FenviDor.HMIWizard.Ethernet}") + ethServ.Port.ToString() + StringParser.Parse("${res:FenviDor.HMIWizard.Port}") + StringParser.Parse("${res:FenviDor.HMIWizard.Service}") + ":" + ethServ.PLCName, BindingObject = ethServ, Children = new List<TreeItem>() });
                            }
                        }
                    }
                }
            }
            // Moves the service branch, when present, to the root's last position.
            TreeItem localserviceTreeItem = null;
            foreach (TreeItem item in items[0].Children)
            {
                if (item.BindingObject is ServiceInfo)
                {
                    localserviceTreeItem = item;
                }
            }
            if (localserviceTreeItem != null)
            {
                items[0].Children.Remove(localserviceTreeItem);
                items[0].Children.Add(localserviceTreeItem);
            }
            // Assigning null first makes the binding drop the old items before the new list
            // arrives.
            TreeModel = null;
            TreeModel = items;
            // All nodes are expanded so that SelectTreeNode can find item containers at every
            // depth.
            TreeViewExtension.ExpandAll(_view.treeView);
            _view.treeView.SelectedItemChanged += treeView_SelectedItemChanged;
            _view.treeView.MouseDoubleClick += treeView_MouseDoubleClick;
        }
        public event DataModelChnagedEventHandler DataModelChanged;

        public string ModelValidMessage
        {
            // The wizard itself has no validation text, so it always returns an empty message.
            get { return string.Empty; }
        }

        public IConfigViewModel ParentViewModel { get; set; }

        /// <summary>
        /// The wizard's data is valid when every step's is.
        /// </summary>
        public bool ValidDataModel()
        {
            // With an empty dictionary (before the view loads) All returns true.
            return _configViewModelDictionary.Values.All(t => t.ValidDataModel());
        }

        /// <summary>
        /// A step asks the wizard to show one of its objects (a port whose settings are wrong):
        /// the object's node is selected in the tree, which brings up its step.
        /// </summary>
        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {
            // Only SELECT is acted on; ADD, DEL and null objects are ignored here.
            if (actionType == ActionType.SELECT && _view != null && currentObject != null)
            {
                SelectTreeNode(_view.treeView, currentObject);
            }
        }

        /// <summary>
        /// A depth-first search that compares BindingObject by reference. Items whose container has
        /// not been generated are skipped. Selecting a node raises SelectedItemChanged, which runs
        /// the tree routine and switches to the node's step.
        /// </summary>
        private static bool SelectTreeNode(ItemsControl parent, object bindingObject)
        {
            foreach (var item in parent.Items)
            {
                var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container == null)
                    continue;
                if ((item as TreeItem)?.BindingObject == bindingObject)
                {
                    container.IsSelected = true;
                    return true;
                }
                if (SelectTreeNode(container, bindingObject))
                    return true;
            }
            return false;
        }

        private void AddConfigStepViewModel(ConfigStepEnum step, IConfigViewModel viewModel)
        {
            // A key that already exists is ignored, so the first view model registered for a step
            // is kept.
            if (!_configViewModelDictionary.ContainsKey(step))
            {
                _configViewModelDictionary.Add(step, viewModel);
            }
        }
        private bool ValidCanNext()
        {
            bool result;
            switch (_currentStep)
            {
                case ConfigStepEnum.Step1:
                    result = _dataModel != null && _currentHmiConfig != null;
                    break;
                case ConfigStepEnum.Step2:
                    result = _configViewModelDictionary[ConfigStepEnum.Step2].ValidDataModel();
                    // An HMI without Ethernet cannot move past step 2, so steps 3 and 4 are
                    // reached only for Ethernet-capable types. _currentHmiConfig is non-null here
                    // because Next from step 1 required it.
                    if (_currentHmiConfig.HasEthernet)  //如果HMI有以太网通信就继续判断，否则直接跳过这一步
                    {
                        return result;
                    }
                    else
                    {
                        return false;
                    }
                case ConfigStepEnum.Step3:
                    result = _configViewModelDictionary[ConfigStepEnum.Step3].ValidDataModel();
                    break;
                // Step 4 is the end step, so CanNext never gets here for it; the default case
                // covers any other value.
                default:
                    result = true;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Going back requires the current step's data to pass the same checks as CanFinish. The
        /// Step1 case is not reached through CanPrevious, because that guard skips the first step.
        /// </summary>
        private bool ValidCanPrevious()
        {
            IConfigViewModel configViewModel = null;
            switch (_currentStep)
            {
                case ConfigStepEnum.Step1:
                    return _dataModel != null && _currentHmiConfig != null;
                case ConfigStepEnum.Step2:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step2];
                    if (!configViewModel.ValidDataModel())
                    {
                        return false;
                    }
                    return true;
                case ConfigStepEnum.Step3:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step3];
                    if (!configViewModel.ValidDataModel())
                    {
                        return false;
                    }
                    return true;
                case ConfigStepEnum.Step4:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step4];
                    if (!((LocalServiceSettingViewModel)configViewModel).ValidDataModelForFinish())
                    {
                        MessageService.Show(configViewModel.ModelValidMessage, StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                        return false;
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Only applies when the local connection step has FTP enabled. The password must be 6–16
        /// characters, must not equal "888888" and must be ASCII only (every char ≤ 127); the first
        /// rule that fails is shown. For example, "12345" gives the minimum-length message, and a
        /// 7-character password containing "é" gives the ASCII message.
        /// </summary>
        private bool CheckPassWordValue()
        {
            bool result = true;
            var configViewModel = (_configViewModelDictionary[ConfigStepEnum.Step2] as LocalConnectionSettingViewModel);
            if (configViewModel.IsFtp)
            {
                string message = string.Empty;
                if (configViewModel.FtpPassword.Length < 6)
                {
                    result = false;
                    message = FenviDor.Services.Fs.StringParser.Parse("${res:ValidStringMinLength}").FormatWith(6);
                }
                else if (configViewModel.FtpPassword.Length > 16)
                {
                    result = false;
                    message = FenviDor.Services.Fs.StringParser.Parse("${res:ValidStringMaxLength}").FormatWith(16);
                }
                else if (String.Equals(configViewModel.FtpPassword, "888888"))
                {
                    result = false;
                    message = FenviDor.Services.Fs.StringParser.Parse("${res:PasswordConfictHint}").FormatWith("888888");
                }
                else if (configViewModel.FtpPassword.Any(t => t > 127))
                {
                    result = false;
                    message = FenviDor.Services.Fs.StringParser.Parse("${res:OnlyASCIIStringRequired}");
                }
                if (!result)
                {
                    MessageService.Show(message, StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                }
            }
            return result;
        }
        /// <summary>
        /// The view returned by the step view model is used as a WPF Control and placed into the
        /// holder by LoadViews.
        /// </summary>
        private Control GetCurrentConfigView(ConfigStepEnum step)
        {
            var currentViewModel = _configViewModelDictionary[step];
            if (currentViewModel != null)
            {
                return (Control)currentViewModel.GetView();
            }
            return null;
        }
        /// <summary>
        /// Runs for double-clicks and, through treeView_SelectedItemChanged, for selection changes,
        /// so it never reads sender or e. The current step must be valid before the wizard moves,
        /// and the node's object type picks the step to show.
        /// </summary>
        void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IConfigViewModel configViewModel = null;
            switch (_currentStep)
            {
                case ConfigStepEnum.Step1:
                    if (_dataModel == null || _currentHmiConfig == null)
                    {
                        return;
                    }
                    break;
                case ConfigStepEnum.Step2:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step2];
                    if (!configViewModel.ValidDataModel())
                    {
                        return;
                    }
                    break;
                case ConfigStepEnum.Step3:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step3];
                    if (!configViewModel.ValidDataModel())
                    {
                        return;
                    }
                    break;
                case ConfigStepEnum.Step4:
                    configViewModel = _configViewModelDictionary[ConfigStepEnum.Step4];
                    if (!((LocalServiceSettingViewModel)configViewModel).ValidDataModelForFinish())
                    {
                        MessageService.Show(configViewModel.ModelValidMessage, StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                        return;
                    }
                    break;
            }
            // Cleared first, so nodes that are neither an add target nor a removable entry have no
            // context menu.
            _view.treeView.ContextMenu = null;
            TreeItem desItem = _view.treeView.SelectedItem as TreeItem;
            if (desItem != null && desItem.BindingObject != null)
            {
                if (desItem.BindingObject is HMIProjectInfo)
                {
                    if (ConfigStepEnum.Step1 != _currentStep)
                    {
                        _currentStep = ConfigStepEnum.Step1;
                        LoadViews(_currentStep);
                    }
                }
                else if (desItem.BindingObject is LocalConnectionInfo || desItem.BindingObject is PortInfo)
                {
                    if (ConfigStepEnum.Step2 != _currentStep)
                    {
                        _currentStep = ConfigStepEnum.Step2;
                        LoadViews(_currentStep);
                    }
                }
                else if (desItem.BindingObject is EthernetConnectionInfo || desItem.BindingObject is EthernetHMIInfo || desItem.BindingObject is EthernetPLCInfo || desItem.BindingObject is InternetPLCInfo)
                {
                    if (ConfigStepEnum.Step3 != _currentStep)
                    {
                        _currentStep = ConfigStepEnum.Step3;
                        LoadViews(_currentStep);
                    }
                }
                else if (desItem.BindingObject is ServiceInfo || desItem.BindingObject is EthernetServiceInfo)
                {
                    if (ConfigStepEnum.Step4 != _currentStep)
                    {
                        _currentStep = ConfigStepEnum.Step4;
                        LoadViews(_currentStep);
                    }
                }
                // Containers (the service branch and the remote connection branch) offer Add;
                // individual remote devices and Ethernet services offer Delete.
                if (desItem.BindingObject is ServiceInfo || desItem.BindingObject is EthernetConnectionInfo)
                {
                    _view.treeView.ContextMenu = GetAddContextMenu();
                }
                else if (desItem.BindingObject is EthernetHMIInfo || desItem.BindingObject is EthernetPLCInfo || desItem.BindingObject is InternetPLCInfo || desItem.BindingObject is EthernetServiceInfo)
                {
                    _view.treeView.ContextMenu = GetDeleteContextMenu();
                }
                // Kept for the Add and Delete menu handlers, then broadcast as SELECT so the step
                // that owns the object can show it.
                _currentSelectedObject = desItem.BindingObject;
                foreach (var viewModel in _configViewModelDictionary.Values)
                {
                    viewModel.ActionChangedEventInvoked(_currentSelectedObject, ActionType.SELECT);
                }
            }
        }

        void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Passes nulls, so a plain selection change navigates the same way a double-click
            // does.
            treeView_MouseDoubleClick(null, null);
        }
    }
}
