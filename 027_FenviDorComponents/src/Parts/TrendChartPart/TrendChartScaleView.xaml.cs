/*
 * Code-behind for the trend chart scale view, exposing three named controls to the locating
 * service. Locate maps the custom minimum, custom maximum and channel value location keys to the
 * Minmum, Maxmum and ChannelValue elements through LocatingHelper.LocateOnViewLoaded.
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
    public partial class TrendChartScaleView : UserControl, ILocator
    {
        public TrendChartScaleView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Passes a delegate, so the element map is created only when the helper calls it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                delegate
                {
                    return new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        { TrendChartLocationTable.CustomMinimum,Minmum},
                        { TrendChartLocationTable.CustomMaximum,Maxmum},
                        { TrendChartLocationTable.ChannelValue,ChannelValue},
                    };
                });
        }
    }
}
