using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// The alarm display's normal page (AlertAndEventNormalViewModel.GetView creates it).
    /// </summary>
    public partial class AlertAndEventNormalView : UserControl, ILocator
    {
        public AlertAndEventNormalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Jumps the editor to one field of this view, once the view has loaded.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {AlertAndEventLocationTable.EventItems, dg},
                    {AlertAndEventLocationTable.AlarmStateTriggerText, AlarmStateTriggerText},
                    {AlertAndEventLocationTable.AlarmToConfirmText, AlarmToConfirmText},
                    {AlertAndEventLocationTable.AlarmStateConfirmText, AlarmStateConfirmText},
                    {AlertAndEventLocationTable.AlarmStateResumeText, AlarmStateResumeText},
                    {AlertAndEventLocationTable.StatisticsSortTypeAddress, StatisticsSortTypeAddress},
                    {AlertAndEventLocationTable.HistoryWithStatistics, HistoryWithStatistics},
                });
        }
    }
}
