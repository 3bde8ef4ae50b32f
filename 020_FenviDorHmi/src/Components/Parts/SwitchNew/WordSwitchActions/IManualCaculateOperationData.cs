/*
 * Manual calculation settings: a LoopDirectionType, the PluseWith value, and UpperLimit and
 * LowerLimit bounds, each held as an IVariable.
 */
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions
{
    public interface IManualCaculateOperationData
    {
        LoopDirectionType LoopDirection { get; }

        IVariable PluseWith { get; }

        IVariable UpperLimit { get; }

        IVariable LowerLimit { get; }
    }
}
