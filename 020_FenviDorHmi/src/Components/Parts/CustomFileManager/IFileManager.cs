/*
 * Pairs a use switch with the history data file manager's control settings.
 */
namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     表示历史数据文件管理器组件的接口。
    /// </summary>
    public interface IFileManager
    {
        bool UseFileManager { get; }

        IFileManagerSetting FileManagerSetting { get; }
    }
}
