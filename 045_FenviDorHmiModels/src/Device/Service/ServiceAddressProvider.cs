namespace FenviDor.Hmi.Models.Device.Service
{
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

    /// <summary>
    /// The addresses of the service settings (DeviceAddressProvider's ServiceSetting tab): each Ethernet service's
    /// station-number address while it takes its slave number from a variable. A result's location is the service's
    /// index in the list, then <see cref="EthernetServiceLocationTable.AddressOfStationNo"/>.
    /// </summary>
    public class ServiceAddressProvider : AddressProvider
    {
        private readonly IServiceModel _model;

        public ServiceAddressProvider([NotNull] IServiceModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        private IEnumerable<IEthernetServiceModel> Services
        {
            get { return _model.EthernetServiceInfos ?? Enumerable.Empty<IEthernetServiceModel>(); }
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            return Services.Where(s => s.UseVariableAsSlaveDeviceNo).Select(s => s.AddressOfStationNo).ToList();
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            var index = 0;
            foreach (var service in Services)
            {
                if (service.UseVariableAsSlaveDeviceNo)
                {
                    var location = parentLocation.AppendNew(EthernetConnectionLocationTable.GetIndexLocationFrame(index))
                        .AppendNew(EthernetServiceLocationTable.AddressOfStationNo);
                    result.AddRange(AddressUtils.FindAddress(service.AddressOfStationNo, location, filter));
                }
                index++;
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            return options.Replace(new ServiceLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
