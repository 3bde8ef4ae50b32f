/*
 * Code-behind for the slider's general property page, which also acts as a locator. Once the view
 * has loaded, it hands LocatingHelper a map from three location-table entries to the MinValue,
 * MaxValue and ReadAddress controls. The caller's token and error callback pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SlidingPart
{
    public partial class SlidingGeneralView : Hmi.Locating.ILocator
    {
        public SlidingGeneralView()
        {
            InitializeComponent();
        }

        public Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so the named controls are read only when the
            // helper invokes it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>{
                    {SlidingGeneraLocationTable.MinValue, MinValue},
                    {SlidingGeneraLocationTable.MaxValue, MaxValue},
                    {SlidingGeneraLocationTable.ReadAddress, ReadAddress}
                });
        }
    }
}
