/*
 * Two execution conditions for a switch action; Action is 0, the default.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchExecutionConditionType
    {
        Action,

        RegisterTrigger
    }
}
