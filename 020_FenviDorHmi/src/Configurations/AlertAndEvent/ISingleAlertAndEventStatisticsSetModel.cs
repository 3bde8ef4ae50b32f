/*
 * Holds per-alarm statistics settings: a master flag, then flag-and-address pairs for trigger
 * times, continued time and clearing records.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface ISingleAlertAndEventStatisticsSetModel
    {
        bool UseSingleStatistic { get; }
        bool UseTriggerTimes { get; }
        IWritableAddress TriggerTimesAddress { get; }
        bool UseContinuedTime { get; }
        IWritableAddress ContinuedTimeAddress { get; }
        bool IsClearRecords { get; }
        IWritableAddress ClearRecordsAddress { get; }
    }
}
