/*
 * Hosts the address-declaration dialog's content and lets the locating system find its bit-address
 * and word-address parts. Locate hands LocatingHelper.LocateOnViewLoaded this view plus a factory
 * that maps each AddressDefinitionsTable frame to the matching named element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading;
using System.Threading.Tasks;
namespace FenviDor.Macro
{
    /// <summary>
    /// AddressDeclareView.xaml 的交互逻辑
    /// </summary>
    public partial class AddressDeclareView : UserControl,ILocator
    {
        public AddressDeclareView()
        {
            InitializeComponent();
        }

        #region ILocator Members


        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so the elements are looked up only when the helper
            // calls the factory, not when Locate is entered.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                               {
                                                                                             {AddressDefinitionsTable.BitAddress, BitAddress},
                                                                                             {AddressDefinitionsTable.WordAddress, WordAddress},
                                                                                             });
        }


        #endregion
    }
}
