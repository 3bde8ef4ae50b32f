/*
 * Code-behind for the watch address table view; as an ILocator it lets locating reach the
 * WatchTable element once the view is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.HMI.Controls
{
    public partial class WatchAddressTableView : UserControl, ILocator
    {
        public WatchAddressTableView()
        {
            InitializeComponent();
        }

        #region ILocator members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Only the WatchTable frame is mapped, and the dictionary is built when LocatingHelper
            // invokes the factory.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                     {WatchAddressLocationTable.WatchTable, WatchTable},
                });
        }

        #endregion
    }
}
