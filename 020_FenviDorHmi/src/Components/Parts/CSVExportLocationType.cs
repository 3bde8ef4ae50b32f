namespace FenviDor.Hmi.Components.Parts
{
    /// <summary>
    ///     CSV 导出位置类型。
    /// </summary>
    public enum CSVExportLocationType
    {
        /// <summary>
        /// The numeric values may be persisted; keep them stable.
        /// </summary>
        ExportLocation = 0,
        RegisterLocation = 1
    }
}
