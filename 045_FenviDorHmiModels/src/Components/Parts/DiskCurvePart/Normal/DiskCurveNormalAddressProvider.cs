/*
 * Lists, searches and replaces the addresses used by a disk curve's normal settings, including
 * only those whose enabling flag is set. GetAddresses and FindAddressesCore check the same flags
 * in the same order: start position, time length, pause, browser, previous, next, the two cursor
 * addresses, and time origin. FindAddressesCore tags each address with the parent location
 * extended by an entry from DiskCurveNormalLocationTable, and ReplaceAddressCore resolves such a
 * location back through DiskCurveNormalLocationManager. The flag checks in the two methods have to
 * stay aligned, or an address could be listed but never found for search and replace.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal
{
    internal class DiskCurveNormalAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model is only read here; the flags are checked on every call, so changes to the
        /// model show up on the next call.
        /// </summary>
        private readonly IDiskCurveNormalModel _model;

        public DiskCurveNormalAddressProvider([NotNull] IDiskCurveNormalModel model)
        {
            // A null model is rejected here, so no method needs its own null check.
            if (model == null) throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        #region Overrides of AddressProvider

        /// <summary>Gets the address in model.</summary>
        /// <returns>Address in model.</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // A new list is built on each call, so callers may keep or change it without affecting
            // the model.
            var addresses = new List<IWritableAddress>();

            if (_model.IsStartPositionVar)
            {
                addresses.Add(_model.StarPositionAddress);
            }

            if (_model.IsTimeVar)
            {
                addresses.Add(_model.TimeLengthAddress);
            }

            // PauseAddress has no enabling flag and is added on every call, so the list always
            // holds at least one entry.
            addresses.Add(_model.PauseAddress);

            if (_model.UseBrowserReg)
            {
                addresses.Add(_model.BrowserAddress);
            }

            if (_model.UsePreReg)
            {
                addresses.Add(_model.PreAddress);
            }
            if (_model.UseNexReg)
            {
                addresses.Add(_model.NexAddress);
            }

            if (_model.IsUseCursor)
            {
                // One flag, IsUseCursor, controls both cursor addresses, so they are listed
                // together or not at all.
                addresses.Add(_model.CursorVisibility);
                addresses.Add(_model.CursorDataArea);
            }

            if (_model.UseTimeOrigin)
            {
                addresses.Add(_model.TimeOriginAddress);
            }

            return addresses;
        }

        /// <summary>Finds address in model</summary>
        /// <param name="parentLocation">Parent location.</param>
        /// <param name="filter">Further filter condition for address found.</param>
        /// <returns>Searching result.</returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Each block adds whatever AddressUtils.FindAddress returns for one address, tested
            // against filter, under its own child location.
            var addressSearchResults = new List<AddressSearchResult>();

            if (_model.IsStartPositionVar)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.StarPositionAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.StarPositionAddress),
                    filter));
            }

            if (_model.IsTimeVar)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.TimeLengthAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.TimeLengthAddress),
                    filter));
            }

            // The pause address is searched without a flag check, matching GetAddresses.
            addressSearchResults.AddRange(AddressUtils.FindAddress(
                _model.PauseAddress,
                parentLocation.AppendNew(DiskCurveNormalLocationTable.PauseAddress),
                filter));

            if (_model.UseBrowserReg)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.BrowserAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.BrowserAddress),
                    filter));
            }

            if (_model.UsePreReg)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.PreAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.PreAddress),
                    filter));
            }

            if (_model.UseNexReg)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.NexAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.NexAddress),
                    filter));
            }

            // The cursor visibility and data area addresses get separate locations even though one
            // flag controls both.
            if (_model.IsUseCursor)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.CursorVisibility,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.CursorVisibility),
                    filter));
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.CursorDataArea,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.CursorDataArea),
                    filter));
            }

            if (_model.UseTimeOrigin)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(
                    _model.TimeOriginAddress,
                    parentLocation.AppendNew(DiskCurveNormalLocationTable.TimeOriginAddress),
                    filter));
            }

            return addressSearchResults;
        }

        /// <summary>
        /// Replaces address in model based on <paramref name="locatingContext"/>.
        /// </summary>
        /// <param name="locatingContext">Specifies address location to be replaced.</param>
        /// <param name="options">Replace options.</param>
        /// <returns>Address after replace.</returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager fetches the address at the given location from the model, and
            // options.Replace produces the address that is returned.
            return options.Replace(new DiskCurveNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        #endregion Overrides of AddressProvider
    }
}
