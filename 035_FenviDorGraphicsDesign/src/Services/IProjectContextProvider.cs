/*
 * Supplies the current project context, never null: with no project loaded a dummy context stands
 * in.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Project;

namespace FenviDor.GraphicsDesign.Services
{
    /// <summary>
    /// 工程环境的服务提供者.
    /// </summary>
    public interface IProjectContextProvider
    {
        /// <summary>
        /// 获取当前的工程上下文,如果没有加载任何工程,则返回DummyProjectContext.
        /// </summary>
        [NotNull]
        IHmiProject ProjectContext
        {
            get;
        }
    }
}
