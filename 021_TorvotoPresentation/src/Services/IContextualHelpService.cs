namespace Torvoto.Presentation.Services
{
    /// <summary>
    /// 提供上下文帮助服务的方法，使能通过操作上下文帮助文件来显示特定的帮助文档。
    /// <remarks>
    /// 具体的实现应该提供一个可配置的上下文帮助文件（Help System Config File）。
    /// 该文件将上下文键（可以为<see cref="Torvoto.Presentation.ViewKey"/>）映射到上下文帮助文件名。
    /// </remarks>
    /// </summary>
    public interface IContextualHelpService
    {
        /// <summary>
        /// 使用指定的上下文标识显示本地帮助文档。
        /// </summary>
        /// <param name="contextKey">上下文标识，关联需要显示的文档。</param>
        void ShowLocalHelp(string contextKey);

        /// <summary>
        /// 显示本地帮助的目录。
        /// </summary>
        void ShowLocalHelp();
    }
}
