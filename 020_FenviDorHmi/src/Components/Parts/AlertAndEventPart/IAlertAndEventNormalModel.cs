/*
 * Holds the alarm component's normal settings. AlarmCategory picks the view. For each of the
 * marquee, history, latest and statistics views there is a show-title flag and a list of items.
 * Four Guid text ids, a browser register switch with its address, the statistics sort settings and
 * a browse mode make up the rest.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using System;
    using System.Collections.Generic;
    using Address;
    using FenviDor.Hmi.Components.Parts.Recipe.Normal;

    /// <summary>
    ///     表示警报组件的普通设定的接口。
    /// </summary>
    public interface IAlertAndEventNormalModel
    {
        /// <summary>
        ///     警报显示类型。
        /// </summary>
        AlarmCategory AlarmCategory
        {
            get;
        }

        /// <summary>
        ///     是否使用显示文字。
        /// </summary>
        bool MarqueeShowTitle
        {
            get;
        }

        bool HistoryShowTitle
        {
            get;
        }

        bool LatestShowTitle
        {
            get;
        }

        bool UseLabel
        {
            get;
        }

        /// <summary>
        /// There are four text ids, one for each alarm state they are named after: triggered,
        /// awaiting confirmation, confirmed and resumed.
        /// </summary>
        Guid AlarmStateTriggerTextId
        {
            get;
        }

        Guid AlarmToConfirmTextId
        {
            get;
        }

        Guid AlarmStateConfirmTextId
        {
            get;
        }

        Guid AlarmStateResumeTextId
        {
            get;
        }

        /// <summary>
        /// The item lists are typed as List rather than as a read-only sequence.
        /// </summary>
        List<IAlertAndEventItemModel> MarqueeEventItems
        {
            get;
        }

        List<IAlertAndEventItemModel> HistoryEventItems
        {
            get;
        }

        List<IAlertAndEventItemModel> LatestEventItems
        {
            get;
        }

        /// <summary>
        /// UseBrowserReg is the switch named for the BrowserAddress register below.
        /// </summary>
        bool UseBrowserReg
        {
            get;
        }

        IWritableAddress BrowserAddress
        {
            get;
        }

        /// <summary>
        /// The type, the direction and the address members together set the statistics order.
        /// SortDirection's zero value, Ascending, is the default direction.
        /// </summary>
        StatisticsSortType StatisticsSortType
        {
            get;
        }

        SortDirection StatisticsSortDirection
        {
            get;
        }

        IWritableAddress StatisticsSortTypeAddress
        {
            get;
        }

        List<IAlertAndEventItemModel> StatisticsEventItems
        {
            get;
        }

        bool StatisticsShowTitle
        {
            get;
        }

        IBrowseMode BrowseMode
        {
            get;
        }
    }
}
