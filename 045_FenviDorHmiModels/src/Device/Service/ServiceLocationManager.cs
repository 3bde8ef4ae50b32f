using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Device.Service
{
    /// <summary>
    /// Resolves a location made by ServiceAddressProvider (service list frame, index, station-number
    /// frame) back to the service's station-number address.
    /// </summary>
    public class ServiceLocationManager : LocationManager
    {
        [CanBeNull]
        private readonly IServiceModel _model;

        public ServiceLocationManager([CanBeNull] IServiceModel model)
        {
            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var listFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (listFrame != EthernetServiceLocationTable.EthernetServiceInfos)
            {
                throw new NotRecognizedLocationFrameException(listFrame);
            }

            var services = _model == null || _model.EthernetServiceInfos == null
                ? new IEthernetServiceModel[0]
                : _model.EthernetServiceInfos.ToArray();
            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            if (index < 0 || index >= services.Length)
            {
                return false;
            }

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame != EthernetServiceLocationTable.AddressOfStationNo)
            {
                throw new NotRecognizedLocationFrameException(frame);
            }

            var service = services[index];
            // A service that no longer takes its slave number from a variable has no address here.
            if (!service.UseVariableAsSlaveDeviceNo || service.AddressOfStationNo == null)
            {
                return false;
            }
            if (!locatingContext.HasFrame)
            {
                getData?.Invoke(service.AddressOfStationNo);
                return true;
            }
            return new AddressLocationManager(service.AddressOfStationNo).TryGetData(locatingContext, getData);
        }
    }
}
