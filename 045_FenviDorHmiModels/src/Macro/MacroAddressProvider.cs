/*
 * Exposes the addresses of one macro's address definitions to the address search code. Each
 * definition contributes only the address matching its AddressType: the bit address for Bit, the
 * word address for Word, and nothing for any other type. FindAddressesCore tags each hit with a
 * location made of the definition's index and a BitAddress or WordAddress frame.
 * MacroLibLocationManager reads those same frames back. Replacing an address through this provider
 * is not supported.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Macro
{
    public class MacroAddressProvider : AddressProvider
    {
        private readonly IMacroModel _model;

        public MacroAddressProvider(IMacroModel model)
        {
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The method is an iterator, so definitions are read only when the caller enumerates
            // the result, not when GetAddresses is called.
            foreach (var definition in _model.AddressDefinitions)
            {
                switch (definition.AddressType)
                {
                    case AddressType.Bit:
                        yield return definition.BitAddress;
                        break;
                    case AddressType.Word:
                        yield return definition.WordAddress;
                        break;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The position i is written into the location, so results point back into
            // AddressDefinitions by index. For example, a Word definition at position 2 yields
            // parentLocation, then index 2, then the WordAddress frame.
            for (var i = 0; i < _model.AddressDefinitions.Count; ++i)
            {
                var definition = _model.AddressDefinitions[i];
                switch (definition.AddressType)
                {
                    case AddressType.Bit:
                        foreach (
                            var searchResult in
                                AddressUtils.FindAddress(definition.BitAddress,
                                    parentLocation.AppendNew(new IndexLocationFrame(i))
                                        .AppendNew(AddressDefinitionsTable.BitAddress), filter))
                        {
                            yield return searchResult;
                        }
                        break;
                    case AddressType.Word:
                        foreach (
                            var searchResult in
                                AddressUtils.FindAddress(definition.WordAddress,
                                    parentLocation.AppendNew(new IndexLocationFrame(i))
                                        .AppendNew(AddressDefinitionsTable.WordAddress), filter))
                        {
                            yield return searchResult;
                        }
                        break;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Every replacement request through this provider throws; MacroLibAddressProvider
            // resolves and replaces addresses for a whole collection of macros instead.
            throw new NotSupportedException();
        }
    }
}
