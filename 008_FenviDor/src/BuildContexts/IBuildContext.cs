using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Workbench;
using BuildServices;

namespace BuildContexts
{
    /// <summary>
    /// 构建上下文。
    /// </summary>
    internal interface IBuildContext
    {
        /// <summary>
        /// 构建用的服务。
        /// </summary>
        [NotNull]
        HmiServiceContainer Services { get; }

        /// <summary>
        /// 输出一条构建消息。
        /// </summary>
        /// <param name="message">消息。</param>
        void LogMessage(string message);

        /// <summary>
        /// 报告一个构建错误。
        /// </summary>
        /// <param name="errorType">错误类型。</param>
        /// <param name="description">错误描述。</param>
        /// <param name="location">错误位置。</param>
        void ReportError(ErrorType errorType, [NotNull] string description, [NotNull] Location location);

        /// <summary>
        /// 当前构建的窗口；构建工程级的段时为空。
        /// </summary>
        System.Guid CurrentWindow { get; set; }

        /// <summary>
        /// 当前构建项的类别，构建消息按它归类。
        /// </summary>
        FenviDor.Hmi.Services.BuildItemType CurrentItemKind { get; set; }

        /// <summary>
        /// 当前构建的子处理器序号；构建主处理器时为 null。
        /// </summary>
        int? CurrentSubCPUIndex { get; set; }

        /// <summary>
        /// 工程文件所在的目录。
        /// </summary>
        Torvoto.DirectoryName ProjectDirectory { get; }

        Torvoto.DirectoryName GetProjectDirectory();

        Torvoto.FileName GetProjectFile();

        Torvoto.Services.ILoggingService Logger();

        void ReportMessage(string message);
    }
}
