/*
 * Constant-set settings: the constant held as an IVariable, plus an IEncoding.
 */
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions
{
    public interface IConstSetOperationData
    {
        IVariable ConstSet { get; }

        IEncoding Encoding { get; }
    }
}
