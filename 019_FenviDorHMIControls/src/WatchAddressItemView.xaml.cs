/*
 * Code-behind for the watch-address item view. Locate maps the watch table's AddressInfo location
 * frame to the AddressInfo element through LocatingHelper. The Loaded handler moves keyboard focus
 * to the WatchAddress element.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Locating;
using Xceed.Wpf.Toolkit;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Interaction logic for WatchAddressItemView.xaml
    /// </summary>
    public partial class WatchAddressItemView : UserControl , ILocator
    {
        public WatchAddressItemView()
        {
            InitializeComponent();
        }

        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map comes from a lambda, so it is built only when the helper invokes it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {FenviDor.Hmi.Models.WatchAddressTable.WatchAddressLocationTable.AddressInfo, this.AddressInfo},
            });
        }

        #endregion

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, so focus returns to WatchAddress whenever the view is
            // loaded again.
            WatchAddress.Focus();
        }

    }
}
