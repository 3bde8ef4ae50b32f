/*
 * Code-behind for the pie chart's graph-property view. Its Locate method lets the locating context
 * find two controls on this view. It gives LocateOnViewLoaded this view, the cancellation token,
 * the error callback, and a factory that maps two pie-chart location identities to the view's
 * TitleLibId and ChannelLibId elements.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// PieChartGraphPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class PieChartGraphPropertyView : ILocator
    {
        public PieChartGraphPropertyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The mapping is passed as a lambda rather than a prebuilt dictionary, and the returned
        /// task is whatever LocateOnViewLoaded produces.
        /// </summary>
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            return
                locatingContext.LocateOnViewLoaded(token, errorCallback, this,
                    () => new Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
                    {
                        {PieChartLocationTable.TitleLibId, TitleLibId},
                        {PieChartLocationTable.ChannelLibId, ChannelLibId},
                    });
        }
    }

}
