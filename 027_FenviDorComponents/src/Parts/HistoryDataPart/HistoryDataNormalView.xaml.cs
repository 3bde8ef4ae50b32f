/*
 * Lets locating requests reach three named parts of this WPF user control. Locate maps the
 * DataSourceIdProperty, PauseAddress and GridSettings frames from HistoryDataLocationTable to the
 * elements of the same names and hands that map to LocatingHelper.LocateOnViewLoaded.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Interaction logic for HistoryDataNormalView.xaml
    /// </summary>
    [SuppressMessage("ApplicationMaintenance", "CAC001:ClassCodeMustBeInSourceFile", Justification = "Caliburn.")]
    public partial class HistoryDataNormalView : UserControl, ILocator
    {
        public HistoryDataNormalView()
        {
            // The named elements used in Locate are fields that InitializeComponent fills from the
            // XAML, so it must run before they are read.
            InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<Asynchronous.Error> errorCallback)
        {
            // The map is built inside a lambda, so the dictionary is created only when the helper
            // invokes it, not when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
            {
                                                                                                                                       {HistoryDataLocationTable.DataSourceIdProperty, DataSourceId},
                                                                                                                                       {HistoryDataLocationTable.PauseAddress, PauseAddress},
                                                                                                                                       {HistoryDataLocationTable.GridSettings, GridSettings}
                                                                                                                                   });
        }
    }
}
