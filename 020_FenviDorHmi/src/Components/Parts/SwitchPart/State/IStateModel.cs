/*
 * One indicator state: a StateConditionType and range condition data held as an
 * IWordConditionModel.
 */
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.State
{
    public interface IStateModel
    {
        StateConditionType ConditionType { get; }

        IWordConditionModel RangeConditionInfo { get; }
    }
}
