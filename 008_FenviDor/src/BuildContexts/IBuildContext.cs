using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Workbench;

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
        ServiceContainer Services { get; }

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
    }
}
