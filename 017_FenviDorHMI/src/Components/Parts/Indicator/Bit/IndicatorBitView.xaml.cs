/*
 * Code-behind that lets the locating system reach the bit indicator's address field by mapping the
 * Address frame to AddressView.
 */
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
namespace FenviDor.Hmi.Components.Parts.Indicator.Bit;
public partial class IndicatorBitView : ILocator
{
    public IndicatorBitView()
    {
        InitializeComponent();
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error>? errorCallback)
    {
        // The frame-to-element map is passed as a factory, so it is built only when LocatingHelper
        // asks for it.
        return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
            () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {
                    IndicatorBitLocationTable.Address, AddressView
                },
            });
    }
}
