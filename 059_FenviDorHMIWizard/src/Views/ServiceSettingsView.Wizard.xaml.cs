/*
 * Hosts the service settings grid and makes it reachable by the locating system. Once the view is
 * loaded, the grid's layout is forced to update. Locate passes this view to
 * LocatingHelper.LocateOnViewLoaded, together with a factory that maps the Condition frame of
 * ServiceLocationTable to the grid named dg.
 */
#region Using Directives


using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Models.Device.Service;
#endregion

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// Interaction logic for ServiceSettingsView.xaml
    /// </summary>
    public partial class ServiceSettingsView : UserControl, ILocator
    {
        #region Constructors

        public ServiceSettingsView()
        {
            InitializeComponent();
            this.Loaded += ServiceSettingsView_Loaded;
        }

        void ServiceSettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            dg.UpdateLayout();
        }


        #endregion

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                // The map is built only when the helper invokes this factory, so it always refers
                // to the current grid instance.
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { ServiceLocationTable.Condition, this.dg}
                };
            });
        }
    }
}
