/*
 * Trigger settings read by both bit and word switch actions: condition and mode, an AutoReset
 * flag, bit and word trigger addresses, logic condition data, and a DelayTime paired with
 * UseDelay.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ISwitchTriggerConditionData
    {
        #region Properties

        TriggerCondition TriggerCondition { get; }

        TriggerMode TriggerMode { get; }

        bool AutoReset { get; }

        /// <summary>
        /// Both trigger addresses are annotated NotNull, while LogicCondition carries no
        /// annotation.
        /// </summary>
        [NotNull]
        INewAddress TriggerBitAddress { get; }

        [NotNull]
        INewAddress TriggerWordAddress { get; }

        ILogicControlConditionData LogicCondition { get; }

        bool UseDelay { get; }

        int DelayTime { get; }

        #endregion
    }
}
