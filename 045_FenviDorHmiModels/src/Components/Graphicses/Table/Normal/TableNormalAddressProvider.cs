/*
 * Exposes the unit address of a table's normal settings to address listing, search and replace.
 * The address takes part only while the model's CanSelected flag is set. The search path built
 * here ends in the UnitAddressInfo frame, which TableNormalLocationManager follows when a replace
 * resolves the same address.
 */
#region

using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using Torvoto.Annotations;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table.Normal
{
    public class TableNormalAddressProvider : AddressProvider
    {
        private readonly ITableNormalModel _model;

        public TableNormalAddressProvider([NotNull] ITableNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var all = new List<IWritableAddress>();
            // With CanSelected false the list comes back empty.
            if (_model.CanSelected)
            {
                all.Add(_model.UnitAddressInfo);
            }
            return all;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, Boolean> filter)
        {
            var all = new List<AddressSearchResult>();
            if (_model.CanSelected)
            {
                // The appended frame is the one TableNormalLocationManager dequeues, so found
                // locations can be fed back into a replace.
                all.AddRange(AddressUtils.FindAddress(_model.UnitAddressInfo,
                    parentLocation.AppendNew(TableNormalLocationTable.UnitAddressInfo), filter));
            }
            return all;
        }

        /// <summary>
        /// Resolves the address by walking locatingContext through TableNormalLocationManager, then
        /// lets options build the replacement from it.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new TableNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
