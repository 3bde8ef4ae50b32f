/*
 * Resolves a location path inside media player normal settings. It dequeues one identity frame
 * that names the path, control or status address. If no frames remain, that address, wrapped in
 * NewAddressToWriteableAddressAdapter, is the target: it is passed to getData and the method
 * returns true. If frames remain, they go to AddressLocationManager over the same wrapped address.
 * The status address resolves only while UseStatus is on and the address exists. An unknown frame
 * throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerNormalLocationManager : LocationManager
    {
        private readonly IMediaPlayerNormalModel _model;

        public MediaPlayerNormalLocationManager([NotNull] IMediaPlayerNormalModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            // This frame selects which of the three addresses the rest of the path refers to.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == MediaPlayerLocationTable.PathAddress)
            {
                // With no frames left, the address itself is the target; getData is optional, and
                // the true result alone reports that the location exists.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(this._model.PathAddress));
                    return true;
                }
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(this._model.PathAddress)).TryGetData(locatingContext, getData);
            }
            if (frame == MediaPlayerLocationTable.ControlAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(this._model.ControlAddress));
                    return true;
                }
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(this._model.ControlAddress)).TryGetData(locatingContext, getData);
            }
            if (frame == MediaPlayerLocationTable.StatusAddress)
            {
                // Reports not found without reading further frames when status is disabled or no
                // status address is set.
                if (!this._model.UseStatus || this._model.StatusAddress == null)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(this._model.StatusAddress));
                    return true;
                }
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(this._model.StatusAddress)).TryGetData(locatingContext, getData);
            }
            // Reached only for a frame that is none of the three address entries.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
