/*
 * Exposes the addresses held by a media player's normal settings so they can be listed, searched
 * and replaced. The control and path addresses are always included, and the status address only
 * when the model's UseStatus flag is set. Each search result is tagged with the parent location
 * plus an identity frame naming that address. Replacement finds its target through the
 * normal-settings location manager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerNormalAddressProvider : AddressProvider
    {
        private readonly IMediaPlayerNormalModel _model;

        public MediaPlayerNormalAddressProvider([NotNull] IMediaPlayerNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// This is a lazy iterator, so the model's properties, UseStatus included, are read during
        /// enumeration rather than when the method is called.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            yield return new NewAddressToWriteableAddressAdapter(_model.ControlAddress);
            yield return new NewAddressToWriteableAddressAdapter(_model.PathAddress);
            if (_model.UseStatus)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.StatusAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // The search order here is path, control, status, which differs from the control-first
            // order of GetAddresses.
            foreach (var searchResult in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.PathAddress), parentLocation.AppendNew(MediaPlayerLocationTable.PathAddress), filter))
            {
                yield return searchResult;
            }
            foreach (var searchResult in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ControlAddress), parentLocation.AppendNew(MediaPlayerLocationTable.ControlAddress), filter))
            {
                yield return searchResult;
            }
            if (_model.UseStatus)
            {
                foreach (var searchResult in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.StatusAddress), parentLocation.AppendNew(MediaPlayerLocationTable.StatusAddress), filter))
                {
                    yield return searchResult;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager turns the locating context into the targeted writable address,
            // and the options build the replacement that is returned.
            return options.Replace(new MediaPlayerNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
