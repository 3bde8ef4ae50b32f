/*
 * Resolves location frames produced for an alert-and-event part back to data, and chooses which
 * event item collection applies to the model's alarm category. GetDataCore takes one identity
 * frame from the context. It then either answers whether that location currently exists, hands the
 * address to the getData callback, or passes the remaining frames to a nested browse-mode or
 * address manager. The checker also uses GetCurrentAlarmItemList, so both agree on which items are
 * active.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Locating;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 常规报警与事件的定位管理器
    /// </summary>
    public class AlertAndEventNormalLocationManager : Models.Locating.LocationManager
    {

        /// <summary>
        /// 绑定的模型
        /// </summary>
        private readonly IAlertAndEventNormalModel _model;

        /// <summary>
        /// 初始化<see cref="AlertAndEventNormalLocationManager"/>的实例
        /// </summary>
        /// <param name="model">绑定的模型</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" /> 为 <c>null</c>.</exception>
        public AlertAndEventNormalLocationManager([NotNull] IAlertAndEventNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 尝试根据指定的上下文获取标记的数据
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="getData">获取数据的委托</param>
        /// <returns>指示数据是否存在</returns>
        /// <exception cref="NotRecognizedLocationFrameException"><paramref name="locatingContext"/>包含无法识别的定位帧</exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Only the first frame is consumed here. Any frames left in the context belong to the
            // nested manager that handles the rest.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The list is fetched before the frame is inspected. A category that
            // GetCurrentAlarmItemList does not map therefore throws InvalidCastException, even for
            // frames that never use items.
            var currentAlarmItemList = GetCurrentAlarmItemList();

            // EventItems always resolves, and nothing is passed to getData.
            if (frame == AlertAndEventLocationTable.EventItems)
            {
                return true;
            }

            if (frame == AlertAndEventLocationTable.AlarmStateTriggerText)
            {
                // A state-text location exists only while its field is relevant. That means some
                // visible item of the matching status type and no label mode, the same conditions
                // under which the checker reports errors there.
                return currentAlarmItemList.Any(t =>
                    t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.TriggerStatus
                    && t.IsVisible) && !_model.UseLabel;
            }

            if (frame == AlertAndEventLocationTable.AlarmToConfirmText)
            {
                return currentAlarmItemList.Any(t =>
                    t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.ConfirmStatus
                    && t.IsVisible) && !_model.UseLabel;
            }
            if (frame == AlertAndEventLocationTable.AlarmStateConfirmText)
            {
                return currentAlarmItemList.Any(t =>
                    t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.ConfirmStatus
                    && t.IsVisible) && !_model.UseLabel;
            }
            if (frame == AlertAndEventLocationTable.AlarmStateResumeText)
            {
                return currentAlarmItemList.Any(t =>
                    t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.TriggerStatus
                    && t.IsVisible) && !_model.UseLabel;
            }
            if (frame == AlertAndEventLocationTable.BrowseMode)
            {
                // For Marquee the && short-circuits, so the nested manager is never consulted and
                // the frame does not resolve.
                return _model.AlarmCategory != AlarmCategory.Marquee &&
                new BrowserModeLocationManager(_model.BrowseMode).TryGetData<object>(locatingContext, getData);
            }
            // If the frame matches but the category or sort type does not, the frame does not
            // resolve and locating returns false.
            if (frame == AlertAndEventLocationTable.StatisticsSortTypeAddress &&
                _model.AlarmCategory == AlarmCategory.Statistics &&
                _model.StatisticsSortType == StatisticsSortType.RegisterControl)
            {
                // With no frames left, the location points at the address itself, so the address
                // is handed over directly. Further frames address parts inside it.
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(_model.StatisticsSortTypeAddress);

                    return true;
                }

                return new AddressLocationManager(_model.StatisticsSortTypeAddress).TryGetData<object>(locatingContext, getData);
            }
            if (frame == AlertAndEventLocationTable.StatisticsSortTypeAddress)
            {
                return false;
            }
            // This resolves only in the HistoryWithStatistics category, which is where the checker
            // reports the save-event-count error.
            if (frame == AlertAndEventLocationTable.HistoryWithStatistics)
            {
                return _model.AlarmCategory == AlarmCategory.HistoryWithStatistics;
            }

            throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// History and HistoryWithStatistics share the history item collection. Any other category
        /// value reaches the default branch and throws, with the category name as the message.
        /// </summary>
        public IEnumerable<IAlertAndEventItemModel> GetCurrentAlarmItemList()
        {
            var cacheType = _model.AlarmCategory;
            switch (cacheType)
            {
                case AlarmCategory.Marquee:
                    return _model.MarqueeEventItems;
                case AlarmCategory.History:
                case AlarmCategory.HistoryWithStatistics:
                    return _model.HistoryEventItems;
                case AlarmCategory.Latest:
                    return _model.LatestEventItems;
                case AlarmCategory.Statistics:
                    return _model.StatisticsEventItems;
                default:
                    throw new InvalidCastException(_model.AlarmCategory.ToString());
            }
        }
    }
}
