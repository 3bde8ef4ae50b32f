/*
 * Normal numeric/char data. IsReadAndWriteAddressDifferent is the only settable member, and the
 * read and write addresses are INewAddress, not IWritableAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData {
    public interface INumericCharNormal {
        OperationAttrib OperationAttrib { get; }
        bool IsPassWord { get; }
        bool IsReadAndWriteAddressDifferent { get; set; }
        INewAddress ReadAddress { get; }
        INewAddress WriteAddress { get; }
    }
}
