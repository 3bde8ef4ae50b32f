/*
 * Registers the device tag library service for an opened project. After null checks, it resolves a
 * DeviceTagLibraryService and attaches it to the project's tag library data and the shared event
 * aggregator. It then adds the service to the container under IDeviceTagLibraryService.
 */
using System;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备标签库服务注册器
    /// </summary>
    public class DeviceTagLibraryRegister : IHmiProjectServiceRegister
    {
        #region IHmiProjectServiceRegister

        public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
        {
            if (serviceContainer == null) throw new ArgumentNullException("serviceContainer");
            if (project == null) throw new ArgumentNullException("project");
            if (hmiProject == null) throw new ArgumentNullException("hmiProject");

            var service = IoC.Resolve<DeviceTagLibraryService>();
            // Attaching before AddService means the service is already bound to data when it
            // becomes reachable through the container.
            service.Attach(project.DeviceTagLibraryData, FenviDor.Fs.EventAggregator);

            serviceContainer.AddService(typeof(IDeviceTagLibraryService), service);
        }

        #endregion
    }
}
