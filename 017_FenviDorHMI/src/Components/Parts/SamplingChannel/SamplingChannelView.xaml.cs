/*
 * The code-behind of the sampling channel view. It answers location requests by waiting until the
 * view is loaded and then routing each frame to one of two named child elements.
 */
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// SamplingChannelView.xaml 的交互逻辑
    /// </summary>
    public partial class SamplingChannelView : UserControl, ILocator
    {
        public SamplingChannelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The frame-to-element map is built inside a lambda, so DataSampleView and
        /// ChannelSettingView are read only when LocatingHelper invokes it. A data-source frame
        /// goes to the sample view, and a channel-settings frame goes to the setting view.
        /// </summary>
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    [TrendChartLocationTable.DataSourceIdProperty] = DataSampleView,
                    [TrendChartLocationTable.ChannelSettingsInfo] = ChannelSettingView,
                });
        }

    }

}
