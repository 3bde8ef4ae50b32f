/*
 * Code-behind that makes the remote HMI details control a locator. Locate waits, through
 * LocatingHelper, until the view has loaded, then resolves two location frames to their input
 * elements: the IP address frame to IPAddressInputInfo and the port frame to IPPort. The lambda
 * builds the dictionary only when the helper asks for it.
 */
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    public partial class RemoteHMIDetailsView : UserControl, ILocator
    {
        public RemoteHMIDetailsView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMILocationTable.IPAddressInputInfo, IPAddressInputInfo },
                { FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMILocationTable.IPPort, IPPort },
            });
        }
    }
}
