/*
 * Registers the window service for an HMI project. After checking the three arguments, it resolves
 * a WindowService from the IoC container, attaches it to the HMI project and adds it to the
 * project's service container.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using System;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// HmiWindow服务注册类
    /// </summary>
    public class WindowServiceRegister : IHmiProjectServiceRegister
    {
        #region Implementation of IHmiProjectServiceRegister

        /// <summary>
        /// Register Project Services
        /// </summary>
        /// <param name="serviceContainer">Services container</param>
        /// <param name="project">project</param>
        /// <param name="hmiProject">hmi project</param>
        /// <exception cref="System.ArgumentNullException">
        /// serviceContainer == null
        /// or
        /// project == null
        /// or
        /// hmiProject == null
        /// </exception>
        public void Register(FsServiceContainer serviceContainer, FsProject project, FenviDor.Hmi.Project.IHmiProject hmiProject)
        {
            if (serviceContainer == null)
                throw new ArgumentNullException("serviceContainer");

            if (project == null)
                throw new ArgumentNullException("project");

            if (hmiProject == null)
                throw new ArgumentNullException("hmiProject");


            var projectService = Torvoto.Infrastructure.IoC.Resolve<WindowService>();
            // Attach runs before registration, so lookups through the container get an instance
            // already tied to hmiProject.
            projectService.Attach(hmiProject);
            // The same instance is added under both interfaces, so readers through
            // IHmiWindowService and editors through IEditableHmiWindowService share one service.
            serviceContainer.AddService(typeof(IHmiWindowService), projectService);
            serviceContainer.AddService(typeof(IEditableHmiWindowService), projectService);
        }

        #endregion
    }
}
