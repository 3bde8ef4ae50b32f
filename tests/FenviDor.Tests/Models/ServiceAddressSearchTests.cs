using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// The address search and replace over the device settings' Ethernet services (045), as DeviceAddressProvider and
    /// DeviceLocationManager hand the service settings on.
    /// </summary>
    public class ServiceAddressSearchTests
    {
        private static EthernetServiceModel Service(uint station, bool variable)
        {
            var address = AddressInfoDto.GetWordAddress();
            address.MainAddress = station;
            return new EthernetServiceModel { UseVariableAsSlaveDeviceNo = variable, AddressOfStationNo = AddressModel.Load(address) };
        }

        [Fact]
        public void AServiceStationAddressIsFoundOnlyWhenVariableAndIsLocatedBackForReplace()
        {
            var model = new ServiceModel { EthernetServiceInfos = new List<EthernetServiceModel> { Service(10, false), Service(20, true) } };

            var found = new ServiceAddressProvider(model).FindAddresses(new Location(), a => true).ToList();

            var result = Assert.Single(found);
            Assert.Equal(20u, result.Address.MainAddress);
            var project = (IHmiProject)new NoProject().GetTransparentProxy();
            var located = new ServiceLocationManager(model).GetData<IWritableAddress>(new LocatingContext(result.Location, project));
            Assert.Same(model.EthernetServiceInfos[1].AddressOfStationNo, located);

            // A service switched back to a fixed slave number no longer resolves.
            model.EthernetServiceInfos[1].UseVariableAsSlaveDeviceNo = false;
            Assert.False(new ServiceLocationManager(model).TryGetData<IWritableAddress>(new LocatingContext(result.Location, project)));
        }

        /// <summary>A project nothing is asked of.</summary>
        private class NoProject : RealProxy
        {
            public NoProject() : base(typeof(IHmiProject)) { }

            public override IMessage Invoke(IMessage msg)
            {
                return new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg);
            }
        }
    }
}
