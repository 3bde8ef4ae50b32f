/*
 * Lists and searches the addresses on a canvas component's normal tab: the pen address, plus the
 * trigger address when trigger refresh is on. Search results carry the PenAddress and
 * TriggerAddress frames. CanvasNormalInfoLocationManager decodes these frames when
 * ReplaceAddressCore asks it for the address at a location.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers
{
    public class CanvasNormalInfoAddressProvider : AddressProvider
    {
        private readonly ICanvasComponentNormalModel _model;

        public CanvasNormalInfoAddressProvider([NotNull] ICanvasComponentNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // This is an iterator, so nothing runs until enumeration and IsTriggerRefresh is read
            // at that time. The pen address always comes first.
            yield return _model.Address;
            if (_model.IsTriggerRefresh)
            {
                yield return _model.TriggerAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> results = new List<AddressSearchResult>();
            results.AddRange(AddressUtils.FindAddress(_model.Address, parentLocation.AppendNew(CanvasComponentLocationTable.PenAddress), filter));
            // The trigger address is searched only when it passes the filter and trigger refresh
            // is enabled. Otherwise it is left out even if it matches.
            if (filter(_model.TriggerAddress))
            {
                if (_model.IsTriggerRefresh)
                {
                    results.AddRange(AddressUtils.FindAddress(_model.TriggerAddress, parentLocation.AppendNew(CanvasComponentLocationTable.TriggerAddress), filter));
                }
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new CanvasNormalInfoLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
