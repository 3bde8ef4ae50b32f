/*
 * Read-only settings for an IP address input: an input type and the writable address bound to it.
 */
namespace FenviDor.Hmi.IPAddressInput {

    using FenviDor.Hmi.Address;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IIPAddressInputModel
    {
        IPAddressInputType Type { get; }
        IWritableAddress Variable { get; }
    }
}
