/*
 * Public entry point for listing, searching and replacing the addresses held by some owner. Each
 * public method checks its arguments for null and then forwards to one abstract core method that a
 * subclass implements. The unfiltered listing and both search overloads all end in
 * FindAddressesCore with a predicate, so a subclass writes the walk over its addresses once.
 * Replacement goes through ReplaceAddressCore, which is marked as never returning null.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Address
{
    public abstract class AddressProvider
    {
        #region Methods

        public IEnumerable<AddressSearchResult> GetAddresses([NotNull] Location parentLocation)
        {
            #region Check Arguments

            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            #endregion

            // Listing everything is a search whose predicate accepts every address.
            return FindAddressesCore(parentLocation, address => true);
        }

        public IEnumerable<AddressSearchResult> FindAddresses(
           [NotNull] AddressSearchOptions options,
           [NotNull] Location parentLocation)
        {
            #region Check Arguments

            if (options == null)
                throw new ArgumentNullException("options");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            #endregion

            // The options' IsMatch method becomes the predicate, so the matching rules live in the
            // options object and the core walk stays the same.
            return FindAddressesCore(parentLocation, options.IsMatch);
        }

        public IEnumerable<AddressSearchResult> FindAddresses(
           [NotNull] Location parentLocation,
           [NotNull] Func<IAddress, bool> filter)
        {
            #region Check Arguments

            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");
            if (filter == null)
                throw new ArgumentNullException("filter");

            #endregion

            return FindAddressesCore(parentLocation, filter);
        }

        public IAddress ReplaceAddress(
           [NotNull] LocatingContext locatingContext,
           [NotNull] AddressReplaceOptions options)
        {
            #region Check Arguments

            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            if (options == null)
                throw new ArgumentNullException("options");

            #endregion

            return ReplaceAddressCore(locatingContext, options);
        }

        #endregion

        #region Abstract

        /// <summary>
        /// Unlike the overload that takes a location, this returns writable addresses with no
        /// location attached and checks no arguments.
        /// </summary>
        public abstract IEnumerable<IWritableAddress> GetAddresses();

        protected abstract IEnumerable<AddressSearchResult> FindAddressesCore(
           [NotNull] Location parentLocation,
           [NotNull] Func<IAddress, bool> filter);

        [NotNull]
        protected abstract IAddress ReplaceAddressCore(
           [NotNull] LocatingContext locatingContext,
           [NotNull] AddressReplaceOptions options);

        #endregion
    }
}
