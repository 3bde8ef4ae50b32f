/*
 * Manages the list of remote PLC entries stored in the project's Ethernet connection info. The
 * add, edit and remove commands work on that live collection. Add and edit open a
 * RemotePLCDetailsViewModel dialog on the entry itself, and remove asks for confirmation first.
 * Each entry's address fields are bound to the project's local device and its "RW" register before
 * use. After add or edit, RequestUIRefresh is raised so the view can redraw.
 */
#region Using Directives


using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using System;
using FenviDor.HMIWizard.Configurations;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;
#endregion

namespace FenviDor.HMIWizard.Views
{
    public class RemotePLCSettingsViewModel : ScreenBase<EthernetPLCCollection>
    {
        #region Fields

        /// <summary>
        /// Resolved once, on first use by InitAddressInfo, and then shared by every address of
        /// every entry.
        /// </summary>
        private AddressDeviceInfo localAddressDeviceInfo;
        private EthernetPLCInfo selectedItem;
        private ICommand addCommand;
        private ICommand removeCommand;
        private ICommand editCommand;
        private readonly HMIProjectInfo hmi;

        #endregion

        #region Constructors

        public RemotePLCSettingsViewModel(HMIProjectInfo hmi)
        {
            DisplayName = "${res:FenviDor.HMI.HMISetting.RemotePLCSettingsViewModel.DisplayName}".Parse();
            // Model is assigned before hmi, but the address setup in the loop below needs hmi, so
            // hmi has to be set before that loop runs.
            Model = hmi.EthernetConnectionInfo.EthernetPLCInfos;
            this.hmi = hmi;
            foreach (var item in Model)
            {
                InitAddress(item);
            }
        }

        private void InitAddress(EthernetPLCInfo model)
        {
            // Covers five address fields of an entry: the variable forms of the IP address,
            // FlexLINK info, IP port and FlexLINK port, plus the station-number address.
            InitAddressInfo(model.IPAddressInputInfo.Variable);
            InitAddressInfo(model.FlexLINKInfo.Variable);
            InitAddressInfo(model.IPPort.Variable);
            InitAddressInfo(model.FlexLINKPort.Variable);
            InitAddressInfo(model.AddressOfStationNo);
        }

        private void InitAddressInfo(AddressInfo addressInfo)
        {
            if (localAddressDeviceInfo == null)
            {
                localAddressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfoFromHMIProjectInfo(hmi, false);
            }
            // The local device must expose a register named "RW"; its Id becomes the fixed
            // register for this address.
            var currentId = localAddressDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;
            addressInfo.LocalDeviceInfo = localAddressDeviceInfo;
            addressInfo.SpecifiedRegisterId = currentId;
            // The data type is locked, and the address type is validated only for addresses that
            // already hold a value, so blank addresses are not flagged by this check.
            addressInfo.DataTypeIsEnabled = false;
            addressInfo.UpdateAbbreviation();
            if (!addressInfo.IsEmpty)
            {
                addressInfo.CheckRules(AddressInfo.AddressTypeProperty);
            }
        }
        #endregion

        #region Override

        protected override void OnModelChanged(EthernetPLCCollection oldValue, EthernetPLCCollection newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            // When the collection is replaced, its entries only have their addresses refreshed;
            // InitAddress is not run for them here.
            foreach (var item in Model)
            {
                item.RefreshAddresses();
            }
        }


        protected override object CreateView()
        {
            return new RemotePLCSettingsView();
        }
        #endregion

        #region Properties
        public EthernetPLCInfo SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                this.selectedItem = value;
                this.NotifyOfPropertyChange(() => this.SelectedItem);
            }
        }

        public ICommand AddCommand
        {
            get
            {
                // Created lazily on first read, cached, and always enabled.
                return addCommand ?? (addCommand = new DelegateCommand(this.AddItem, () => true));
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                // Enabled only while an entry is selected.
                return removeCommand ??
                       (removeCommand = new DelegateCommand(
                           () => { this.RemoveItem(this.SelectedItem); }, () => SelectedItem != null && SelectedItem != null));
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return editCommand ??
                       (editCommand = new DelegateCommand(() => { EditItem(SelectedItem); }, () => SelectedItem != null));
            }
        }

        #endregion

        #region Methods
        private void EditItem(EthernetPLCInfo item)
        {
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();

            RemotePLCDetailsViewModel d = new RemotePLCDetailsViewModel(item,hmi);
            // The dialog edits the entry in place. Only on OK is a blank alias filled with one
            // generated for the project, but the refresh below is raised either way.
            if (windowManager.ShowDialog(d) == true)
            {
                if (string.IsNullOrWhiteSpace(item.DeviceAlias))
                {
                    item.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }

            OnUserCausedModelChanged();
        }

        private void RemoveItem(EthernetPLCInfo item)
        {
            // The default button is No, so pressing Enter keeps the entry.
            if (MessageService.Show("${res:FenviDor.HMI.HMISetting.RemotePLCSettingsViewModel.AreYouSureToRemoveItem}".Parse(),
                "${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}".Parse(), MessageBoxButton.YesNo,
                MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                this.Model.Remove(item);
            }
        }

        private void AddItem()
        {
            EthernetPLCInfo item = EthernetPLCInfo.CreateAsChild();
            InitAddress(item);
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            RemotePLCDetailsViewModel d = new RemotePLCDetailsViewModel(item, hmi);
            // The new entry joins the collection before the dialog opens. It is removed again if
            // the dialog result is anything but true (false or null).
            this.Model.Add(item);
            if (windowManager.ShowDialog(d) == true)
            {
                if (string.IsNullOrWhiteSpace(item.DeviceAlias))
                {
                    item.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }
            else
            {
                this.Model.Remove(item);
            }

            OnUserCausedModelChanged();
        }

        public IDictionary<int, EthernetPLCConfig> EthernetMasterPLCConfigsDictionary
        {
            get
            {
                // Flattens every manufacturer's Ethernet PLC list into one map keyed by ID,
                // rebuilt on each read; ToDictionary throws if two configs share an ID.
                return PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(o => o.Value).ToDictionary(o => o.ID, o => o);
            }
        }
        #region Refresh
        public event EventHandler RequestUIRefresh;

        /// <summary>
        /// Ensures the refresh UI event.
        /// Called when [user caused selected item changed].
        /// </summary>
        public void OnUserCausedModelChanged()
        {
            // The handler is copied to a local first, so a subscriber that leaves between the null
            // check and the call cannot cause a call on null.
            EventHandler eventHandler = RequestUIRefresh;
            if (null != eventHandler)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }
}
