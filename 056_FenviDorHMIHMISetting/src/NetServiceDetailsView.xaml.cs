/*
 * Code-behind that makes the Ethernet service details control a locator. Locate waits, through
 * LocatingHelper, until the view has loaded, then resolves the station-address location frame to
 * the AddressOfStationNo element. The frame-to-element dictionary is built by a lambda, so it is
 * created only when the helper needs it.
 */
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// NetServiceDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class NetServiceDetailsView : UserControl, ILocator
    {
        public NetServiceDetailsView()
        {
            this.InitializeComponent();
        }
        
         public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
         {
             return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { FenviDor.Hmi.Models.Device.EthernetService.EthernetServiceLocationTable.AddressOfStationNo, AddressOfStationNo },
            });
         }
    }
}
