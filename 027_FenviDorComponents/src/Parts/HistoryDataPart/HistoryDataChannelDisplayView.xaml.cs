/*
 * Maps each history-data location frame to the control in this view that holds that setting, and
 * passes the map to LocatingHelper so a locating request can be resolved once the view has loaded.
 * The map covers minimum, maximum, average, zoom gain, zoom offset and minimum/maximum value
 * fields.
 */
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// HistoryDataChannelDisplayView.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryDataChannelDisplayView : UserControl,ILocator
    {
        public HistoryDataChannelDisplayView()
        {
            InitializeComponent();
        }
        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The map is passed as a factory, so the named controls are read when the helper calls
            // it rather than here; the returned task is the helper's own.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () =>
                {
                    // Each location frame may appear only once, because the collection initializer
                    // calls Dictionary.Add, which throws ArgumentException on a duplicate key.
                    return new Dictionary<IdentityLocationFrame, FrameworkElement>()
					{
						{ HistoryDataLocationTable.MinAddress, this.MinAddress},
                        {HistoryDataLocationTable.MaxAddress,MaxAddress },
                        {HistoryDataLocationTable.AvgAddress,AvgAddress },
						{ HistoryDataLocationTable.ZoomGainAddress, this.ZoomGainAddress },
						{ HistoryDataLocationTable.MinValueAddress, this.MinValueAddress },
						{ HistoryDataLocationTable.MaxValueAddress, this.MaxValueAddress },
						{ HistoryDataLocationTable.ZoomOffsetAddress, this.ZoomOffsetAddress }
					};
                }
                );
        }

        #endregion
    }
}
