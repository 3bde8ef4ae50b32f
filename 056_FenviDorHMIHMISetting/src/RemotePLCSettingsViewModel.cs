/*
 * View model for the list of remote Ethernet PLC entries stored in an HMI project's Ethernet
 * connection settings. Add, edit and remove commands act on the collection and on SelectedItem,
 * and they open a RemotePLCDetailsViewModel dialog for a single entry. After an accepted add or
 * edit, an entry with a blank alias receives one generated from the project. Locate consumes an
 * identity frame and an index frame to select an entry, then opens its details dialog and passes
 * the remaining context to that dialog's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Commands;
using System.Windows.Input;
using System.Windows;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// 远程PLC通信设置视图模型
    /// </summary>
    public class RemotePLCSettingsViewModel : ScreenBase<EthernetPLCCollection>
    {
        private EthernetPLCInfo selectedItem;
        public RemotePLCSettingsViewModel(HMIProjectInfo hmi)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemotePLCSettingsViewModel.DisplayName}");
            this.Model = hmi.EthernetConnectionInfo.EthernetPLCInfos;
            this.hmi = hmi;
            // The address constraints of each existing entry are updated once, when the screen is
            // created.
            foreach (var item in Model)
            {
                item.UpdateAddressConstraints();
            }
        }

        protected override void OnModelChanged(EthernetPLCCollection oldValue, EthernetPLCCollection newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            // Whenever the model collection is replaced, every entry in the current Model
            // refreshes its addresses.
            foreach (var ethernetPLCInfo in Model)
            {
                ethernetPLCInfo.RefreshAddresses();
            }
        }

        protected override object CreateView()
        {
            return new RemotePLCSettingsView();
        }

        public EthernetPLCInfo SelectedItem 
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        private ICommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                return addCommand ?? (addCommand = new DelegateCommand(AddItem, () => true));
            }
        }

        private ICommand removeCommand;
        public ICommand RemoveCommand
        {
            get
            {
                return removeCommand ?? (removeCommand = new DelegateCommand(() => RemoveItem(this.SelectedItem), () => (this.SelectedItem != null && this.SelectedItem != null)));
            }
        }

        private ICommand editCommand;
        public ICommand EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = new DelegateCommand(() => EditItem(this.SelectedItem), () => this.SelectedItem != null));
            }
        }

        private void EditItem(EthernetPLCInfo item)
        {
            // The entry's own DeviceId is set as the ignored id on its station-number address
            // before the dialog opens, and AddItem does the same for new entries.
            item.AddressOfStationNo.IgnoredDeviceId = item.DeviceId;
            var iWindowManager = IoC.Get<IWindowManager>();

            var vm = new RemotePLCDetailsViewModel(item, this.hmi);
            var result = iWindowManager.ShowDialog(vm);
            // A blank or whitespace alias is replaced only when the dialog returns true; false or
            // null leaves it as it is.
            if (result == true && string.IsNullOrWhiteSpace(item.DeviceAlias))
            {
                item.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
            }
        }

        private bool RemoveItem(EthernetPLCInfo item)
        {
            // The confirmation defaults to No, and the method returns true only when the entry was
            // removed.
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemotePLCSettingsViewModel.AreYouSureToRemoveItem}"), StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Model.Remove(item);
                return true;
            }
            return false;
        }

        private void AddItem()
        {
            var model = EthernetPLCInfo.CreateAsChild();
            model.AddressOfStationNo.IgnoredDeviceId = model.DeviceId;
            var iWindowManager = IoC.Get<IWindowManager>();
            var vm = new RemotePLCDetailsViewModel(model, this.hmi);
            // The new entry is added before the dialog opens and removed again unless the dialog
            // returns true, so a cancelled or closed dialog leaves the collection as it was.
            Model.Add(model);
            var dialogResult = iWindowManager.ShowDialog(vm);
            if (dialogResult == true)
            {
                if (string.IsNullOrWhiteSpace(model.DeviceAlias))
                {
                    model.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }
            else
            {
                Model.Remove(model);
            }
        }

        public IDictionary<int, EthernetPLCConfig> EthernetMasterPLCConfigsDictionary
        {
            get
            {
                // Flattens all master PLC config groups into one dictionary keyed by ID, rebuilt
                // on every read; ToDictionary throws ArgumentException if two configs share an ID.
                return PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(o => o.Value).ToDictionary(o => o.ID, o => o);
            }
        }

        private readonly HMIProjectInfo hmi;

        public string HelpContextKey { get { return "RemotePlc"; } }

        public override System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            if (locatingContext.CurrentFrame == null)
            {
                return base.Locate(locatingContext, token, errorCallback);
            }
            else
            {
                // The first frame is dropped and the next index frame picks the entry: with three
                // entries, index 1 selects the second entry and index 3 throws.
                locatingContext.Dequeue<IdentityLocationFrame>();
                var frame = locatingContext.Dequeue<IndexLocationFrame>();
                var items = Model;
                if (frame.Index >= items.Count)
                {
                    throw new InvalidOperationException("can not find the action.");
                }
                var item = items[frame.Index];
                this.SelectedItem = item;
                var model = item;
                var vm = new RemotePLCDetailsViewModel(model, this.hmi);
                if (model != null)
                {
                    // The dialog is queued without waiting, so the details view model's Locate
                    // task can be returned while the modal window is shown.
                    MessageLoop.InvokeAsyncAndForget(() => Show(vm));
                }
                return vm.Locate(locatingContext, token, errorCallback);
            }
        }

        public void Show(RemotePLCDetailsViewModel model)
        {
            var iWindowManager = IoC.Get<IWindowManager>();
            iWindowManager.ShowDialog(model);
        }
    }
}
