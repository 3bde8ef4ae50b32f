/*
 * Drives a wizard page that edits one Ethernet service entry: its controller type, IP, port and
 * slave station number, or a variable address used as the station number. GetView creates and
 * binds the view once. OnViewLoaded then builds a child ServiceSettingsViewModel from DataModel,
 * CurrentHmiConfig and CurrentProjectInfo and hooks the child's events and the view's visibility
 * changes, so those values should be in place before the page loads. Setting CurrentHmiConfig
 * replaces DataModel with a new child ServiceInfo, so it has to come before any DataModel
 * assignment meant to last. The wizard calls ValidDataModel or ValidDataModelForFinish and reads
 * the reason for a failure from ModelValidMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using ICSharpCode.Core;

namespace FenviDor.HMIWizard.Views
{
    public class LocalServiceSettingViewModel : Screen,IConfigViewModel
    {
        private SettingsHelper _settingsHelper = SettingsHelper.Instance;
        LocalServiceSettingView _view;
        private EthernetServiceInfo _oldEthernetServiceInfo;
        private EthernetServiceInfo _selectedEthernetServiceInfo = EthernetServiceInfo.CreateAsChild();
        private HMIConfig _currentHmiConfig;
        private ServiceInfo _dataModel;
        private IPAddress _ip;
        private EthernetPLCConfig _ethernetPLCConfig;
        private EthernetServiceInfo _ethernetServiceInfo;
        private string _modelValidMessage = string.Empty;

        public bool IsCancelWizard { get; set; }
        /// <summary>
        /// Reads false and ignores writes while no EthernetServiceInfo is set. The setter still
        /// raises both visibility properties so that the address control and the default-number
        /// control swap.
        /// </summary>
        public bool UseVariableAsSlaveDeviceNo
        {
            get
            {
                return _ethernetServiceInfo != null && _ethernetServiceInfo.UseVariableAsSlaveDeviceNo;
            }
            set
            {
                if (_ethernetServiceInfo != null)
                {
                    _ethernetServiceInfo.UseVariableAsSlaveDeviceNo = value;
                }
                NotifyOfPropertyChange(() => AddressVisibility);
                NotifyOfPropertyChange(() => DefaultAddressVisibility);
            }
        }

        /// <summary>
        /// Visible only when an entry exists and uses a variable as its station number. Hidden,
        /// unlike Collapsed, keeps the control's layout space.
        /// </summary>
        public Visibility AddressVisibility
        {
            get
            {
                if (_ethernetServiceInfo != null)
                {
                    if (!_ethernetServiceInfo.UseVariableAsSlaveDeviceNo)
                    {
                        return Visibility.Hidden;
                    }
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }

        }

        /// <summary>
        /// Always the opposite of AddressVisibility, including when no entry is set, in which case
        /// the default-number control is shown.
        /// </summary>
        public Visibility DefaultAddressVisibility
        {
            get
            {
                if (_ethernetServiceInfo != null)
                {
                    if (!_ethernetServiceInfo.UseVariableAsSlaveDeviceNo)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Hidden;
                }
                return Visibility.Visible;

            }
        }

        /// <summary>
        /// Holds the reason the last validation failed, or empty. It raises no notification, so
        /// callers read it right after calling a validation method.
        /// </summary>
        public string ModelValidMessage
        {
            get { return _modelValidMessage; }
        }

        public HMIConfig CurrentHmiConfig
        {
            // The getter is private; OnViewLoaded is its only reader here.
            private get { return _currentHmiConfig; }
            set
            {
                _currentHmiConfig = value;
                // The replacement raises no DataModel change notification.
                _dataModel = ServiceInfo.CreateAsChild();
            }
        }


        public ServiceInfo DataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                _dataModel = value;
                NotifyOfPropertyChange("DataModel");
            }
        }
        public IPAddress IP
        {
            get { return EthernetServiceInfo == null ? IPAddress.Parse("0.0.0.0") : IPAddress.Parse(EthernetServiceInfo.IP); }
            set
            {
                _ip = value;
            }
        }

        public Collection<EthernetPLCConfig> EthernetPLCConfigs
        {
            get
            {
                // The selectable Ethernet slave controller configurations come from
                // PLCConfigManager.
                return PLCConfigManager.EthernetSlavePLCConfigs;
            }
        }

        public EthernetPLCConfig SelectedEthernetPLCConfig
        {
            // Write-only. A null selection is ignored and the previous choice is kept. Otherwise
            // the controller's ID and Name are copied into the current entry, which must already
            // be set.
            set
            {
                if (value != null)
                {
                    _ethernetPLCConfig = value;
                    _ethernetServiceInfo.PLCID = _ethernetPLCConfig.ID;
                    _ethernetServiceInfo.PLCName = _ethernetPLCConfig.Name;
                }
            }
        }
        public EthernetServiceInfo EthernetServiceInfo
        {
            get { return _ethernetServiceInfo; }
            set
            {
                _ethernetServiceInfo = value;
                NotifyOfPropertyChange("EthernetServiceInfo");
            }
        }

        public LocalServiceSettingViewModel()
        {
        }

        /// <summary>
        /// Relies on GetView having already created _view. The child view model is rebuilt on every
        /// load. The handler is removed before it is added so that a second load does not attach it
        /// twice.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ServiceSettingsViewModel = new ServiceSettingsViewModel(_dataModel, CurrentHmiConfig, CurrentProjectInfo);
            ServiceSettingsViewModel.RequestSelectComTab += ServiceSettingsViewModel_RequestSelectComTab;
            ServiceSettingsViewModel.RequestUIRefresh += ServiceSettingsViewModel_RequestUIRefresh;
            _view.IsVisibleChanged -= _view_IsVisibleChanged;
            _view.IsVisibleChanged += _view_IsVisibleChanged;
            // DataModelChanged is raised here only when a DataModel exists.
            if (_dataModel != null)
            {
                CauseModelChanged();
            }
        }

        /// <summary>
        /// Forwards the child's refresh request to this page's DataModelChanged listeners.
        /// </summary>
        void ServiceSettingsViewModel_RequestUIRefresh(object sender, EventArgs e)
        {
            CauseModelChanged();
        }

        void ServiceSettingsViewModel_RequestSelectComTab(object sender, SelectComTabEventArgs e)
        {

        }

        /// <summary>
        /// Looks only at the first reported change. If the inserted text leaves content that no
        /// longer parses as an int, the inserted characters are cut out and the caret is put where
        /// they began. For example, typing "a" after "50" gives "50a", which fails, so one
        /// character at offset 2 is removed and the box reads "50" again. A value past int.MaxValue
        /// also fails to parse and is trimmed the same way.
        /// </summary>
        private void textBoxPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                int num = 0;
                if (!int.TryParse(text.Text, out num))
                {
                    text.Text = text.Text.Remove(offset, change[0].AddedLength);
                    text.Select(offset, 0);
                }
                // int.TryParse accepts leading and trailing spaces, so " 50" passes the check
                // above; this test removes the spaces that get through.
                if (text.Text.Contains(" "))
                {
                    text.Text = text.Text.Remove(offset, change[0].AddedLength);
                    text.Select(offset, 0);
                }
            }

            // An emptied box is refilled with the LocalServicePort application setting and fully
            // selected, so the next keystroke replaces the text instead of appending to it.
            if (string.IsNullOrEmpty(text.Text))
            {
                text.Text = _settingsHelper.GetApplicationSettingValue("LocalServicePort");
                text.SelectAll();
            }
        }

        /// <summary>
        /// Applies the same filtering as the port box; only the refill differs.
        /// </summary>
        private void textBoxDeviceNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                int num = 0;
                if (!int.TryParse(text.Text, out num))
                {
                    text.Text = text.Text.Remove(offset, change[0].AddedLength);
                    text.Select(offset, 0);
                }
                if (text.Text.Contains(" "))
                {
                    text.Text = text.Text.Remove(offset, change[0].AddedLength);
                    text.Select(offset, 0);
                }
            }

            if (string.IsNullOrEmpty(text.Text) && _ethernetPLCConfig != null)
            {
                // Refills an empty box with the selected controller's default station number once
                // _ethernetPLCConfig has been set.
                text.Text = _ethernetPLCConfig.DefaultStation.ToString();
                text.SelectAll();
            }
        }
        /// <summary>
        /// Only the top-row and keypad digit keys and the editing and navigation keys such as
        /// Backspace get through.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers are not checked, so Shift with a digit key passes here, and the
            // TextChanged handlers then remove the symbol it types because that fails int parsing.
            // The minus key is blocked here, even though int.TryParse would accept a leading
            // minus.
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Tab
                && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Up && e.Key != Key.Down
                && e.Key != Key.Home && e.Key != Key.End)
                e.Handled = true;
        }
        /// <summary>
        /// Runs when the view is shown and when it is hidden. The IP comes from the owning
        /// project's local connection when DataModel's parent is an HMIProjectInfo. Otherwise it
        /// comes from the LocalServiceIP setting, which is parsed and turned back into text in
        /// IPAddress's standard form. DataModel must be non-null here.
        /// </summary>
        void _view_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HMIProjectInfo projectInfo = DataModel.Parent as HMIProjectInfo;
            if (_ethernetServiceInfo != null)
            {
                _ethernetServiceInfo.IP = projectInfo != null ? projectInfo.LocalConnectionInfo.IP : IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalServiceIP")).ToString();
                NotifyOfPropertyChange("IP");
            }
        }
        /// <summary>
        /// Builds and binds the view only on the first call, so every later call returns the same
        /// bound instance.
        /// </summary>
        public override object GetView(object context = null)
        {
            if (_view == null)
            {
                _view = new LocalServiceSettingView();
                ViewModelBinder.Bind(this, _view, null);
            }
            return _view;
        }

        /// <summary>
        /// Passes null as the event arguments, so handlers must not rely on them.
        /// </summary>
        void CauseModelChanged()
        {
            if (_modelChnaged != null)
            {
                _modelChnaged(this, null);
            }
        }
        private event DataModelChnagedEventHandler _modelChnaged;
        public event DataModelChnagedEventHandler DataModelChanged
        {
            add { _modelChnaged += value; }
            remove { _modelChnaged -= value; }
        }

        /// <summary>
        /// Returns true at once while the wizard is being cancelled. The checks run in order and
        /// stop at the first failure, leaving its message in ModelValidMessage. An
        /// EthernetServiceInfo must be set.
        /// </summary>
        public bool ValidDataModel()
        {
            if (IsCancelWizard)
            {
                return true;
            }
            _modelValidMessage = string.Empty;
            // The station range applies only to a fixed station number with a controller chosen.
            // With MinStation 1 and MaxStation 32, a SlaveDeviceNo of 40 fails, and the message is
            // formatted with 1 and 32.
            if (!this.UseVariableAsSlaveDeviceNo && _ethernetPLCConfig != null && (_ethernetServiceInfo.SlaveDeviceNo < _ethernetPLCConfig.MinStation || _ethernetServiceInfo.SlaveDeviceNo > _ethernetPLCConfig.MaxStation))
            {
                _modelValidMessage = string.Format(StringParser.Parse("${res:FenviDor.HMIWizard.SlaveDeviceNOMustRight}"), _ethernetPLCConfig.MinStation, _ethernetPLCConfig.MaxStation);
                return false;
            }
            // A PLCID of -1 means no controller type has been chosen.
            if (-1 == _ethernetServiceInfo.PLCID)
            {
                _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectServiceType}");
                return false;
            }
            if (string.IsNullOrEmpty(_ethernetServiceInfo.IP))
            {
                _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotBeNull}");
                return false;
            }
            if (_ethernetServiceInfo.SlaveDeviceNo <= 0)
            {
                _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.SlaveDeviceNOCanNotBeLessThanZero}");
                return false;
            }
            if (_ethernetServiceInfo.Port <= 0)
            {
                _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.PortCanNotBeLessThanZero}");
                return false;
            }
            if (_ethernetServiceInfo.UseVariableAsSlaveDeviceNo && string.IsNullOrEmpty(_ethernetServiceInfo.AddressOfStationNo.Abbreviation))
            {
                _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.EthernetServiceInfo.PleaseSelectAnAddress}");
                return false;
            }
            // Any other entry in the same ServiceInfo with an equal port fails, such as a second
            // entry also on 502. The Equals test keeps the entry from matching itself.
            foreach (EthernetServiceInfo item in _dataModel.EthernetServiceInfos)
            {
                if (!item.Equals(_ethernetServiceInfo) && item.Port == _ethernetServiceInfo.Port)
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.PortCanNotBeRepeat}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates only when the current entry already belongs to DataModel's list. Otherwise it
        /// returns true and leaves ModelValidMessage as it was. It repeats ValidDataModel's checks
        /// except the station range, and it does not consult IsCancelWizard.
        /// </summary>
        public bool ValidDataModelForFinish()
        {
            if (DataModel.EthernetServiceInfos.Contains(_ethernetServiceInfo))
            {
                _modelValidMessage = string.Empty;
                if (-1 == _ethernetServiceInfo.PLCID)
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.NotSelectServiceType}");
                    return false;
                }
                if (string.IsNullOrEmpty(_ethernetServiceInfo.IP))
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotBeNull}");
                    return false;
                }
                if (_ethernetServiceInfo.SlaveDeviceNo <= 0)
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.SlaveDeviceNOCanNotBeLessThanZero}");
                    return false;
                }
                if (_ethernetServiceInfo.Port <= 0)
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.PortCanNotBeLessThanZero}");
                    return false;
                }
                if (_ethernetServiceInfo.UseVariableAsSlaveDeviceNo && string.IsNullOrEmpty(_ethernetServiceInfo.AddressOfStationNo.Abbreviation))
                {
                    _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.EthernetServiceInfo.PleaseSelectAnAddress}");
                    return false;
                }
                foreach (EthernetServiceInfo item in _dataModel.EthernetServiceInfos)
                {
                    if (!item.Equals(_ethernetServiceInfo) && item.Port == _ethernetServiceInfo.Port)
                    {
                        _modelValidMessage = StringParser.Parse("${res:FenviDor.HMIWizard.PortCanNotBeRepeat}");
                        return false;
                    }
                }
            }

            return true;
        }


        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {

        }

        public IConfigViewModel ParentViewModel
        {
            get;
            set;
        }

        private ServiceSettingsViewModel serviceSettingsViewModel;
        public ServiceSettingsViewModel ServiceSettingsViewModel
        {
            get
            {
                return serviceSettingsViewModel;
            }
            // Only OnViewLoaded replaces the child, and the change is raised so that the view
            // rebinds to the new instance.
            private   set
            {
                this.serviceSettingsViewModel = value;

                NotifyOfPropertyChange(() => ServiceSettingsViewModel);
            }
        }


        /// <summary>
        /// Settable from outside but readable only here, when OnViewLoaded builds the child view
        /// model.
        /// </summary>
        public HMIProjectInfo CurrentProjectInfo { private get; set; }
    }
}
