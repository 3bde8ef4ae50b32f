/*
 * Registers an OPCUANodeService, resolved from the IoC container, as the IOPCUANodeService of an
 * HMI project's service container, after checking that all three arguments are non-null.
 */
using Torvoto.Infrastructure;
using FenviDor.Project;
using System;

namespace FenviDor.HMI.Controls
{
    public class OPCUANodeRegister : IHmiProjectServiceRegister
    {
        #region IHmiProjectServiceRegister Members

        /// <summary>
        /// 注册上位机模块中所需要的服务
        /// </summary>
        public void Register(FenviDor.Hmi.Services.FsServiceContainer serviceContainer, FenviDor.Project.FsProject project, FenviDor.Hmi.Project.IHmiProject hmiProject)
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
            // Only serviceContainer is used after the checks; project and hmiProject are required
            // but not otherwise read.
            var opcuaNodeService = IoC.Resolve<OPCUANodeService>();
            serviceContainer.AddService(typeof(FenviDor.Hmi.OPCUA.IOPCUANodeService), opcuaNodeService);
        }

        #endregion IHmiProjectServiceRegister Members
    }
}
