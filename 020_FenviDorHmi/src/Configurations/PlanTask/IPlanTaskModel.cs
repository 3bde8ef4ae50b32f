/*
 * One scheduled task: an optional enable address, a schedule mode from PlanTaskModelType, a start
 * address, and the actions run at start and at end.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.PlanTask
{
    public interface IPlanTaskModel
    {
        bool IsEnableControl { get; }
        IWritableAddress EnableAddress { get; }
        PlanTaskModelType Model { get; }
        IWritableAddress StartAddress { get; }
        IPlanTaskExcuteModel AtStartExcuteInfo { get; }
        IPlanTaskExcuteModel AtEndExcuteInfo { get; }
    }
}
