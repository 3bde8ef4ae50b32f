/*
 * Lets the notice view take part in locating. Given a location frame, it brings forward the tab
 * that holds the field. It then hands a frame-to-control map to LocatingHelper, which works
 * against an element once it has loaded. The three After fields are on the second tab and the
 * Before fields on the first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.Hmi.Locating;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// DataTransmissionNoticeView.xaml 的交互逻辑
    /// </summary>
    public partial class DataTransmissionNoticeView : UserControl, ILocator
    {
        public DataTransmissionNoticeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the task from LocatingHelper; the token and error callback are passed through
        /// unchanged.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Only the top frame is read, not removed; a frame of another type casts to null and
            // takes the else branch.
            var frame = locatingContext.Peek() as IdentityLocationFrame;
            if (frame == DataTransmissionNoticeLocationTable.AfterBitAddress
                || frame == DataTransmissionNoticeLocationTable.AfterWordAddress
                || frame == DataTransmissionNoticeLocationTable.TriggerMacroAfter)
            {
                // The tab is switched before waiting so its content can load. SetCurrentValue
                // changes the selection without replacing any binding on SelectedIndex.
                NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 1);

                // Waits on the AfterItem element rather than on the whole view.
                return LocatingHelper.LocateOnViewLoaded(
                    locatingContext,
                    token,
                    errorCallback,
                    AfterItem,
                    () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                          {
                              {DataTransmissionNoticeLocationTable.AfterBitAddress, AfterBitAddress},
                              {DataTransmissionNoticeLocationTable.AfterWordAddress, AfterWordAddress},
                              {DataTransmissionNoticeLocationTable.TriggerMacroAfter, TriggerMacroAfter},
                          });
            }
            else
            {
                // Every other frame, Before fields included, resolves against the first tab, which
                // is selected again in case the second tab is showing, and the view itself is
                // waited on.
                NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 0);
                return LocatingHelper.LocateOnViewLoaded(
                    locatingContext,
                    token,
                    errorCallback,
                    this,
                    () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                          {
                              {DataTransmissionNoticeLocationTable.BeforeBitAddress, BeforeBitAddress},
                              {DataTransmissionNoticeLocationTable.BeforeWordAddress, BeforeWordAddress},
                              {DataTransmissionNoticeLocationTable.TriggerMacroBefore, TriggerMacroBefore}
                          });
            }
        }
    }
}
