/*
 * Gathers and searches the writable addresses of a canvas component by handing each of its three
 * parts (normal info, dynamic graph and display settings with condition) to that part's own
 * address provider. GetAddresses and FindAddress visit the parts in the same order. FindAddress
 * extends the parent location with the matching tab frame from CanvasComponentLocationTable, so
 * every result points into the right tab. ReplaceAddress instead walks a locating context through
 * CanvasComponentLocationManager to the one address it names, and lets the options perform the
 * replacement.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using ResultPair = System.Collections.Generic.IEnumerable<FenviDor.Hmi.Address.IWritableAddress>;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart
{
    public class CanvasComponentAddressProvider : IComponentAddressProvider
    {
        private readonly ICanvasComponentModel _model;

        public CanvasComponentAddressProvider([NotNull] ICanvasComponentModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public ResultPair GetAddresses()
        {
            // The list is filled part by part, so callers see normal-info addresses first, then
            // dynamic graph addresses, then display-settings addresses.
            List<IWritableAddress> returnAddresses = new List<IWritableAddress>();
            returnAddresses.AddRange(new CanvasNormalInfoAddressProvider(_model.NormalInfo).GetAddresses());
            returnAddresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            returnAddresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return returnAddresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool isSamePartModel = false;
            List<AddressSearchResult> searchResults = new List<AddressSearchResult>();
            // Searching only goes on when UniqueId is null or Guid.Empty. Any other value returns
            // the empty list, whether it differs from the model's id or equals it.
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                var tempUid = _model.UniqueId;
                if (tempUid != UniqueId)
                {
                    return searchResults;
                }
                isSamePartModel = true;
            }
            if (isSamePartModel)
            {
                return searchResults;
            }
            searchResults.AddRange(new CanvasNormalInfoAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(CanvasComponentLocationTable.NormalInfo)));

            searchResults.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(CanvasComponentLocationTable.DynamicGraphInfo)));

            searchResults.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(CanvasComponentLocationTable.DisplaySetting)));
            return searchResults;
        }
        public IAddress ReplaceAddress(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager consumes the frames of locatingContext to reach one address. A
            // tab frame it does not recognize surfaces from it as
            // NotRecognizedLocationFrameException.
            return options.Replace(
                new CanvasComponentLocationManager(_model).GetData<IWritableAddress>(
                    locatingContext));
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Lookup by unique id is not offered for canvases, and every call throws.
            throw new NotSupportedException();
        }
    }
}
