/*
 * Manages the remote Ethernet HMI entries of a project: the model is the project's
 * EthernetHMIInfos collection, and the add, edit and remove commands act on it and on
 * SelectedItem. Add and edit open a RemoteHMIDetailsViewModel dialog and give an accepted entry
 * with a blank alias a generated one, while remove asks for confirmation first. Locate selects the
 * entry named by an index frame, opens its dialog asynchronously and passes the remaining frames
 * on to that dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.View;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using FenviDor.Services.Fs;
using EthernetHMIInfo = FenviDor.HMIWizard.EthernetHMIInfo;
using MessageService = Torvoto.Presentation.Services.MessageService;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI.HMISetting
{
    public class RemoteHMISettingsViewModel : ScreenBase<EthernetHMICollection>
    {
        public RemoteHMISettingsViewModel(HMIProjectInfo ethernetHmiInfos)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemoteHMISettingsViewModel.DisplayName}");
            Model = ethernetHmiInfos.EthernetConnectionInfo.EthernetHMIInfos;
            hmi = ethernetHmiInfos;
            //初始化所有远程地址域
            foreach (var item in Model)
            {
                // Each entry's address constraints are set up once when the screen is built;
                // OnModelChanged later only refreshes the addresses.
                item.UpdateAddressConstraints();
            }
        }

        protected override void OnModelChanged(EthernetHMICollection oldValue, EthernetHMICollection newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            //切换控制器时刷新远程地址选怎其中可用地址。
            foreach (var item in Model)
            {
                item.RefreshAddresses();
            }
        }

        protected override object CreateView()
        {
            return new RemoteHMISettingsView();
        }


        #region SelectedItem

        /// <summary>
        /// This is the row the edit and remove commands act on; the setter raises change
        /// notification so bound views follow the selection.
        /// </summary>
        private EthernetHMIInfo selectedItem;
        private readonly HMIProjectInfo hmi;

        public EthernetHMIInfo SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
                this.NotifyOfPropertyChange(() => SelectedItem);
            }
        }
        #endregion

        #region AddRemoteItemCommand
        ICommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                // The command is built lazily on first read and cached, so every binding gets the
                // same instance; adding is always allowed.
                if (addCommand == null)
                {
                    addCommand = new DelegateCommand(
                             () => AddItem(),
                            () =>
                                true);
                }
                return addCommand;
            }
        }
        #endregion

        #region RemoveCommand
        ICommand removeCommand;
        public ICommand RemoveCommand
        {
            get
            {
                if (removeCommand == null)
                {
                    // Removal is enabled only while an item is selected, and it acts on whatever
                    // SelectedItem holds when executed.
                    removeCommand = new DelegateCommand(
                            () => RemoveItem(SelectedItem),
                            () => SelectedItem != null && SelectedItem != null);
                }
                return removeCommand;
            }
        }
        #endregion

        #region EditCommand
        ICommand editCommand;
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                {
                    editCommand = new DelegateCommand(
                            () => EditItem(SelectedItem),
                            () => SelectedItem != null);
                }
                return editCommand;
            }
        }
        #endregion

        private void EditItem(EthernetHMIInfo item)
        {
            var windowsManager = IoC.Get<IWindowManager>(null);
            var vm = new RemoteHMIDetailsViewModel(item,hmi);
            var res = windowsManager.ShowDialog(vm);
            // ShowDialog returns a nullable bool, so comparing it with true treats both false and
            // null as not accepted; only an accepted edit whose alias is blank or whitespace gets
            // a generated alias.
            if (res == true && string.IsNullOrWhiteSpace(item.DeviceAlias))
            {
                item.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
            }
        }

        private bool RemoveItem(EthernetHMIInfo item)
        {
            // Asks Yes/No with No as the default button; the entry is removed only on Yes, and the
            // return value reports whether it was.
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemoteHMISettingsViewModel.AreYouSureToRemoveItem}"), StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.No, false) == System.Windows.MessageBoxResult.Yes)
            {
                Model.Remove(item);
                return true;
            }
            return false;
        }

        private void AddItem()
        {
            var newEth = EthernetHMIInfo.CreateAsChild();
            var windowsManager = IoC.Get<IWindowManager>(null);
            var vm = new RemoteHMIDetailsViewModel(newEth, hmi);
            // The new entry joins the collection before the dialog opens, so it is already in the
            // list while it is being edited; if the dialog is not accepted it is removed again,
            // leaving the collection as it was.
            Model.Add(newEth);
            var res = windowsManager.ShowDialog(vm);
            if (res == true)
            {
                if (string.IsNullOrWhiteSpace(newEth.DeviceAlias))
                {
                    newEth.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
                }
            }
            else
            {
                Model.Remove(newEth);
            }
        }

        public string HelpContextKey
        {
            // Constant key returned for help lookup of this screen.
            get { return "RemoteHmi"; }
        }

        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<Error> errorCallback)
        {
            // The leading identity frame is discarded, and the next frame must be an index frame
            // giving the entry's position in Model; with 3 entries, index 2 selects the last one
            // and index 3 throws.
            locatingContext.Dequeue<IdentityLocationFrame>();
            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();

            var oldEthernetHmiInfos = Model;
            if (indexFrame.Index >= oldEthernetHmiInfos.Count)
            {
                throw new InvalidOperationException("can not find the action.");
            }

            var ethernetHmiInfo = oldEthernetHmiInfos[indexFrame.Index];
            SelectedItem = ethernetHmiInfo;
            var detailsViewModel = ethernetHmiInfo;
            var actionSetViewModel = new RemoteHMIDetailsViewModel(detailsViewModel, hmi);

            if (detailsViewModel != null)
            {
                // The dialog is queued through MessageLoop rather than shown here, because
                // ShowDialog blocks until the dialog closes; this lets Locate return the dialog's
                // own Locate task, which carries on with the remaining frames.
                MessageLoop.InvokeAsyncAndForget(() => Show(actionSetViewModel));
            }
            return actionSetViewModel.Locate(locatingContext, token, errorCallback);
        }
        public void Show(RemoteHMIDetailsViewModel model)
        {
            // Opens the given details view model as a modal dialog through the window manager
            // resolved from IoC.
            var wm = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            wm.ShowDialog(model);
        }


    }
}
