/*
 * Combines address access over a collection of macros by handing each macro to a
 * MacroAddressProvider. Listing and searching both build complete lists up front, and search
 * results are nested under a frame holding the macro's UniqueId. Replacement resolves the old
 * address through MacroLibLocationManager, which reads those same frames, and passes it to the
 * replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Macro
{
    public class MacroLibAddressProvider : AddressProvider
    {
        private readonly IEnumerable<IMacroModel> _macros;

        public MacroLibAddressProvider([NotNull] IEnumerable<IMacroModel> macros)
        {
            if (macros == null)
            {
                throw new ArgumentNullException("macros");
            }
            _macros = macros;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            foreach (var macro in _macros)
            {
                result.AddRange(new MacroAddressProvider(macro).GetAddresses());
            }
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            foreach (var macro in _macros)
            {
                // The GUID frame comes before the provider's own frames, so a full location reads
                // parent, macro id, index, then BitAddress or WordAddress.
                var newParentLocation = parentLocation.AppendNew(new GuidIdentityLocationFrame(macro.UniqueId));
                result.AddRange(new MacroAddressProvider(macro).FindAddresses(newParentLocation, filter));
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var locationManager = new MacroLibLocationManager(_macros);
            // The locating context's frames select the single address being replaced.
            var oldAddress = locationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(oldAddress);
        }
    }
}
