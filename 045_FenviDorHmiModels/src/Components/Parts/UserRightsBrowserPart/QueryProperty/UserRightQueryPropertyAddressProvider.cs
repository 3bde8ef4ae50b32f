/*
 * Reports the two query addresses of the query properties for address listing, search and replace.
 * Both are included only while IsUsedQuery is on. Search results are located at the parent plus
 * the matching table frame. Replacement resolves its address through the query location manager
 * from the same frames, so a found location can be passed back for replacing.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty
{
    internal class UserRightQueryPropertyAddressProvider
        : AddressProvider
    {
        private readonly IUserRightQueryPropertyModel _model;

        public UserRightQueryPropertyAddressProvider(
            [NotNull] IUserRightQueryPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            if (_model.IsUsedQuery)
            {
                // The list holds either nothing or the trigger bit followed by the register.
                addresses.Add(_model.QueryTriggerBit);
                addresses.Add(_model.QueryRegister);
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.IsUsedQuery)
            {
                // FindAddress receives the filter and the location to attach to matches.
                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.QueryTriggerBit,
                        parentLocation.AppendNew(
                            UserRightQueryPropertyLocationTable.QueryTriggerBit),
                        filter));

                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.QueryRegister,
                        parentLocation.AppendNew(
                            UserRightQueryPropertyLocationTable.QueryRegister),
                        filter));
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // GetData follows the remaining frames in the context, so the context must point at
            // one of the two query frames.
            var address =
                new UserRightQueryPropertyLocationManager(_model).GetData<IWritableAddress>(
                    locatingContext);
            return options.Replace(address, null);
        }
    }
}
