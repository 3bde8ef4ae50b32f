using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components
{
    /// <summary>
    /// The addresses of one graphic (component, shape or window): lists them, finds them for the
    /// address search and replaces the one a location points at. <see cref="IComponentAddressProviderFactory"/>
    /// creates one per graphic.
    /// </summary>
    public interface IComponentAddressProvider
    {
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();

        [NotNull]
        IEnumerable<AddressSearchResult> FindAddress([NotNull] AddressSearchOptions options, [NotNull] Location parentLocation, Guid? UniqueId);

        /// <summary>Returns the new address, or null where nothing was replaced.</summary>
        IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);
    }
}
