/*
 * Code-behind for the XY chart channel view. Locate handles the X and Y address frames by
 * highlighting the whole ChannelSetting control. Every other frame is passed to LocatingHelper
 * with a map from channel location frames to the named controls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Collections.Generic;
using Torvoto.Presentation.Behaviors;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;

namespace FenviDor.Components.Parts.XYChartPart
{
    public partial class XYChartChannelView : UserControl, ILocator
    {
        public XYChartChannelView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Peek reads the current frame without removing it, so the context is unchanged on
            // both branches.
            var currentFrame = locatingContext.Peek();
            // The X and Y address frames have no control of their own in this view. Here,
            // highlighting ChannelSetting and returning a completed task ends locating without
            // waiting for the view to load.
            if (currentFrame == Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.XAddress ||
                currentFrame == Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.YAddress)
            {
                HighlightElementBehavior.SetIsEnabled(this.ChannelSetting, true);
                return TaskExtensions.FromResult();
            }
            // The channel-settings list and the four axis-range frames each map to their matching
            // named control.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.ChannelSettingInfos, ChannelSetting },
                    { Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.XMinimum, XMinimum },
                    { Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.XMaximum, XMaximum },
                    { Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.YMinimum, YMinimum },
                    { Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelLocationTable.YMaximum, YMaximum }
                });
        }
    }
}
