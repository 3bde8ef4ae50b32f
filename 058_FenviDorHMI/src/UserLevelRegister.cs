using System;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.HMI
{
    public class UserLevelRegister : IHmiProjectServiceRegister
    {
        #region Methods

        /// <summary>
        /// Registers an IUserLevelService bound to this project's user level configuration;
        /// all three arguments are required.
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
            var service = Torvoto.Infrastructure.IoC.Resolve<UserLevelService>();
            service.Attach(project.HMIConfigInfo.UserLevelConfigInfo);
            serviceContainer.AddService(typeof(IUserLevelService), service);
        }

        #endregion
    }
}
