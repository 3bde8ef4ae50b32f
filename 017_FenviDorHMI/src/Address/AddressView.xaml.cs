/*
 * Gives the view keyboard focus when clicked, and for locating passes itself and a map from the
 * address reference frame to its inner index view to LocatingHelper.LocateOnViewLoaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Address;

/// <summary>
/// Interaction logic for AddressView.xaml
/// </summary>
public partial class AddressView
{
    public AddressView()
    {
        InitializeComponent();
    }

    private void AddressView_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // The click is marked handled only when focus was actually taken; otherwise the event
        // keeps routing to other handlers.
        if (Focus())
        {
            e.Handled = true;
        }
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token,
        Action<Error> errorCallback)
    {
        // The frame-to-element map is supplied as a factory, so it is built only when the helper
        // invokes it.
        return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
            () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
            {
                { AddressLocationTable.AddressReference, IndexAddressView }
            });
    }
}
