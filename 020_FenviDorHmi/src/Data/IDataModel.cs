using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Data
{
    /// <summary>
    /// A value given either as a constant string or as a variable address, typed by Type.
    /// </summary>
    public interface IDataModel
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        NumberType Type { get; }

        /// <summary>
        /// 常数值
        /// </summary>
        string Constant { get; }

        /// <summary>
        /// 变量值
        /// </summary>
        IWritableAddress Variable { get; }
    }
}
