/*
 * Code-behind for the trend chart's normal settings view. It initializes the XAML and answers
 * locate requests by giving a shared helper a deferred map from location-table frames to the
 * view's named controls.
 */
namespace FenviDor.Components.Parts.TrendChartPart {
  using FenviDor.Hmi.Locating;
  using FenviDor.Locating;

  using System;
  using System.Collections.Generic;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;

  using Asynchronous;

  using Hmi.Models.Components.Parts.TrendChartPart;

  /// <summary>
  /// TrendChartNormalView.xaml 的交互逻辑
  /// </summary>
  public partial class TrendChartNormalView : ILocator {
    public TrendChartNormalView() {
      this.InitializeComponent();
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
      // The map is built inside a lambda rather than up front, so the control fields are read only
      // when the helper invokes it. It covers five frames, each keyed by the table entry that
      // shares the control's name.
      return LocatingHelper.LocateOnViewLoaded(
        locatingContext,
        token,
        errorCallback,
        this,
        () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
          { TrendChartLocationTable.PauseAddress, this.PauseAddress},
          { TrendChartLocationTable.ControlZoomAddress, this.ControlZoomAddress},
          { TrendChartLocationTable.TimeSpanAddress, this.TimeSpanAddress },
          { TrendChartLocationTable.BrowserAddress, this.BrowserAddress },          
          { TrendChartLocationTable.HistoryFileAddress, this.HistoryFileAddress }
        });
    }


  }
}
