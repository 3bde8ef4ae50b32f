/*
 * Code-behind for the trend chart cursor window view, letting the locating service find three of
 * its named controls. Locate hands LocatingHelper.LocateOnViewLoaded a delegate that maps
 * location-table keys to GridSettings, CursorVisibilityAddress and CursorDataAreaAddress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Locating;
namespace FenviDor.Components.Parts.TrendChartPart
{
    public partial class TrendChartCursorWindowView : UserControl, ILocator
    {
        public TrendChartCursorWindowView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The mapping is built inside a delegate, so it is created when the helper invokes it,
            // not when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                delegate
                {
                    return new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        { TrendChartLocationTable.GridSettings,GridSettings},
                        { TrendChartLocationTable.CursorVisibility,CursorVisibilityAddress},
                        { TrendChartLocationTable.CursorDataArea,CursorDataAreaAddress},
                    };
                });
        }

    }
}
