/*
 * Auto calculation settings wrap the same IManualCaculateOperationData shape that manual
 * calculation uses.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions
{
    public interface IAutoCaculateOperationData
    {
        IManualCaculateOperationData ManualCaculate { get; }
    }
}
