/*
 * Backs the property screen for one data-sampling configuration, a DataSamplePropertyInfo held as
 * Model. Most of its properties are derived from Model and are re-raised when Model or its trigger
 * condition reports a change. The handlers for those changes are attached when the view opens and
 * detached when it closes. Two child screens, database operation and file management, are loaded
 * from Model.HistoryDataSaveInfo in OnInitialize, and Locate may rebuild them. Locate routes a
 * location path to the part of the view named by the path's first frame.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Window;
using FenviDor.Locating;
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using FenviDor.View;
using IoC = Torvoto.Infrastructure.IoC;
using HMIWindowNameCollection = FenviDor.Components.DataSource.HMIWindowsNameCollection;

namespace FenviDor.HMI
{
    public class DataSamplePropertyViewModel : ScreenBase<DataSamplePropertyInfo>
    {
        /// <summary>
        ///     基本窗口列表
        /// </summary>
        public HMIWindowNameCollection BasicWins { get; set; }

        /// <summary>
        /// Fetched once in the constructor and never refreshed here.
        /// </summary>
        public DataSampleUnitCollection DataSampleUnitCollection { get; }

        /// <summary>
        /// The getter and setter pair suits a radio button. Setting true selects Cycle. Setting
        /// false is ignored, because the other mode's radio being set to true has already changed
        /// the mode.
        /// </summary>
        public bool DataSampleModeCycle {
            get {
                if (Model.DataSampleMode == DataSampleMode.Cycle) {
                    return true;
                }
                return false;
            }
            set {
                if (value) {
                    Model.DataSampleMode = DataSampleMode.Cycle;
                }
            }
        }
        /// <summary>
        /// Works like DataSampleModeCycle: only a true value writes Trigger, and false leaves the
        /// mode as it is.
        /// </summary>
        public bool DataSampleModeTrigger {
            get {
                if (Model.DataSampleMode == DataSampleMode.Trigger) {
                    return true;
                }
                return false;
            }
            set {
                if (value) {
                    Model.DataSampleMode = DataSampleMode.Trigger;
                }
            }
        }
        /// <summary>
        /// Shows the bit-address editor only when the trigger condition type is Bit.
        /// PropertyChanged events from the trigger condition and from Model re-raise this value.
        /// </summary>
        public Visibility BitSmartAddressVisibility
        {
            get
            {
                if (Model.TriggerConditionInfo.Condition == AddressType.Bit)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The Word counterpart of BitSmartAddressVisibility. At most one of the two is Visible at
        /// a time.
        /// </summary>
        public Visibility WordSmartAddressVisibility
        {
            get
            {
                if (Model.TriggerConditionInfo.Condition == AddressType.Word)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Is empty when the pause address has no abbreviation. Otherwise the localized pause text
        /// is formatted with the address from GetRegAbbreviation(0, 6). It is re-raised on every
        /// Model property change.
        /// </summary>
        public string PauseAddressDescription
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.PauseAddress.Abbreviation))
                {
                    return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_DataSampling_Pause}"), Model.PauseAddress.GetRegAbbreviation(0, 6));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Built the same way as PauseAddressDescription, but from the clear address and the clear
        /// resource text.
        /// </summary>
        public string ClearAddressDescription
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.ClearAddress.Abbreviation))
                {
                    return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_DataSampling_Clear}"), Model.ClearAddress.GetRegAbbreviation(0, 6));
                }
                return string.Empty;
            }
        }


        /// <summary>
        /// Shared by CreateView and Locate, so whichever runs first creates the view and the other
        /// reuses it. The controls that Locate walks are then the ones shown.
        /// </summary>
        DataSamplePropertyView _view;
        private DbOperationViewModel _dbOperationView;
        private FileManagerViewModel _fileManagergView;

        public DbOperationViewModel DbOperationView
        {
            get { return _dbOperationView; }
            private set
            {
                if (value == _dbOperationView) return;
                _dbOperationView = value;
                NotifyOfPropertyChange(() => DbOperationView);
            }
        }
        public FileManagerViewModel FileManagerView
        {
            get { return _fileManagergView; }
            set
            {
                if (Equals(value, _fileManagergView)) return;
                _fileManagergView = value;
                NotifyOfPropertyChange(() => FileManagerView);
            }
        }
        /// <summary>
        /// Removes the Guid.Empty entry from the fetched window list, so that entry is never
        /// offered as a choice.
        /// </summary>
        public DataSamplePropertyViewModel(DataSamplePropertyInfo info)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleView_Property}");
            Model = info;
            DataSampleUnitCollection = DataSampleUnitCollection.Fetch();
            BasicWins = HMIWindowNameCollection.Fetch();
            BasicWins.RemoveItem(Guid.Empty);
        }

        /// <summary>
        /// Leaves Model, BasicWins and DataSampleUnitCollection unset. Members that read Model need
        /// it to be assigned before they are used.
        /// </summary>
        public DataSamplePropertyViewModel()
        {
        }

        /// <summary>
        /// The dialog chosen depends on Model.UseSerialAddress: the serial channel view model when
        /// it is true, and the non-serial one when it is false.
        /// </summary>
        public void ChannelSet()
        {
            var viewTypeSerial = typeof(DataSampleChannelViewModel);
            var viewTypeNonSerial = typeof(DataSampleChannelNonSerialViewModel);
            // 设置配置通道
            TrySwitchToView(Model, Model.UseSerialAddress ? viewTypeSerial : viewTypeNonSerial, null);
        }


        protected override object CreateView() {return _view ?? (_view = new DataSamplePropertyView());}

        /// <summary>
        /// Paired with OnViewClosed. Each open adds two handlers and a child rule check, and each
        /// close removes them, so reopening does not stack subscriptions.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += PropertyInfo_PropertyChanged;
            Model.TriggerConditionInfo.PropertyChanged += TriggerConditionInfo_PropertyChanged;
            Model.AddChildRuleCheck();

            // word地址数据数据类型不可编辑
            Model.TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = false;
            Model.TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = false;

        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= PropertyInfo_PropertyChanged;
            Model.TriggerConditionInfo.PropertyChanged -= TriggerConditionInfo_PropertyChanged;
            Model.RemoveChildRuleCheck();
        }

        /// <summary>
        /// Each child screen is created only if it is still null, so a repeated initialize keeps
        /// the existing instances. ActivateWith(this) ties each child's activation to this screen.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            var services = HmiServices.ProjectService.CurrentProject.Services;

            if (DbOperationView == null)
            {
                DbOperationView = IoC.Resolve<DbOperationViewModel>();
                DbOperationView.Model = IoC.Resolve<DbOperationInfo>().Load(Model.HistoryDataSaveInfo.DbOperationData, services.DeviceService, services.AddressLabelService);
                DbOperationView.ActivateWith(this);
            }

            if (FileManagerView == null)
            {
                FileManagerView = IoC.Resolve<FileManagerViewModel>();
                FileManagerView.Model = IoC.Resolve<FileManagerInfo>().Load(Model.HistoryDataSaveInfo.FileManagerData, services.DeviceService, services.AddressLabelService);
                FileManagerView.ActivateWith(this);
            }
        }


        /// <summary>
        /// Any change on the trigger condition, such as switching between Bit and Word, refreshes
        /// which address editor is visible.
        /// </summary>
        private void TriggerConditionInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => BitSmartAddressVisibility);
            NotifyOfPropertyChange(() => WordSmartAddressVisibility);
        }

        /// <summary>
        /// The four derived properties are re-raised for every property name, because each one
        /// reads Model state.
        /// </summary>
        private void PropertyInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => BitSmartAddressVisibility);
            NotifyOfPropertyChange(() => WordSmartAddressVisibility);
            NotifyOfPropertyChange(() => PauseAddressDescription);
            NotifyOfPropertyChange(() => ClearAddressDescription);
            // When the word smart address changes, both sides of the word comparison take its data
            // type. The enabled flags are switched on around that assignment and back off
            // afterwards, leaving them disabled as OnViewOpened set them.
            if (e.PropertyName == DataSamplePropertyInfo.WordSmartAddressProperty.Name)
            {
                // word地址数据数据类型可编辑
                Model.TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = true;
                Model.TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = true;

                Model.TriggerConditionInfo.WordCondition.AValue.Variable.DataType = Model.WordSmartAddress.DataType;
                Model.TriggerConditionInfo.WordCondition.BValue.Variable.DataType = Model.WordSmartAddress.DataType;

                Model.TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = false;
                Model.TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = false;
            }
        }

        /// <summary>
        /// Creates the view if it does not exist yet, so locating works before the screen has been
        /// shown.
        /// </summary>
        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback) {
            if (_view == null)
            {
                _view = new DataSamplePropertyView();
            }

            // Peek leaves the frame in the queue. A frame is dequeued only when it matches one of
            // the table entries, and an unmatched frame is passed on to base.Locate.
            var top = locatingContext.Peek() as IdentityLocationFrame;
            if (top == DataSampleConfigLocationTable.TriggerConditionInfo)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return _view.TB.Locate(locatingContext, token, errorCallback);
            }
            if (top == DataSampleConfigLocationTable.HistoryDataSaveInfo)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return _view.HistoryDataSaveInfo.Locate(locatingContext, token, errorCallback);
            }
            // Unlike OnInitialize, this branch always builds a fresh child screen from the saved
            // data, replacing any existing DbOperationView, before handing it the rest of the
            // path.
            if (top == DataSampleConfigLocationTable.DbOperation)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                var services = HmiServices.ProjectService.CurrentProject.Services;

                DbOperationView = IoC.Resolve<DbOperationViewModel>();
                DbOperationView.Model = IoC.Resolve<DbOperationInfo>().Load(Model.HistoryDataSaveInfo.DbOperationData, services.DeviceService, services.AddressLabelService);
                DbOperationView.ActivateWith(this);

                return DbOperationView.Locate(locatingContext, token, errorCallback);
            }
            // Replaces FileManagerView the same way as the DbOperation branch.
            if (top == DataSampleConfigLocationTable.FileManager)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                var services = HmiServices.ProjectService.CurrentProject.Services;

                FileManagerView = IoC.Resolve<FileManagerViewModel>();
                FileManagerView.Model = IoC.Resolve<FileManagerInfo>().Load(Model.HistoryDataSaveInfo.FileManagerData, services.DeviceService, services.AddressLabelService);
                FileManagerView.ActivateWith(this);

                return FileManagerView.Locate(locatingContext, token, errorCallback);
            }

            return base.Locate(locatingContext, token, errorCallback);
        }

        /// <summary>
        ///     创建基本窗口
        /// </summary>
        public void CreateBasicWindow()
        {
            // A returned Guid.Empty means no window was created, and the list and Model are left
            // unchanged. For any other id, the list is fetched again so it includes the new
            // window, and that window becomes Model.EffectiveWindowsId.
            var windId = (HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
            if (windId != Guid.Empty)
            {
                BasicWins = HMIWindowNameCollection.Fetch();
                BasicWins.RemoveItem(Guid.Empty);
                NotifyOfPropertyChange(() => BasicWins);
                Model.EffectiveWindowsId = windId;
                // Raises the change on this view model, under the member name EffectiveWindowsId.
                NotifyOfPropertyChange(() => Model.EffectiveWindowsId);
            }
        }
    }
}
