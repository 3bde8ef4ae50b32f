/*
 * Holds the file manager's trigger address, its trigger type and auto-reset. It also holds a
 * switch for taking the file name from an address, and a format string.
 */
namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    using Address;

    /// <summary>
    ///     表示历史数据文件管理器组件的控制设定的接口。
    /// </summary>
    public interface IFileManagerSetting
    {
        INewAddress TriggerAddress { get; }

        TriggerType TriggerType { get; }

        bool IsAutoReset { get; }

        bool UseVariableFileName { get; }

        INewAddress FileNameAddress { get; }

        string FileFormatStr { get; }
    }
}
