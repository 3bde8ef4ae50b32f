/*
 * Exposes a media player model's addresses by delegating to two sub-providers: normal settings
 * first, then display-condition settings. Each call builds fresh sub-providers over the model's
 * current settings, and enumeration is lazy. Search adds a per-section segment to the parent
 * location, so each result's path names its section. Replacement finds its target through a
 * location manager built over the same model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerAddressProvider : IComponentAddressProvider
    {
        private readonly IMediaPlayerModel _model;

        public MediaPlayerAddressProvider([NotNull] IMediaPlayerModel model)
        {
            // Rejecting null here keeps every later member free of null checks on the model.
            if (model is null) throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            foreach (var address in new MediaPlayerNormalAddressProvider(_model.NormalSettings).GetAddresses())
                yield return address;

            foreach (var address in new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses())
                yield return address;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,
            Guid? UniqueId)
        {
            // Any non-empty id ends the search with no results, while null and Guid.Empty search
            // both sections.
            if (UniqueId != null && UniqueId != Guid.Empty)
                yield break;

            foreach (var address in new MediaPlayerNormalAddressProvider(_model.NormalSettings).FindAddresses(
                options,
                parentLocation.AppendNew(MediaPlayerLocationTable.NormalSettings)))
                yield return address;

            foreach (var address in new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
                parentLocation.AppendNew(MediaPlayerLocationTable.DisplaySettings)))
                yield return address;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // GetData resolves the writable address at the context's location, and options.Replace
            // derives the new address from it.
            return options.Replace(new MediaPlayerLocationManager(_model)
                .GetData<IWritableAddress>(locatingContext));
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // This throws whatever id is passed, so callers must not use it.
            throw new NotSupportedException();
        }
    }
}
