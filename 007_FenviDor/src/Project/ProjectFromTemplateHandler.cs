/*
 * Retargets the device addresses in a project just created from a template to the devices of the
 * new project. The constructor takes the new HMI device id as the local device. It takes the first
 * Internet PLC, or Guid.Empty when there is none, as the default device. Handle then loads every
 * window in the project directory, rewrites each address that names a device, and saves only the
 * windows it touched.
 */
using Torvoto.Annotations;
using DirectoryName = Torvoto.DirectoryName;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.HMIWizard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Project
{
    class ProjectFromTemplateHandler
    {
        private readonly DirectoryName _projectDirectory;
        private readonly List<Guid> _newCommunicationDeviceIds = new List<Guid>();
        private readonly Guid _newLocalDeviceId;
        private readonly Guid _defaultInternetDeviceId;
        private readonly IComponentAddressProviderFactory _componentAddressProviderFactory;

        public ProjectFromTemplateHandler([NotNull] DirectoryName projectDirectory, HMIProjectInfo projectInfo, [NotNull] IComponentAddressProviderFactory componentAddressProviderFactory)
        {
            _projectDirectory = projectDirectory ?? throw new ArgumentNullException("projectDirectory");
            _componentAddressProviderFactory = componentAddressProviderFactory ?? throw new ArgumentNullException("componentAddressProviderFactory");
            _newLocalDeviceId = projectInfo.DeviceId;

            foreach (var portInfo in projectInfo.LocalConnectionInfo.PortInfos.Where(t => t.IsUsed))
            {
                _newCommunicationDeviceIds.Add(portInfo.DeviceId);
            }

            foreach (var ethernetHmiInfo in projectInfo.EthernetConnectionInfo.EthernetHMIInfos)
            {
                _newCommunicationDeviceIds.Add(ethernetHmiInfo.DeviceId);
            }

            foreach (var ethernetPlcInfo in projectInfo.EthernetConnectionInfo.EthernetPLCInfos)
            {
                _newCommunicationDeviceIds.Add(ethernetPlcInfo.DeviceId);
            }

            foreach (var internetPlcInfo in projectInfo.EthernetConnectionInfo.InternetPLCInfos)
            {
                _newCommunicationDeviceIds.Add(internetPlcInfo.DeviceId);
            }

            // Falls back to Guid.Empty when no Internet PLC is configured, in which case Handle
            // sets the non-local addresses to Guid.Empty.
            var defInternetPlc = projectInfo.EthernetConnectionInfo.InternetPLCInfos.ToList();
            if (defInternetPlc != null)
            {
                var id = defInternetPlc.FirstOrDefault();
                if (id != null)
                {
                    _defaultInternetDeviceId = id.DeviceId;
                }
                else
                {
                    _defaultInternetDeviceId = Guid.Empty;
                }
            }
            else
            {
                _defaultInternetDeviceId = Guid.Empty;
            }
        }

        public void Handle()
        {
            // ToList loads all windows up front, before any of them is changed or saved.
            var windowModels = HmiWindowModel.ParallelLoadWindows(_projectDirectory).ToList();

            foreach (var windowModel in windowModels)
            {
                var changed = false;
                var addressAware = _componentAddressProviderFactory.Create(windowModel);
                var addresses = addressAware.GetAddresses();
                foreach (var address in addresses)
                {
                    // Addresses without a device keep their value and do not by themselves cause
                    // the window to be saved.
                    if (address.DeviceId.IsEmpty())
                    {
                        continue;
                    }
                    // Set for every address that has a device, even when the new id equals the old
                    // one, so such a window is saved anyway.
                    changed = true;

                    var registerId = AddressHelper.GetRealRegisterId(address.RegisterId);

                    //当内部寄存器时，根据HMI型号设置DeviceId
                    if (registerId > 250 && registerId < 258)
                    {
                        address.DeviceId = _newLocalDeviceId;
                    }
                    else
                    {
                        address.DeviceId = _defaultInternetDeviceId;
                    }
                }

                if (changed)
                {
                    windowModel.Save();
                }
            }
        }
    }
}
