/*
 * Exposes one register's properties as read-only values: its address kind, data and number types,
 * bit position, length and offset, and locked, enabled, read-only and inverted states.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Address;

namespace RegisterProperties
{
    interface IRegisterInfo
    {
        AddressType AddressType { get; }
        DataType? DataType { get; }
        bool IsLocked { get; }
        uint Length { get; }
        bool IsFlagSet { get; }
        bool IsEnabled { get; }
        bool IsReadOnly { get; }
        MultiBitCombineDataType? MultiBitType { get; }
        int? BitIndex { get; }
        bool IsInverted { get; }
        int Offset { get; }
        NumberType NumberType { get; }
    }
}
