/*
 * Manages the list of network PLC connections kept in the HMI project's Ethernet connection info.
 * Each entry's IP variable, port variable and station-number address are prepared against the
 * local device's "RW" register. Add creates an entry, prepares it and opens NetPLCDetailsViewModel
 * as a dialog; cancelling removes it again. Edit opens the same dialog on an existing entry. After
 * a confirmed dialog, a blank alias is filled from DeviceAliasHelper. Add and edit raise
 * UserCausedModelChanged whatever the dialog result; remove asks for confirmation and does not
 * raise it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FenviDor.Hmi.Device;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Csla;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Project;
using ICSharpCode.Core;
using Torvoto.Infrastructure;
using FenviDor.Models.HMI;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMIWizard.Views
{
    public class NetPLCSettingsViewModel : FenviDor.View.ScreenBase<InternetPLCCollection>
    {
        public NetPLCSettingsViewModel(HMIProjectInfo hmi)
        {
            DisplayName = "网络PLC";
            this.Model = hmi.EthernetConnectionInfo.InternetPLCInfos;
            this.hmi = hmi;
            // hmi must be assigned before this loop because InitAddressInfo uses it to resolve the
            // local device.
            foreach (var model in Model)
            {
                InitAddress(model);
            }
        }

        void InitAddress(InternetPLCInfo model)
        {
            InitAddressInfo(model.IPAddressInputInfo.Variable);
            InitAddressInfo(model.IPPort.Variable);
            InitAddressInfo(model.AddressOfStationNo);
        }
        void InitAddressInfo(AddressInfo addressInfo)
        {
            // The local device info is resolved once, on the first address prepared, and cached in
            // the field for every later entry.
            if (localAddressDeviceInfo == null)
                localAddressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfoFromHMIProjectInfo(hmi);

            // Binds the address to the Id of the local register named "RW".
            var reg = localAddressDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;

            addressInfo.LocalDeviceInfo = localAddressDeviceInfo;
            addressInfo.SpecifiedRegisterId = reg;
            addressInfo.DataTypeIsEnabled = false;
            addressInfo.UpdateAbbreviation();
            addressInfo.SysRegIsVisible = false;
            // Empty addresses skip the AddressType rule check.
            if (!addressInfo.IsEmpty)
                addressInfo.CheckRules(AddressInfo.AddressTypeProperty);
        }

        protected override object CreateView()
        {
            return new NetPLCSettingsView();
        }

        AddressDeviceInfo localAddressDeviceInfo;

        InternetPLCInfo selectedItem;

        public InternetPLCInfo SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        ICommand addCommand;

        public ICommand AddCommand
        {
            get
            {
                return addCommand ?? (addCommand = new DelegateCommand(AddItem, () =>
                {
                    return true;
                }));
            }
        }

        ICommand removeCommand;

        public ICommand RemoveCommand
        {
            get
            {
                return removeCommand ?? (removeCommand = new DelegateCommand(() =>
                {
                    RemoveItem(SelectedItem);
                }, () =>
                {
                    return SelectedItem != null && SelectedItem != null;
                }));
            }
        }

        ICommand editCommand;

        public ICommand EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = new DelegateCommand(() =>
                {
                    EditItem(SelectedItem);
                }, () =>
                {
                    return SelectedItem != null;
                }));
            }
        }

        private readonly HMIProjectInfo hmi;

        private void EditItem(InternetPLCInfo item)
        {
            var wm = Caliburn.Micro.IoC.Get<IWindowManager>();
            var vm = new NetPLCDetailsViewModel(item, hmi);
            // The dialog edits the item in place. The alias is filled only on a true result, yet
            // the change event below is raised even after cancel.
            if (true==wm.ShowDialog(vm))
            {
                if (string.IsNullOrWhiteSpace(item.DeviceAlias))
                {
                    item.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }
            OnUserCausedModelChanged();
        }

        private void RemoveItem(InternetPLCInfo item)
        {
            // Yes/No box defaulting to No; only an explicit Yes removes the item.
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AreYouSureToRemoveItem}"),
                StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                Model.Remove(item);
            }
        }

        private void AddItem()
        {
            var wm = Caliburn.Micro.IoC.Get<IWindowManager>();
            // AddNew puts the entry into the collection before the dialog opens, so the cancel
            // branch must remove it to leave only confirmed entries.
            var tcpInfo = Model.AddNew();
            InitAddress(tcpInfo);
            var vm = new NetPLCDetailsViewModel(tcpInfo, hmi);
            if (true==wm.ShowDialog(vm))
            {
                if (string.IsNullOrWhiteSpace(tcpInfo.DeviceAlias))
                {
                    tcpInfo.DeviceAlias = FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }
            else
            {
                Model.Remove(tcpInfo);
            }
            OnUserCausedModelChanged();
        }

        public event EventHandler UserCausedModelChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        public void OnUserCausedModelChanged()
        {
            if (UserCausedModelChanged != null)
            {
                UserCausedModelChanged(this, EventArgs.Empty);
            }
        }
    }
}
