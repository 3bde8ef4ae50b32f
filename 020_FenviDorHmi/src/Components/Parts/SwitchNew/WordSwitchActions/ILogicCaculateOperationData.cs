/*
 * Logic calculation settings: a single IVariable operand, LogicData.
 */
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions
{
    public interface ILogicCaculateOperationData
    {
        IVariable LogicData { get; }
    }
}
