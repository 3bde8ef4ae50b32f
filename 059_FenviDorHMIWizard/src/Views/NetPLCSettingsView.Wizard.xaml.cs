/*
 * Code-behind for the network PLC list view. Besides loading its XAML, it implements ILocator so
 * that, once the view has loaded, a locating request for the InternetPLCInfos frame resolves to
 * the control named dg.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.HMIWizard.Views
{
    public partial class NetPLCSettingsView : UserControl, ILocator
    {
        public NetPLCSettingsView()
        {
            InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                // Maps each locatable frame to the element that shows it; here, a single entry for
                // the list grid.
                return new System.Collections.Generic.Dictionary<FenviDor.Locating.IdentityLocationFrame, FrameworkElement>()
                {
                    {FenviDor.Hmi.Models.Device.EthernetConnect.EthernetConnectionLocationTable.InternetPLCInfos, dg}
                };
            });
        }
    }
}
