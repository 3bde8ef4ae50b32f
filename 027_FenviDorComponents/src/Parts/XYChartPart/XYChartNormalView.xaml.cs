/*
 * Code-behind for the normal-mode XY chart view. Locate gives LocatingHelper a map from each
 * normal-mode location frame (data point, clean control, cursor coordinate, cursor visibility,
 * mode box and pause control) to the control of the same name. The helper completes the request
 * once the view is loaded.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using Torvoto.Presentation.Behaviors;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Collections.Generic;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;

namespace FenviDor.Components.Parts.XYChartPart
{
    public partial class XYChartNormalView : UserControl, ILocator
    {
        public XYChartNormalView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built lazily by the factory delegate, when LocatingHelper asks for it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.DataPoint, DataPoint },
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.CleanControlAddress, CleanControlAddress },
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.CursorCoordinateAddress, CursorCoordinateAddress },
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.CursorVisibilityAddress, CursorVisibilityAddress },
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.ModeBoxInfo, ModeBoxInfo },
                    { Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalLocationTable.PauseControlAddress, PauseControlAddress }
                });
        }
    }
}
