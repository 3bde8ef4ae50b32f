/*
 * Holds alarm print settings: auto print, text library use, and text ids for trigger, resume and
 * confirm.
 */
using System;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventPrintSetModel
    {
        bool IsAutoPrint { get; }
        bool IsUseTextLib { get; }
        Guid AlarmStateTriggerTextId { get; }
        Guid AlarmStateResumeTextId { get; }
        Guid AlarmStateConfirmTextId { get; }
    }
}
