/*
 * Pipeline flow-block settings: flow area width and length, speed value type, and the flow
 * direction address. A flag enables condition-based flow, and the list of trigger conditions goes
 * with it.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock
{
    public interface IFlowBlockNormalModel
    {
        int FlowAreaWidth { get; }
        int FlowAreaLength { get; }
        ValuesType SpeedTypes { get; }
        IWritableAddress FlowDirAddress { get; }
        bool IsUseConditionFlow { get; }
        IEnumerable<IGraphicsConditionModel> TriggerConditions { get; }
    }
}
