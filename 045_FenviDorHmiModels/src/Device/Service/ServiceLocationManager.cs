namespace FenviDor.Hmi.Models.Device.Service
{
    using System;
    using System.Linq;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Device.EthernetService;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    /// <summary>
    /// Resolves a location under the service settings (DeviceLocationManager's ServiceSetting tab), as
    /// <see cref="ServiceAddressProvider"/> builds it: the service's index, then its station-number frame.
    /// </summary>
    public class ServiceLocationManager : LocationManager
    {
        private readonly IServiceModel _model;

        public ServiceLocationManager([NotNull] IServiceModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, [CanBeNull] Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();
            var service = (_model.EthernetServiceInfos ?? Enumerable.Empty<IEthernetServiceModel>()).ElementAtOrDefault(indexFrame.Index);
            if (service == null)
                return false;

            var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (nextFrame == EthernetServiceLocationTable.AddressOfStationNo)
            {
                if (!service.UseVariableAsSlaveDeviceNo)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(service.AddressOfStationNo);
                    return true;
                }
                return new AddressLocationManager(service.AddressOfStationNo).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(nextFrame);
        }
    }
}
