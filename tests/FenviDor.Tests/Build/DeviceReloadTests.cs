using System;
using System.Collections.Generic;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using HmiDeviceServices;
using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A project's devices loaded a second time into the same registry (008 DeviceRegistry).
    /// </summary>
    public class DeviceReloadTests
    {
        [Fact]
        public void AProjectsDevicesLoadAgainIntoTheSameRegistry()
        {
            var project = new HMIProjectModel
            {
                DeviceId = Guid.NewGuid(),
                LocalConnectionInfo = LocalConnectionModel.Load(new LocalConnectionInfoDto { Ports = new List<PortInfoDto>() }),
                EthernetConnectionInfo = EthernetConnectionModel.Load(new EthernetConnectionInfoDto
                {
                    EthernetHMIInfos = new List<EthernetHMIInfoDto>(),
                    EthernetPLCInfos = new List<EthernetPLCInfoDto>(),
                    InternetPLCInfos = new List<InternetPLCInfoDto>()
                }),
                ServiceInfo = new ServiceModel { EthernetServiceInfos = new List<EthernetServiceModel>() }
            };
            var registry = new DeviceRegistry(Fake.Of<IDeviceConfigurationService>(), Fake.Of<IStringParser>());

            registry.Load(project, Fake.Of<IReadonlyFormulaService>());
            registry.Load(project, Fake.Of<IReadonlyFormulaService>());

            Assert.Equal((ushort)0, registry.GetRemoteId(project.DeviceId));
        }
    }
}
