/*
 * Describes an alarm action as flag-and-target pairs: each flag sits beside the macro id, address,
 * window id or email attachment window it names.
 */
using System;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventActionModel
    {
        bool IsMacro { get; }
        Guid MacroID { get; }
        bool IsBitAddr { get; }
        IWritableAddress BitAddress { get; }
        bool IsWordAddr { get; }
        IWritableAddress WordAddress { get; }
        bool IsPopupWindow { get; }
        Guid WindowId { get; }
        bool IsTriggerEmail { get; }
        bool UseWindowAsAttachment { get; }
        Guid AttachWindowId { get; }
    }
}
