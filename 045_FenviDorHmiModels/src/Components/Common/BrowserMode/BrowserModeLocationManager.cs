/*
 * Resolves a location path inside a browse-mode model. The first identity frame selects the page
 * or hidden address. If no frames remain, that address object is handed to the callback. Otherwise
 * the remaining frames are resolved by an AddressLocationManager over the wrapped address. A
 * disabled address yields false. A frame that names neither address throws
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    public class BrowserModeLocationManager : LocationManager
    {
        private readonly IBrowseMode _model;

        public BrowserModeLocationManager(IBrowseMode model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            // Dequeue consumes the first frame, so HasFrame below reports only the frames that
            // follow it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == BrowseModeLocationTable.PageAddress)
            {
                if (_model.UsePageReg)
                {
                    // No frames left means the path ends at the address itself, so the callback
                    // (if any) receives the raw address model.
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.PageAddress);
                        return true;
                    }
                    return new AddressLocationManager(
                        new NewAddressToWriteableAddressAdapter(_model.PageAddress)).TryGetData(
                        locatingContext, getData);
                }

                // A path to the page address fails while UsePageReg is off, even if an address
                // object exists.
                return false;
            }

            if (frame == BrowseModeLocationTable.HiddenAddress)
            {
                if (_model.UseHiddenReg)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.HiddenAddress);
                        return true;
                    }
                    return new AddressLocationManager(
                        new NewAddressToWriteableAddressAdapter(_model.HiddenAddress)).TryGetData(
                        locatingContext, getData);
                }

                return false;
            }

            // A frame naming neither address is treated as an error rather than a miss, unlike a
            // disabled address.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
