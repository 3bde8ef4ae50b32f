namespace FenviDor.Hmi.Components.Graphicses.Table.Normal
{
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     定义表格的普通设定的接口。
    /// </summary>
    public interface ITableNormalModel
    {
        /// <summary>
        ///     获取一个值，确定表格在运行界面中能否选中。
        /// </summary>
        /// <value>
        ///   <c>true</c> 表示可以选中；<c>false</c> 表示不能。
        /// </value>
        bool CanSelected { get; }

        /// <summary>
        ///     获取控制表格单元数据的地址。
        /// </summary>
        IWritableAddress UnitAddressInfo { get; }

        /// <summary>
        /// Both sizes are kept as free-form strings; the format is decided by whoever parses them.
        /// </summary>
        string CustomColumnWidths { get; set; }

        string CustomRowHeights { get; set; }
    }
}
