/*
 * Lists the project's Ethernet remote HMI entries and lets the user add, edit and remove them.
 * Adding and editing open RemoteHMIDetailsViewModel dialogs, and removing asks for confirmation
 * first. Each entry's four variable address fields are bound to the local device's "RW" register
 * at construction, and again for every newly added entry. Every add, edit or remove attempt ends
 * by raising RequestUIRefresh for subscribers.
 */
namespace FenviDor.HMIWizard.Views
{
    using System;
    using System.Linq;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Commands;
    using Torvoto.Presentation.Services;
    using FenviDor.HMIWizard.Utils;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using FenviDor.Services.Fs;
    
    using Cmd = System.Windows.Input.CommandManager;
    using ICommand = System.Windows.Input.ICommand;
    using MessageService = Torvoto.Presentation.Services.MessageService;

    public class RemoteHMISettingsViewModel :
        ScreenBase<EthernetHMICollection>
    {
        #region Fields

        private AddressDeviceInfo localAddressDeviceInfo;
        private EthernetHMIInfo selectedItem;
        #endregion

        #region Constructors and Destructors

        #region IComputerSystemSetting

        /// <summary>
        /// The project used to look up the local device info and to generate fallback device
        /// aliases.
        /// </summary>
        private readonly HMIProjectInfo hmi;
        public RemoteHMISettingsViewModel(
            HMIProjectInfo ethernetHmiInfos)
        {            
            this.DisplayName = "${res:FenviDor.HMI.HMISetting.RemoteHMISettingsViewModel.DisplayName}".Parse();
            this.Model = ethernetHmiInfos.EthernetConnectionInfo.EthernetHMIInfos;
            this.hmi = ethernetHmiInfos;

            // This runs once for each existing entry; entries added later are initialised in
            // AddItem instead.
            foreach (var eth in this.Model)
            {
                eth.UpdateAddressConstraints();

                this.InitAddress(eth);
            }
        }

        /// <summary>
        /// Binds the IP address, FlexLINK, IP port and FlexLINK port variable addresses of one
        /// entry to the same local device and register.
        /// </summary>
        private void InitAddress(EthernetHMIInfo model)
        {
            this.InitAddressInfo(model.IPAddressInputInfo.Variable);
            this.InitAddressInfo(model.FlexLINKInfo.Variable);
            this.InitAddressInfo(model.IPPort.Variable);
            this.InitAddressInfo(model.FlexLINKPort.Variable);
        }

        private void InitAddressInfo(AddressInfo addressInfo)
        {
            // The local device info is resolved from the IoC container on first use and then
            // cached, so all entries of this view model share one instance.
            if (this.localAddressDeviceInfo == null)
            {
                this.localAddressDeviceInfo =Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfoFromHMIProjectInfo(this.hmi);
            }
            // Addresses are pinned to the register named "RW", and its Id becomes
            // SpecifiedRegisterId below.
            uint regID = this.localAddressDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;
            addressInfo.LocalDeviceInfo = localAddressDeviceInfo;
            addressInfo.SpecifiedRegisterId = regID;
            addressInfo.DataTypeIsEnabled = false;
            addressInfo.UpdateAbbreviation();
            // Empty addresses skip the rule check, so only filled-in addresses are validated
            // against their address type.
            if (!addressInfo.IsEmpty)
                addressInfo.CheckRules(AddressInfo.AddressTypeProperty);
        }

        #endregion

        #endregion

        #region Public Events

        public event EventHandler RequestUIRefresh;

        #endregion

        #region Public Methods and Operators

        public void OnUserCausedModelChanged()
        {
            // The event is null when nothing has subscribed.
            if (this.RequestUIRefresh != null)
            {
                this.RequestUIRefresh(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Methods

        protected override void OnModelChanged(EthernetHMICollection oldValue, EthernetHMICollection newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            // Each entry's addresses are refreshed whenever the collection is replaced.
            foreach (var e in this.Model)
            {
                e.RefreshAddresses();
            }
        }

        /// <inheritdoc/>
        protected override object CreateView()
        {
            return new RemoteHMISettingsView();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The Edit and Remove commands act on whichever entry is held here.
        /// </summary>
        public EthernetHMIInfo SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                this.selectedItem = value; 
                this.NotifyOfPropertyChange(()=>SelectedItem);
            }
        }

        private ICommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                // The command is created once and cached, so bindings keep one instance; adding is
                // always enabled.
                return this.addCommand ?? (this.addCommand = new DelegateCommand(this.AddItem, () => true));
            }
        }

        #region RemoveCommand

        private ICommand removeCommand;

        public ICommand RemoveCommand
        {
            get
            {
                return this.removeCommand ?? (this.removeCommand = new DelegateCommand(
                                                () => this.RemoveItem(this.SelectedItem),
                                                () => this.SelectedItem != null && this.SelectedItem != null));
            }
        }

        private ICommand editCommand;

        public ICommand EditCommand
        {
            get
            {
                // Enabled only while an entry is selected.
                return this.editCommand ??
                       (this.editCommand = new DelegateCommand(
                                               () => this.EditItem(this.SelectedItem),
                                               () => this.SelectedItem != null));
            }
        }
        private void EditItem(EthernetHMIInfo item)
        {
            var wm = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            RemoteHMIDetailsViewModel m = new RemoteHMIDetailsViewModel(item, this.hmi);
            var res= wm.ShowDialog(m);
            // ShowDialog returns bool?, so a cancelled or closed dialog (false or null) skips the
            // fallback. Only a confirmed edit that leaves the alias blank gets one generated from
            // the project.
            if (res == true && string.IsNullOrWhiteSpace(item.DeviceAlias))// if a success edit and the Device Alias still null
            {
                item.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(this.hmi);
            }
            // Raised whatever the dialog result, because the dialog edits item in place.
            this.OnUserCausedModelChanged();
        }

        private void RemoveItem(EthernetHMIInfo item)
        {
            MessageBoxResult res = MessageService.Show(
                "${res:FenviDor.HMI.HMISetting.RemoteHMISettingsViewModel.AreYouSureToRemoveItem}".Parse(),
                "${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}".Parse(),
                MessageBoxButton.YesNo);
            // Only an explicit Yes removes the entry; the refresh below runs after either answer.
            if (res == MessageBoxResult.Yes)
            {
                this.Model.Remove(item);
            }
            this.OnUserCausedModelChanged();
        }

        #endregion

        private void AddItem()
        {
            var newInfo = EthernetHMIInfo.CreateAsChild();
            var wm = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            var m = new RemoteHMIDetailsViewModel(newInfo, this.hmi);
            // The entry is added and its addresses initialised before the dialog opens, so the
            // dialog works on a live member of the collection.
            this.Model.Add(newInfo);
            this.InitAddress(newInfo);
            var res = wm.ShowDialog(m);
            // Cancelling (false) or closing without a result (null) both fail this test and remove
            // the entry again, so an unconfirmed add does not stay in the collection.
            if (res == true)
            {
                if (string.IsNullOrWhiteSpace(newInfo.DeviceAlias))
                {
                    newInfo.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(this.hmi);
                }
            }
            else
            {
                this.Model.Remove(newInfo);
            }
            this.OnUserCausedModelChanged();
        }

        #endregion
    }
}
