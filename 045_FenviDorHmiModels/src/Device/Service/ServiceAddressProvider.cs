using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Device.Service
{
    /// <summary>
    /// Exposes the station-number addresses of the HMI's Ethernet services (those that take the
    /// slave number from a variable) for listing, search and replace. A project with no service
    /// settings holds no addresses here.
    /// </summary>
    public class ServiceAddressProvider : AddressProvider
    {
        [CanBeNull]
        private readonly IServiceModel _model;

        public ServiceAddressProvider([CanBeNull] IServiceModel model)
        {
            _model = model;
        }

        private List<IEthernetServiceModel> Services
        {
            get
            {
                return _model == null || _model.EthernetServiceInfos == null
                    ? new List<IEthernetServiceModel>()
                    : _model.EthernetServiceInfos.ToList();
            }
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            return Services.Where(t => t.UseVariableAsSlaveDeviceNo && t.AddressOfStationNo != null)
                           .Select(t => t.AddressOfStationNo)
                           .ToList();
        }

        /// <summary>
        /// Each result lies under the service list frame, the service's index and the
        /// station-number frame; ServiceLocationManager reads them back in that order.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            var services = Services;
            var listLocation = parentLocation.AppendNew(EthernetServiceLocationTable.EthernetServiceInfos);
            for (int i = 0; i < services.Count; i++)
            {
                if (services[i].UseVariableAsSlaveDeviceNo && services[i].AddressOfStationNo != null)
                {
                    var location = listLocation.AppendNew(EthernetConnectionLocationTable.GetIndexLocationFrame(i))
                                               .AppendNew(EthernetServiceLocationTable.AddressOfStationNo);
                    result.AddRange(AddressUtils.FindAddress(services[i].AddressOfStationNo, location, filter));
                }
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            return options.Replace(new ServiceLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
