/*
 * Shared base of the bit, word, window, data-transfer, recipe-transfer and function-key action
 * data interfaces: execution condition, triggering action and function type.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface ISwitchAction
    {
        #region Properties

        SwitchPart.SwitchExecutionConditionType ExecutionCondition { get; }

        SwitchPart.SwitchActionType Action { get; }

        SwitchPart.SwitchFunctionType Function { get; }

        #endregion
    }
}
