/*
 * Bit function action settings: a single writable address.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    public interface ISwitchBitFuncModel
    {
        IWritableAddress Address { get; }
    }
}
