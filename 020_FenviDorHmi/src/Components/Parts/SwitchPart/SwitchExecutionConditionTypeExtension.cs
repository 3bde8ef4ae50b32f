/*
 * Maps SwitchExecutionConditionType to SwitchExecutionConditionTypeDto and back, pairing Action
 * and RegisterTrigger with the members of the same name. Both directions are plain switches that
 * return on a match and throw InvalidCastException otherwise, so an unlisted value never becomes
 * Action or RegisterTrigger by default.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchExecutionConditionTypeExtension
    {
        /// <summary>
        /// The result depends only on the member name, e.g. RegisterTrigger returns
        /// SwitchExecutionConditionTypeDto.RegisterTrigger whatever numbers either enum assigns.
        /// </summary>
        static public FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto ToDto(this SwitchExecutionConditionType switchExecutionConditionType)
        {
            switch (switchExecutionConditionType)
            {
            case SwitchExecutionConditionType.Action:
                return FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto.Action;
            case SwitchExecutionConditionType.RegisterTrigger:
                return FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto.RegisterTrigger;
            }
            throw new System.InvalidCastException("unknown type:" + switchExecutionConditionType.GetType()?.ToString() + "." + switchExecutionConditionType.ToString());
        }
        /// <summary>
        /// Must cover the same two names as ToDto so that every value ToDto produces can be
        /// converted back.
        /// </summary>
        static public SwitchExecutionConditionType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto switchExecutionConditionTypeDto)
        {
            switch (switchExecutionConditionTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto.Action:
                return SwitchExecutionConditionType.Action;
            case FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto.RegisterTrigger:
                return SwitchExecutionConditionType.RegisterTrigger;
            }
            throw new System.InvalidCastException("unknown type:" + switchExecutionConditionTypeDto.GetType()?.ToString() + "." + switchExecutionConditionTypeDto.ToString());
        }
    }
}
