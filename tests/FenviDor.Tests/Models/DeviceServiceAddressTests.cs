using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// The address search over a project's device settings (045): an Ethernet service that takes its slave number
    /// from a variable is found under the service settings, and its location leads back to that address.
    /// </summary>
    public class DeviceServiceAddressTests
    {
        private static HMIProjectModel Project(params EthernetServiceModel[] services)
        {
            return new HMIProjectModel
            {
                LocalConnectionInfo = LocalConnectionModel.Load(new LocalConnectionInfoDto { Ports = new List<PortInfoDto>() }),
                EthernetConnectionInfo = EthernetConnectionModel.Load(new EthernetConnectionInfoDto
                {
                    EthernetHMIInfos = new List<EthernetHMIInfoDto>(),
                    EthernetPLCInfos = new List<EthernetPLCInfoDto>(),
                    InternetPLCInfos = new List<InternetPLCInfoDto>()
                }),
                ServiceInfo = new ServiceModel { EthernetServiceInfos = services.ToList() }
            };
        }

        private static EthernetServiceModel Service(bool fromVariable, uint main)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = Guid.NewGuid();
            dto.MainAddress = main;
            return new EthernetServiceModel { UseVariableAsSlaveDeviceNo = fromVariable, AddressOfStationNo = AddressModel.Load(dto) };
        }

        [Fact]
        public void AServiceStationNumberIsFoundAndItsLocationLeadsBackToIt()
        {
            var fixedNumber = Service(false, 10);
            var fromVariable = Service(true, 20);
            var project = Project(fixedNumber, fromVariable);

            var found = new DeviceAddressProvider(project).FindAddresses(new Location(), a => true).ToList();

            var result = Assert.Single(found);
            Assert.Same(fromVariable.AddressOfStationNo, result.Address);
            Assert.Same(fromVariable.AddressOfStationNo, Assert.Single(new DeviceAddressProvider(project).GetAddresses()));
            var hmiProject = Fake.Of<IHmiProject>();
            Assert.Same(fromVariable.AddressOfStationNo,
                new DeviceLocationManager(project).GetData<IWritableAddress>(new LocatingContext(result.Location, hmiProject)));

            // Once the service no longer reads its number from a variable, the old location finds nothing.
            fromVariable.UseVariableAsSlaveDeviceNo = false;
            Assert.False(new DeviceLocationManager(project).TryGetData<IWritableAddress>(new LocatingContext(result.Location, hmiProject)));
        }
    }
}
