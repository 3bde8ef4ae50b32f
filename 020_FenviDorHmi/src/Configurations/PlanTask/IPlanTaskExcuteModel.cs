/*
 * What a scheduled task does: set a bit, write a constant or variable value to a byte address, run
 * a macro, pop up a window, or play audio. Each action is optional.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;

namespace FenviDor.Hmi.Configurations.PlanTask
{
    public interface IPlanTaskExcuteModel
    {
        bool IsSetBit { get; }
        IWritableAddress BitAddress { get; }
        bool IsSetByte { get; }
        IWritableAddress ByteAddress { get; }
        IDataModel SettingValue { get; }
        bool IsUseMacro { get; }
        Guid MacroID { get; }
        bool IsUsePopWindow { get; }
        Guid WindowId { get; }
        bool IsUseAudio { get; }
        Guid AudioID { get; }
    }
}
