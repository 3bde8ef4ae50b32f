/*
 * Immutable pairing of a matched address with the location where it was found. The constructor
 * rejects a null address or location with ArgumentNullException, and both properties are get-only.
 */
using System;
using FenviDor.Locating;
using FenviDor.Hmi.Address;
using Torvoto.Annotations;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    public class AddressSearchResult
    {
        public AddressSearchResult([NotNull] IAddress address, [NotNull] Location location)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            Address = address;
            Location = location;
        }

        [NotNull]
		public IAddress Address { get; }

		[NotNull]
		public Location Location { get; }
	}
}
