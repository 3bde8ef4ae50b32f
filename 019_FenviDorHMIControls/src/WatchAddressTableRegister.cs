/*
 * Registers the watch address table services for a project. It resolves a table service and a
 * location service from IoC, attaches both to the project's WatchAddressTable and adds them to the
 * container under their interfaces.
 */
using System;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure;

namespace FenviDor.HMI.Controls
{
    public class WatchAddressTableRegister : IHmiProjectServiceRegister
    {
        #region IHmiProjectServiceRegister 成员

        public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
        {
            // All three arguments are required; a null throws before anything is resolved.
            if (serviceContainer == null)
                throw new ArgumentNullException("serviceContainer");
            if (project == null)
                throw new ArgumentNullException("project");
            if (hmiProject == null)
                throw new ArgumentNullException("hmiProject");
            var watchAddressTableService = IoC.Resolve<WatchAddressTableService>();
            // Must come before the next Attach, which builds its provider and location manager
            // from this service's WatchAddressTableInfo.
            watchAddressTableService.Attach(project.WatchAddressTable);
            var watchAddressTableLocationService = IoC.Resolve<WatchAddressTableLocationService>();
            watchAddressTableLocationService.Attach(project.WatchAddressTable, watchAddressTableService);
            serviceContainer.AddService(typeof(IWatchAddressTableService), watchAddressTableService);
            serviceContainer.AddService(typeof(IWatchAddressTableLocationService), watchAddressTableLocationService);
        }

        #endregion
    }
}
