/*
 * A trigger condition: its kind from PLCTriggerConditionType plus the list of condition controls.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Configurations.PLCControl
{
    public interface IPLCTriggerConditionModel
    {
        PLCTriggerConditionType Condition { get; }
        IEnumerable<IGraphicsConditionModel> ConditionControls { get; }
    }
}
