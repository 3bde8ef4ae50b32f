/*
 * Word switch usage: a SwitchWordFuncType plus four operation-data objects, one for each kind of
 * calculation. The interface itself does not say which of them applies for a given FuncType.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions
{
    public interface IWordSwitchActionUsageData
    {
        SwitchWordFuncType FuncType { get; }

        IManualCaculateOperationData ManualCaculate { get; }

        IAutoCaculateOperationData AutoCaculate { get; }

        IConstSetOperationData ConstSet { get; }

        ILogicCaculateOperationData LogicCaculate { get; }
    }
}
