/*
 * Registers the device struct tag library service for an HMI project. It checks all three
 * arguments, resolves the concrete service from the IoC container, and adds that instance to the
 * project's service container under the IDeviceStructTagLibraryService interface type.
 */
using System;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备结构标签库的服务注册器。
    /// </summary>
    public  class DeviceStructTagLibraryRegister:IHmiProjectServiceRegister
    {
        public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
        {
            // Every argument is checked before anything is resolved, so a null argument throws and
            // the container is left unchanged.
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
            var deviceTagLibrarySetService = IoC.Resolve<DeviceStructTagLibraryService>();
            serviceContainer.AddService(typeof(IDeviceStructTagLibraryService), deviceTagLibrarySetService);
        }

    }
}
