/*
 * Maps the named controls of the disk-curve normal settings page to location frames, so a locating
 * request can reach a specific field. Locate passes this control and a table factory to
 * LocatingHelper.LocateOnViewLoaded. The table is built inside a lambda, so it is created only
 * when the helper calls it, not when Locate runs.
 */
using System.Threading;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using Task = System.Threading.Tasks.Task;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    /// <summary>
    /// DiskCurveNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class DiskCurveNormalView : UserControl, ILocator
    {
        #region Constructors and Destructors

        public DiskCurveNormalView()
        {
            InitializeComponent();
        }

        #endregion

        #region Implements of ILocator

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            // Each key comes from DiskCurveNormalLocationTable and each value is the XAML-named
            // element of the same name; a dictionary initializer throws ArgumentException if two
            // entries share a key.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
            {
                { DiskCurveNormalLocationTable.StarPositionAddress, StarPositionAddress },
                { DiskCurveNormalLocationTable.TimeLengthAddress, TimeLengthAddress },
                { DiskCurveNormalLocationTable.PauseAddress, PauseAddress },

                { DiskCurveNormalLocationTable.CursorVisibility, CursorVisibility },
                { DiskCurveNormalLocationTable.CursorDataArea, CursorDataArea },

                { DiskCurveNormalLocationTable.BrowserAddress, BrowserAddress },
                { DiskCurveNormalLocationTable.PreAddress, PreAddress },
                { DiskCurveNormalLocationTable.NexAddress, NexAddress },
                { DiskCurveNormalLocationTable.TimeOriginAddress, TimeOriginAddress }
            });
        }

        #endregion
    }
}
