/*
 * Maps TriggerCondition to TriggerConditionDto and back for BitStatus, WordValue, Condition,
 * WindowsOpened and WindowsClosed, returning the member with the same name in the other enum. The
 * two switches are independent and list the same five names, so a listed member converted there
 * and back is unchanged, while anything else reaches a throw.
 */
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    static public class TriggerConditionExtension
    {
        /// <summary>
        /// The underlying numbers of the two enums are never compared; only the named cases decide
        /// the result.
        /// </summary>
        static public FenviDor.Components.Parts.TimerPart.TriggerConditionDto ToDto(this TriggerCondition triggerCondition)
        {
            switch (triggerCondition)
            {
            case TriggerCondition.BitStatus:
                return FenviDor.Components.Parts.TimerPart.TriggerConditionDto.BitStatus;
            case TriggerCondition.WordValue:
                return FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WordValue;
            case TriggerCondition.Condition:
                return FenviDor.Components.Parts.TimerPart.TriggerConditionDto.Condition;
            case TriggerCondition.WindowsOpened:
                return FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WindowsOpened;
            case TriggerCondition.WindowsClosed:
                return FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WindowsClosed;
            }
            // Unlisted values, such as an integer cast to TriggerCondition that matches no case,
            // throw InvalidCastException with the type name and the value's text.
            throw new System.InvalidCastException("unknown type:" + triggerCondition.GetType()?.ToString() + "." + triggerCondition.ToString());
        }
        static public TriggerCondition FromDto(this FenviDor.Components.Parts.TimerPart.TriggerConditionDto triggerConditionDto)
        {
            switch (triggerConditionDto)
            {
            case FenviDor.Components.Parts.TimerPart.TriggerConditionDto.BitStatus:
                return TriggerCondition.BitStatus;
            case FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WordValue:
                return TriggerCondition.WordValue;
            case FenviDor.Components.Parts.TimerPart.TriggerConditionDto.Condition:
                return TriggerCondition.Condition;
            case FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WindowsOpened:
                return TriggerCondition.WindowsOpened;
            case FenviDor.Components.Parts.TimerPart.TriggerConditionDto.WindowsClosed:
                return TriggerCondition.WindowsClosed;
            }
            // Same failure in the other direction for a TriggerConditionDto outside the five
            // cases.
            throw new System.InvalidCastException("unknown type:" + triggerConditionDto.GetType()?.ToString() + "." + triggerConditionDto.ToString());
        }
    }
}
