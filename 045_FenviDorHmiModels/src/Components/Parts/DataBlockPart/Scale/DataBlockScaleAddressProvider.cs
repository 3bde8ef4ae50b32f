/*
 * Supplies the addresses of the scale section of a data block. These are the Minimum and Maximum
 * numbers, and they are supplied only when the scale is a Y-axis scale set to
 * DataBlockScaleMinMaxType.CustomSet. Listing and searching apply that same condition, and
 * searching places each number under a DataBlockScaleLocationTable frame. ReplaceAddressCore
 * resolves a path through DataBlockScaleLocationManager, which tests the same condition, and hands
 * the address it finds to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale
{
    internal class DataBlockScaleAddressProvider : AddressProvider
    {
        private readonly IDataBlockScaleModel _model;

        public DataBlockScaleAddressProvider(
            [NotNull] IDataBlockScaleModel model)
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
            // For any other setup the list is empty. For example, IsYAxisScale false, or any other
            // MinMaxType, gives zero addresses even when Minimum and Maximum hold values.
            if(_model.IsYAxisScale  && _model.MinMaxType == DataBlockScaleMinMaxType.CustomSet)
            {
                addresses.AddRange(new NumberAddressProvider(_model.Minimum).GetAddresses());
                addresses.AddRange(new NumberAddressProvider(_model.Maximum).GetAddresses());
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            if (_model.IsYAxisScale && _model.MinMaxType == DataBlockScaleMinMaxType.CustomSet)
            {
                // Minimum is searched before Maximum, each under its own frame, so every result
                // path can be located again.
                result.AddRange(new NumberAddressProvider(_model.Minimum).FindAddresses(parentLocation.AppendNew(DataBlockScaleLocationTable.Minimum), filter));
                result.AddRange(new NumberAddressProvider(_model.Maximum).FindAddresses(parentLocation.AppendNew(DataBlockScaleLocationTable.Maximum), filter));
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new DataBlockScaleLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
