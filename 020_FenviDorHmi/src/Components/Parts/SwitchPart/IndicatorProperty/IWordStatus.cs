/*
 * One word-indicator status: a StateConditionType and its IWordCondition.
 */
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IWordStatus
    {
        StateConditionType ConditionType { get; }

        IWordCondition WordCondition { get; }
    }
}
