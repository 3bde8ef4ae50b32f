/*
 * A WPF user control for one trend chart channel that takes part in locating by handing its own
 * elements, each paired with an entry of the trend chart location table, to a shared helper along
 * with itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// TrendChartChannelView.xaml 的交互逻辑
    /// </summary>
    public partial class TrendChartChannelView : UserControl, ILocator
    {
        public TrendChartChannelView()
        {
            // Loads the markup and sets the named element fields that Locate later puts into its
            // map.
            InitializeComponent();
        }

        /// <summary>
        /// Returns the helper's task as is, passing the token and error callback straight through.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so the element fields are read only when the
            // helper calls it. A repeated table key would make the initializer throw.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
            { TrendChartLocationTable.DataSourceIdProperty, DataSourceIdProperty },
            { TrendChartLocationTable.ChannelHiddenAddress, ChannelHiddenAddress },
            { TrendChartLocationTable.ChannelSettingsInfo, ChannelItems },
            { TrendChartLocationTable.ChannelMinmum, ChannelMinmum },
            { TrendChartLocationTable.ChannelMaxmum, ChannelMaxmum },
            { TrendChartLocationTable.DynamicLineColorAddress, DynamicLineColorAddress },
            { TrendChartLocationTable.MinValueAddress, MinValueAddress },
            { TrendChartLocationTable.MaxValueAddress, MaxValueAddress }
                });
        }
    }
}
