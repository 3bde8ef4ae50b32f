/*
 * Registers the user permission service for an HMI project: it resolves a UserPermissionService
 * from the IoC container, attaches it to the project's user permission configuration, and adds it
 * to the service container under IUserPermissionService.
 */
using System;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.HMI
{
    public class UserPermissionRegister : IHmiProjectServiceRegister
    {
        #region Methods

        /// <summary>
        /// Any null argument throws ArgumentNullException before anything is resolved or
        /// registered.
        /// </summary>
        public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException("serviceContainer");
            }
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (hmiProject == null)
            {
                throw new ArgumentNullException("hmiProject");
            }
            var service = Torvoto.Infrastructure.IoC.Resolve<UserPermissionService>();
            service.Attach(project.HMIConfigInfo.UserPermissionConfigInfo);
            serviceContainer.AddService(typeof(IUserPermissionService), service);
        }

        #endregion
    }
}
