/*
 * Turns the project's read-only address collection into a numbered RemoteAddressConfigLib. Build
 * reports progress, numbers every address itself from zero and returns the new library.
 * AddAddresses instead appends to an existing library, using indices the caller supplies. Both
 * convert each AddressSource through AddressResolver.ToAddress, passing a location context, the
 * tag table, the label service and the address's freshness flag.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using Locating2;
using ViewModels;
using Dtos = FenviDor.Dtos;

namespace LibraryBuilders
{
    internal class LibraryNodeBuilder
    {
        public LibraryNodeBuilder([NotNull]Torvoto.Services.IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            _stringParser = stringParser;
        }
        /// <summary>
        /// Stored as object and cast back to IStringParser at each use; the constructor has already
        /// rejected null.
        /// </summary>
        private readonly object _stringParser;

        /// <summary>
        /// Creates a new model that should be compiled.
        /// </summary>
        [NotNull]
        public Dtos.RemoteAddressConfigLib Build([NotNull]ServiceContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                // The building-message resource serves as a format string, and the library node's
                // display name is its single argument.
                buildContext.SetProgress(string.Format(((Torvoto.Services.IStringParser)_stringParser).Parse("${res:Build_BuildingMessage}"), ((Torvoto.Services.IStringParser)_stringParser).Parse("${res:FenviDor.Project.LibraryNodeName}")));
                Dtos.RemoteAddressConfigLib content = new Dtos.RemoteAddressConfigLib();
                uint index = 0;
                var addresses = buildContext.Services.ReadonlyAddresses;
                IEnumerable<AddressSource> items = addresses.GetItems();
                // The item sequence is obtained before Freeze is called, so the loop below
                // enumerates it after freezing.
                addresses.Freeze();
                foreach (var address in items)
                {
                    // Post-increment numbers entries in enumeration order, so the first address
                    // gets key 0 and the second key 1.
                    content.GetEntries().Add(new PointEntry<Dtos.Address.Address>(index++, AddressResolver.ToAddress(address, buildContext.Services.TargetLocation, buildContext.Services.Tags, buildContext.Services.AddressLabelService, address.MemoryLoadingItemIsFresh())));
                }
                return content;
            }
            catch (System.Exception)
            {
                // Any failure above is replaced by this exception, tagged with the Com1 tab and
                // Devices identity locations.
                DataBlockPartException exception = new DataBlockPartException();
                exception.AddTabLocation(FenviDor.Hmi.Models.Device.DeviceLocationTable.Com1);
                exception.AddIdentityLocation(FenviDor.Hmi.Locating.RootLocationTable.Devices);
                throw exception;
            }
        }
        public void AddAddresses(Dtos.RemoteAddressConfigLib lib, [NotNull]System.Collections.Generic.IDictionary<AddressSource, int> addresses, ModelHolder locator, TagTable tags, FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService)
        {
            if (addresses == null)
            {
                throw new ArgumentNullException("addresses");
            }
            foreach (var address in addresses)
            {
                // Keys come from the dictionary values. In an unchecked context, a negative value
                // such as -1 would become 4294967295.
                lib.GetEntries().Add(new PointEntry<Dtos.Address.Address>((uint)address.Value, AddressResolver.ToAddress(address.Key, locator, tags, addressLabelService, address.Key.MemoryLoadingItemIsFresh())));
            }
        }
    }
}
