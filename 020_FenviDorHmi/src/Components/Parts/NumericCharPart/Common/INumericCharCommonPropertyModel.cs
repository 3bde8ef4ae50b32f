/*
 * Common numeric/char settings: operation mode, ASCII-only, Unicode and password flags, and
 * separate read and write addresses with a flag marking them different.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.Common {
    public interface INumericCharCommonPropertyModel {
        OperationAttrib OPAttrib { get; }
        bool IsReadAndWriteAddressDifferent { get; }
        bool IsOnlyASCII { get; }
        bool IsUnicode { get; }
        bool IsPassWord { get; }
        IWritableAddress ReadAddress { get; }
        IWritableAddress WriteAddress { get; }
    }
}
