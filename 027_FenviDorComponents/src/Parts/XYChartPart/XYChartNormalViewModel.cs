/*
 * Presents an XYChartNormalInfo. It exposes the X and Y parts of the cursor coordinate address and
 * publishes DataPointChangedMessage to the event aggregator. The message is sent once when the
 * view loads, and again whenever the model's DataPoint child changes. Model events are subscribed
 * only while the view is open and unsubscribed on close. Either a replaced or an edited cursor
 * address refreshes both coordinate properties.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Csla.Core;
using FenviDor.Components.Parts.XYChartPart.DataSource;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.View;
using FenviDor.Hmi.Models;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.XYChartPart
{
    public class XYChartNormalViewModel : ScreenBase<XYChartNormalInfo>
    {
        #region 构造函数
        public XYChartNormalViewModel(XYChartNormalInfo info)
        {
            this.DisplayName = "${res:FenviDor.Components.Parts.XYChartPart.XYChartNormal.DISPLAY_NAME}".Parse();
            this.Model = info;
        }
        #endregion

        #region 属性
        /// <summary>
        /// Register index 0 gives the X part and index 1 (CursorCoordinateY) the Y part. Both are
        /// empty strings when no address is set.
        /// </summary>
        public string CursorCoordinateX
        {
            get { return this.Model.CursorCoordinateAddress == null ? string.Empty : this.Model.CursorCoordinateAddress.GetRegAbbreviation(0); }
        }
        public string CursorCoordinateY
        {
            get { return this.Model.CursorCoordinateAddress == null ? string.Empty : this.Model.CursorCoordinateAddress.GetRegAbbreviation(1); }
        }
        /// <summary>
        /// A new collection is fetched on every read.
        /// </summary>
        public DirectionNameValueCollection DirectionNameValueCollection
        {
            get { return DirectionNameValueCollection.Fetch(); }
        }
        #endregion

        #region 重写

        protected override object CreateView()
        {
            return new XYChartNormalView();
        }
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribing on open and unsubscribing in OnViewClosed keeps the handlers attached
            // only while a view exists.
            this.Model.PropertyChanged += Model_PropertyChanged;
            this.Model.ChildChanged += Model_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.PropertyChanged -= Model_PropertyChanged;
            this.Model.ChildChanged -= Model_ChildChanged;
        }

        /// <summary>
        /// Publishing on load gives listeners the current data point before any edit happens.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            EventAggregator.Publish(new DataPointChangedMessage
            {
                DataPoint = Model.DataPoint
            });
        }
        #endregion

        #region 事件处理
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires when the cursor address object itself is replaced, so both derived strings are
            // re-read.
            if (e.PropertyName == XYChartNormalInfo.CursorCoordinateAddressProperty.Name)
            {
                NotifyOfPropertyChange(() => CursorCoordinateX);
                NotifyOfPropertyChange(() => CursorCoordinateY);
            }
        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Fires for edits inside the existing cursor address. A change inside DataPoint
            // instead republishes the data point.
            if (e.ChildObject == Model.CursorCoordinateAddress)
            {
                NotifyOfPropertyChange(() => CursorCoordinateX);
                NotifyOfPropertyChange(() => CursorCoordinateY);
            }else if (e.ChildObject == Model.DataPoint)
            {
                EventAggregator.Publish(new DataPointChangedMessage
                {
                    DataPoint = Model.DataPoint
                });
            }
        }
        #endregion

        #region HelpContextKey

        public string HelpContextKey
        {
            get { return "XYChart"; }
        }

        #endregion
    }
}
