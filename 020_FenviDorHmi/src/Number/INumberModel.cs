/*
 * A read-only pair: a writable address and a NumberType.
 */
namespace FenviDor.Hmi.Number
{

    using FenviDor.Hmi.Address;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface INumberModel
    {
        IWritableAddress Variable { get; }

        NumberType Type { get; }
    }
}
