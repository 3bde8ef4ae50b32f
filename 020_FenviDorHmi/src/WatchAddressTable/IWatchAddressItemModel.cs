/*
 * One row of the watch table: a name, the writable address to watch, its display data types and a
 * Unicode flag.
 */
namespace FenviDor.Hmi.WatchAddressTable
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWatchAddressItemModel
    {
        string Name { get; }

        [NotNull]
        IWritableAddress AddressInfo { get; }

        NumericCharDataType DataType { get; }

        /// <summary>
        /// 过期字段: 整数位数
        /// </summary>
        byte IntegerValue { get; }

        /// <summary>
        /// 过期字段: 小数位数 
        /// </summary>
        byte DecimalValue { get; }

        /// <summary>
        /// 过期字段: 显示正号开关
        /// </summary>
        bool IsShowPlus { get; }

        /// <summary>
        /// 过期字段: 显示前导0开关
        /// </summary>
        bool IsShowBeforeZero { get; }

        /// <summary>
        /// NewDataType uses WatchAddressDataType, whose values run from BCD16 at 0 to String at 12.
        /// It sits alongside the older digit and sign fields above.
        /// </summary>
        WatchAddressDataType NewDataType { get; }

        bool IsUnicode { get; }
    }
}
