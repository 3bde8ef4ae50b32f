/*
 * Code-behind for the character-address user control. As an ILocator, its Locate maps the
 * character-address AddressInfo location frame to the AddressInfo element and passes that map to
 * LocatingHelper.LocateOnViewLoaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Asynchronous;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Interaction logic for CharAddressView.xaml
    /// </summary>
    public partial class CharAddressView : UserControl, ILocator
    {
        public CharAddressView()
        {
            InitializeComponent();
        }

        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The dictionary is built inside a factory lambda, so it exists only once the helper
            // calls that lambda.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {FenviDor.Hmi.Models.CharAddress.CharAddressLocationTable.AddressInfo, this.AddressInfo},
            });
        }

        #endregion
    }
}
