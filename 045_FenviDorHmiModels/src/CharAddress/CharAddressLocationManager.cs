/*
 * Resolves a location path inside a char-address model. The first frame must be the AddressInfo
 * frame. If no frames follow it, the model's address is handed back; otherwise the remaining path
 * goes to an address-level location manager.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Models.CharAddress
{
    public class CharAddressLocationManager : LocationManager
    {
        private readonly ICharAddressModel _model;

        public CharAddressLocationManager([Torvoto.Annotations.NotNull] ICharAddressModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The frame is taken off the context, so HasFrame then reports only frames below the
            // address. Any frame other than AddressInfo ends in
            // NotRecognizedLocationFrameException.
            var currentFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (currentFrame == CharAddressLocationTable.AddressInfo)
            {
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(_model.AddressInfo);
                    return true;
                }
                return new AddressLocationManager(_model.AddressInfo).TryGetData(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(currentFrame);
        }
    }
}
