using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using FenviDor.HMIWizard.Configurations;
using ICSharpCode.Core;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// The wizard's list of the panel's services (ServiceSettingsView), shown on the local service
    /// page for one ServiceInfo. When the Ethernet services are added, removed or edited it raises
    /// RequestUIRefresh, so the page checks its data model again. Add, Edit and Remove work on the Ethernet services
    /// as 056's ServiceSettingsViewModel does, through NetServiceDetailsViewModel.
    /// </summary>
    public class ServiceSettingsViewModel : Screen
    {
        public ServiceSettingsViewModel(ServiceInfo serviceInfo, HMIConfig hmiConfig, HMIProjectInfo projectInfo)
        {
            Model = serviceInfo;
            HmiConfig = hmiConfig;
            ProjectInfo = projectInfo;
            if (serviceInfo != null && serviceInfo.EthernetServiceInfos != null)
            {
                serviceInfo.EthernetServiceInfos.CollectionChanged += EthernetServiceInfos_CollectionChanged;
                serviceInfo.EthernetServiceInfos.ChildChanged += EthernetServiceInfos_ChildChanged;
            }
        }

        public ServiceInfo Model { get; private set; }

        public HMIConfig HmiConfig { get; private set; }

        public HMIProjectInfo ProjectInfo { get; private set; }

        private EthernetServiceInfo selectedItem;

        public EthernetServiceInfo SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => CanEdit);
                NotifyOfPropertyChange(() => CanRemove);
            }
        }

        private bool IsExistOPCUAService => Model.EthernetServiceInfos.Any(x => x.IsOPCUAService);

        public bool CanEdit => SelectedItem != null;

        public bool CanRemove => SelectedItem != null;

        /// <summary>
        /// The new service is in the collection while its dialog is open (as the wizard's NetPLCSettingsViewModel adds),
        /// and is removed again unless the dialog returns true.
        /// </summary>
        public void Add()
        {
            var newEth = EthernetServiceInfo.CreateAsChild();
            newEth.IsExistOPCUAService = IsExistOPCUAService;
            newEth.IsEdit = false;
            Model.EthernetServiceInfos.Add(newEth);
            if (IoC.Get<IWindowManager>().ShowDialog(new NetServiceDetailsViewModel(newEth, ProjectInfo)) == true)
            {
                ProjectInfo.Drivers++;
                SelectedItem = newEth;
            }
            else
            {
                Model.EthernetServiceInfos.Remove(newEth);
            }
        }

        public void Edit()
        {
            // An OPC UA service is not told about itself, so only other services get the flag that one exists.
            if (!SelectedItem.IsOPCUAService)
            {
                SelectedItem.IsExistOPCUAService = IsExistOPCUAService;
            }
            SelectedItem.IsEdit = true;
            IoC.Get<IWindowManager>().ShowDialog(new NetServiceDetailsViewModel(SelectedItem, ProjectInfo));
        }

        public void Remove()
        {
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AreYouSureToRemoveItem}"),
                StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                Model.EthernetServiceInfos.Remove(SelectedItem);
                ProjectInfo.Drivers--;
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Asks the page to show the serial (COM) tab; nothing in the wizard raises it yet.
        /// </summary>
        public event EventHandler<SelectComTabEventArgs> RequestSelectComTab;

        public event EventHandler RequestUIRefresh;

        void EthernetServiceInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnRequestUIRefresh();
        }

        void EthernetServiceInfos_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            OnRequestUIRefresh();
        }

        void OnRequestUIRefresh()
        {
            var handler = RequestUIRefresh;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The argument of ServiceSettingsViewModel.RequestSelectComTab; its handler reads nothing from it.
    /// </summary>
    public class SelectComTabEventArgs : EventArgs
    {
    }
}
