/*
 * Lists and locates the data addresses of a BarExtensional model for address search and replace.
 * Bound addresses count only while AlarmAtBound is set, and marking-block addresses only while
 * MarkingBlock is set, so data of a switched-off feature is neither listed nor found. Each found
 * address is tagged with a frame from BarExtensionalLocationTable. ReplaceAddressCore later walks
 * those same frames back through BarExtensionalLocationManager to reach the address it swaps.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using System.Collections.Generic;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional
{
    internal class BarExtensionalAddressProvider : AddressProvider
    {
        private readonly IBarExtensionalModel _model;

        public BarExtensionalAddressProvider([NotNull] IBarExtensionalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #region AddressProvider Members

        /// <summary>
        /// Returns the four data models' addresses in pairs, and an empty list when both flags are
        /// false. New DataAddressProviders are built on each call, so the result follows the
        /// model's current flags and data.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> result = new List<IWritableAddress>();

            if (_model.AlarmAtBound)
            {
                result.AddRange(new DataAddressProvider(_model.TopBound).GetAddresses());
                result.AddRange(new DataAddressProvider(_model.BottomBound).GetAddresses());
            }

            if(_model.MarkingBlock)
            {
                result.AddRange(new DataAddressProvider(_model.BlockValue).GetAddresses());
                result.AddRange(new DataAddressProvider(_model.BlockErrorValue).GetAddresses());
            }

            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();

            if (_model.AlarmAtBound)
            {
                // The frame appended here must match the one BarExtensionalLocationManager
                // dequeues for the same data. If it does not, a replace at this location throws
                // NotRecognizedLocationFrameException.
                result.AddRange(new DataAddressProvider(_model.TopBound).FindAddresses(parentLocation.AppendNew(BarExtensionalLocationTable.TopBound), filter));
                result.AddRange(new DataAddressProvider(_model.BottomBound).FindAddresses(parentLocation.AppendNew(BarExtensionalLocationTable.BottomBound), filter));
            }

            if(_model.MarkingBlock)
            {
                result.AddRange(new DataAddressProvider(_model.BlockValue).FindAddresses(parentLocation.AppendNew(BarExtensionalLocationTable.BlockValue), filter));
                result.AddRange(new DataAddressProvider(_model.BlockErrorValue).FindAddresses(parentLocation.AppendNew(BarExtensionalLocationTable.BlockErrorValue), filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context still holds the frames recorded by FindAddressesCore. The
            // location manager consumes them to fetch the address, and options.Replace determines
            // the address returned in its place.
            return options.Replace(new BarExtensionalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
