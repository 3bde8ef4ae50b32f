using System;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.AddressLabel
{
    /// <summary>
    /// Resolves a location path (label id, then AddressLabelLocationTable.Address, then frames
    /// inside the address) into the label's address. A label that is no longer there is not found.
    /// </summary>
    public class AddressLabelLocationManager : Models.Locating.LocationManager
    {
        private readonly IReadonlyAddressLabelService _addressLabelService;

        public AddressLabelLocationManager([NotNull] IReadonlyAddressLabelService addressLabelService)
        {
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }
            var labelFrame = locatingContext.Dequeue<GuidIdentityLocationFrame>();
            var label = _addressLabelService.Labels.TryGetValue(labelFrame.Id);
            if (label == null)
            {
                return false;
            }
            // A path ending at the label finds the label itself.
            if (!locatingContext.HasFrame)
            {
                getData?.Invoke(label);
                return true;
            }
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame != AddressLabelLocationTable.Address)
            {
                throw new NotRecognizedLocationFrameException(frame);
            }
            if (!locatingContext.HasFrame)
            {
                getData?.Invoke(label.Address);
                return true;
            }
            return new AddressLocationManager(label.Address).TryGetData(locatingContext, getData);
        }
    }
}
