/*
 * Code-behind for the invalid-input view. It lets the locating mechanism reach the address editor
 * by mapping the Address location frame to the AddressView element. LocatingHelper waits until
 * this control has loaded before it resolves the frame.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.InvalidInput
{
    public partial class InvalidInputView : UserControl, ILocator
    {
        public InvalidInputView()
        {
            InitializeComponent();
        }

        public Task Locate(
            LocatingContext locatingContext, 
            CancellationToken token,
            Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, 
                token, 
                errorCallback, 
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { InvalidInputLocationTable.Address, AddressView }
                });
        }
    }
}
