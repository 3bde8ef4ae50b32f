/*
 * Holds alert and event counter settings: four boolean switches, each paired with the AddressInfo
 * used for that count, clear or alarm status, plus a group-statistics switch.
 */
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    public class AlertAndEventCounterSetItem
    {
        public bool IsReportCurEventCount { get; set; }
        public AddressInfo CurEventCountAddress { get; set; }

        public bool IsReportAccEventCount { get; set; }
        public AddressInfo AccEventCountAddress { get; set; }

        public bool IsClearAccEventCount { get; set; }
        public AddressInfo ClearAccEventCountAddress { get; set; }

        public bool IsShowCurrentAlarmStatus { get; set; }
        public AddressInfo CurrentAlarmStatusAddress { get; set; }

        public bool UseGroupStatistic { get; set; }
    }
}
