namespace FenviDor.Hmi.Components.Parts
{
    using System.ComponentModel;

    /// <summary>
    ///     表示历史数据文件的保存形式的枚举。
    /// </summary>
    [TypeConverter(typeof(HistoryDataSaveMethodConverter))]
    public enum HistoryDataSaveMethod
    {
        /// <summary>
        /// 当天保存形式。
        /// </summary>
        EveryDay = 0,

        /// <summary>
        /// 单一文件形式（覆盖式模式）。
        /// </summary>
        SingleFile = 1,

        Custom = 2,
        // Written by 017's DbOperationInfo: a new export of a database operation saves on its own.
        Auto = 3,
        AppendCSVFile = 4,
        // Written by 018's G-code editor's save-as settings as a new element's save method.
        Once = 5,
        // Read by 008's ExportSettingsBuilder: the export overwrites its file (code 0) or adds to it (code 1).
        Overwrite,
        Additional,
        // Read by 008's G-code editor build: each save renames the earlier file.
        EveryTime_RenameHistory
    }
}
