/*
 * Extension helpers that run rule checks on an address, read the real register id of an address
 * model, and collect an address together with the addresses nested in it for searching.
 * FindAddress walks a single address and adds a result for each part that passes the filter.
 * Nested parts get a location made by appending a frame from AddressLocationTable to the parent
 * location, and AddressLocationChecker reads those same frames when a path is resolved. Sub-index
 * results also need the current project, because the register has to be looked up through its
 * device service.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Address
{
    public static class AddressUtils
    {
        #region Methods

        /// <summary>
        /// An address whose IsNull is set produces one "reference required" error at the parent
        /// location and skips the detailed AddressChecker check.
        /// </summary>
        public static void Check(
            [NotNull] this IAddress address,
            [NotNull] IRuleContext ruleContext,
            [NotNull] Location parentLocation,
            bool isStringAddress = false)
        {
            #region Check Arguments

            if (address == null)
                throw new ArgumentNullException("address");
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            #endregion

            if (address.IsNull)
            {
                ruleContext.AddErrorResult(
                    AddressChecker.GetAddressReferenceIsRequired(), parentLocation);
                return;
            }

            new AddressChecker(address)
                .Check(ruleContext, parentLocation, isStringAddress);
        }

        public static uint GetRealRegisterId([NotNull] this AddressModel addressModel)
        {
            return AddressHelper.GetRealRegisterId(addressModel.RegisterId);
        }

        [NotNull]
        public static IEnumerable<AddressSearchResult> FindAddress(
           [NotNull] this IAddress address,
           [NotNull] Location parentLocation,
           [NotNull] Func<IAddress, bool> filter)
        {
            #region Check Arguments

            if (address == null)
                throw new ArgumentNullException("address");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");
            if (filter == null)
                throw new ArgumentNullException("filter");

            #endregion

            var results = new List<AddressSearchResult>();
            // The address itself is listed at the parent location with no frame appended. Results
            // follow a fixed order: the address, its address reference, its station reference,
            // then its sub-index.
            if (filter(address))
                results.Add(new AddressSearchResult(address, parentLocation));
            if (address.UseAddressReference && filter(address.AddressReference))
            {
                results.Add(new AddressSearchResult(address.AddressReference,
                                                    parentLocation.AppendNew(AddressLocationTable.AddressReference)));
            }
            // A label address stops here, so its station reference and sub-index are never
            // searched, although its address reference above can still be listed.
            if (address.IsLabelAddress)
            {
                return results;
            }
            if (address.UseStationReference && filter(address.StationAddress))
            {
                results.Add(new AddressSearchResult(address.StationAddress,
                                                    parentLocation.AppendNew(AddressLocationTable.StationReference)));
            }
            // A variable sub-index is reported only when a project is open and the address's
            // register supports sub-indices.
            if (address.NewSubAddressIndexType == NumberType.Variable &&
                address.NewSubAddressIndex != null &&
                filter(address.NewSubAddressIndex) &&
                HmiServices.ProjectService.CurrentProject != null)
            {
                // A register that can't be found comes back as null and is treated like one
                // without sub-indices, so nothing is added.
                var register = AddressHelper.TryGetRegister(address,HmiServices.ProjectService.CurrentProject.Services.DeviceService);
                if (register != null && register.HasSubIndex)
                {
                    results.Add(new AddressSearchResult(
                                   address.NewSubAddressIndex,
                                   parentLocation.AppendNew(AddressLocationTable.NewSubAddressIndex)));
                }
            }

            return results;
        }

        #endregion
    }
}
