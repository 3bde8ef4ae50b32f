/*
 * One status of a combined indicator, defined by an IWordCondition.
 */
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface ICombinedStatus
    {
        IWordCondition Condition { get; }
    }
}
