/*
 * Address selector with an AddressType plus bit and word addresses, both NotNull, like the
 * graphics condition model.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components
{
    public interface IOPCUAAddressSelectorModel
    {
        AddressType ConditionModel { get; }
        [NotNull]
        IWritableAddress BitAddressInfo { get; }
        [NotNull]
        IWritableAddress WordAddressInfo { get; }
    }
}
