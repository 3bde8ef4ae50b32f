using System;
using System.Collections.Specialized;
using Caliburn.Micro;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// The wizard's list of the panel's services (ServiceSettingsView), shown on the local service
    /// page for one ServiceInfo. When the Ethernet services are added, removed or edited it raises
    /// RequestUIRefresh, so the page checks its data model again.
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
