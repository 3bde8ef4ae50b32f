/*
 * Code-behind of the serial settings view. As an ILocator it lets the locating system reach three
 * controls by identity frame: the station address box, the service station address box and the
 * work-mode combo box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Device;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// SerialSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class SerialSettingsView : UserControl, ILocator
    {
        public SerialSettingsView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built by a factory lambda and handed to LocateOnViewLoaded along with
            // this view, so the controls are resolved by that helper and not here.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {ComLocationTable.StationAddress, AddressStation},
                {ComLocationTable.ServiceAddressStation, ServiceAddressStation},
                {ComLocationTable.WorkMode, comboBoxCommunicationType},
            });
        }
    }


}
