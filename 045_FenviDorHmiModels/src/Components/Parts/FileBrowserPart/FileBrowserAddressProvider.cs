/*
 * Exposes a file browser model's addresses for listing, search and replace by delegating to two
 * sub-providers, one over the display settings and one over the normal info. Listing and search
 * visit display settings first, then normal info, lazily as the caller enumerates; replacement
 * resolves its target through a location manager built over the same model.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    class FileBrowserAddressProvider : IComponentAddressProvider
    {
        private readonly IFileBrowserModel _model;

        public FileBrowserAddressProvider([Torvoto.Annotations.NotNull]IFileBrowserModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            foreach (var address in new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses())
            {
                yield return address;
            }

            foreach (var address in new FileBrowserNoramlAddressProvider(_model.NormalInfo).GetAddresses())
            {
                yield return address;
            }
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            // A non-empty unique id ends the search with no results; null or Guid.Empty searches
            // the whole model.
            if (UniqueId.HasValue && UniqueId != Guid.Empty) yield break;

            // Each sub-search gets the parent location extended by its section's table entry, so
            // results point into that section.
            foreach (var result in new DisplayConditionAddressProvider(_model.DisplaySettings)
                    .FindAddresses(options, parentLocation.AppendNew(FileBrowserLocationTable.DisplaySettings)))
            {
                yield return result;
            }
            
            foreach (var result in new FileBrowserNoramlAddressProvider(_model.NormalInfo)
                    .FindAddresses(options, parentLocation.AppendNew(FileBrowserLocationTable.NormalInfo)))
            {
                yield return result;
            }
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context selects the writable address inside the model; options.Replace
            // produces the returned address.
            return options.Replace(new FileBrowserLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Lookup by unique id throws for every input.
            throw new NotSupportedException();
        }
    }
}
