/*
 * Registers the variable tag library service with a project's service container so it can be found
 * through IVariableTagLibraryService.
 */
namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Services;
    using FenviDor.Project;

    /// <summary>
    /// VariableTag注册类
    /// </summary>
    public class VariableTagLibraryRegister : IHmiProjectServiceRegister
    {
        #region IHmiProjectServiceRegister members

        /// <summary>
        /// 注册的服务
        /// </summary>
        /// <param name="serviceContainer">服务容器</param>
        /// <param name="project">工程</param>
        /// <param name="hmiProject">组态工程</param>
        public void Register(FsServiceContainer serviceContainer, FsProject project, Hmi.Project.IHmiProject hmiProject)
        {
            // All three arguments must be non-null or ArgumentNullException is thrown; only
            // serviceContainer is used after these checks.
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            if (hmiProject == null)
            {
                throw new ArgumentNullException(nameof(hmiProject));
            }

            // The instance comes from the IoC container and is registered under the interface
            // type, not its concrete type.
            var service = IoC.Resolve<VariableTagLibraryService>();
            serviceContainer.AddService(typeof(IVariableTagLibraryService), service);
        }

        #endregion
    }
}
