/*
 * Code-behind of the remote HMI list view. As an ILocator it maps the EthernetHMIInfos identity
 * frame to the dg grid, so locating can reach the entry list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Device.EthernetConnect;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// RemoteHMISettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteHMISettingsView : UserControl, ILocator
    {
        public RemoteHMISettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The helper gets this view and a factory for the frame-to-control map, and its task is
        /// returned as the locate result.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {EthernetConnectionLocationTable.EthernetHMIInfos, dg},
            });
        }
    }
}
