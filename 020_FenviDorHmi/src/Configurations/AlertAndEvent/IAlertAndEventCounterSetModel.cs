/*
 * Holds alarm counter and status reporting settings as flag-and-address pairs: current and
 * accumulated event counts, clearing the accumulated count, and current alarm status.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventCounterSetModel
    {
        bool IsReportCurEventCount { get; }
        IWritableAddress CurEventCountAddress { get; }
        bool IsReportAccEventCount { get; }
        IWritableAddress AccEventCountAddress { get; }
        bool IsClearAccEventCount { get; }
        IWritableAddress ClearAccEventCountAddress { get; }
        bool IsShowCurrentAlarmStatus { get; }
        IWritableAddress CurrentAlarmStatusAddress { get; }
        /// <summary>
        /// Group counter sets are kept apart from the single-alarm statistics set, which has its
        /// own enable flag.
        /// </summary>
        bool UseGroupStatistic { get; }
        IEnumerable<IGroupAlertAndEventCounterSetModel> GroupAlertAndEventCounterSets { get; }
        ISingleAlertAndEventStatisticsSetModel SingleAlertAndEventStatistics { get; }
    }
}
