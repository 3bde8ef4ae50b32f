/*
 * Code-behind for the XY chart scale view, which has separate minimum and maximum controls for
 * each axis. Locate consumes one frame to pick the axis, then lets LocatingHelper map the
 * remaining frame to that axis's controls once the view loads.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Collections.Generic;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.XYChartPart
{
    public partial class XYChartScaleView : UserControl, ILocator
    {
        public XYChartScaleView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue removes the axis frame, so the next frame must be CurrentMinimum or
            // CurrentMaximum.
            var id = locatingContext.Dequeue<IdentityLocationFrame>();
            // Only XAxisSetting selects the X controls. Any other dequeued frame falls through to
            // the Y controls.
            if (id == Hmi.Models.Components.Parts.XYChartPart.Scale.XYChartScaleLocationTable.XAxisSetting)
            {
                return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                    new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        { Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingLocationTable.CurrentMinimum, XCurrentMinimum },
                        { Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingLocationTable.CurrentMaximum, XCurrentMaximum }
                    });
            }

            // Both branches use the same CurrentMinimum and CurrentMaximum keys, so the dequeued
            // axis frame alone decides which pair of controls is targeted.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingLocationTable.CurrentMinimum, YCurrentMinimum },
                    { Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingLocationTable.CurrentMaximum, YCurrentMaximum }
                });
        }
    }
}
