/*
 * Gives read access to the currently open project's context as an IHmiProject, taken from
 * FsProjectService. The constructor loads view-map services and converters once, when the provider
 * is created.
 */
using System;

using FenviDor.GraphicsDesign.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;

namespace ProjectContext
{
    /// <summary>
    /// 原始图形工程上下文提供器类
    /// </summary>
    internal partial class ProjectContextProvider : IProjectContextProvider
    {
        /// <summary>
        /// 基础构造
        /// </summary>
        public ProjectContextProvider()
        {
            LoadedViewMapServicesAndConverters();
        }

        /// <summary>
        /// 项目上下文
        /// </summary>
        public IHmiProject ProjectContext
        {
            get
            {
                // There are two failure cases, each with its own message. No open project throws
                // "not opened", and an open project whose context is null throws "context is
                // null".
                if (FsProjectService.CurrentProject != null)
                {
                    object context = FsProjectService.CurrentProject.ProjectContext;
                    if (context == null)
                    {
                        throw new InvalidOperationException("当前工程上下文为null。");
                    }
                    else
                    {
                        // The cast throws if the context is not an IHmiProject.
                        return (IHmiProject)context;
                    }
                }
                throw new InvalidOperationException("当前工程未打开。");
            }
        }
    }
}
