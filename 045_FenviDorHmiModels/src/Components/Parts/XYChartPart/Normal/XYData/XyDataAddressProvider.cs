/*
 * Serves address search for an XY data point. Listing and finding return the data model's Variable
 * address. Replacing resolves the located address through XyDataLocationManager, and the options
 * then build the new one.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData
{
    /// <summary>
    /// Lists, finds and replaces the address behind an XY data point. An address exists only when
    /// the value type is NumberType.Variable.
    /// </summary>
    class XyDataAddressProvider : AddressProvider
    {
        private readonly FenviDor.Hmi.Data.IDataModel _model;

        public XyDataAddressProvider([NotNull]FenviDor.Hmi.Data.IDataModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        #region Public

        /// <summary>
        /// Returns an empty list for any other value type, never null.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            if (_model.Type == NumberType.Variable)
                addresses.Add(_model.Variable);
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addresses = new List<AddressSearchResult>();
            // The address's search results sit under the DataLocationTable.Address frame, which is
            // the same frame XyDataLocationManager expects when the path is walked back.
            if (_model.Type == NumberType.Variable)
                addresses.AddRange(_model.Variable.FindAddress(parentLocation.AppendNew(DataLocationTable.Address), filter));
            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context must carry a path as produced by FindAddressesCore, starting with the
            // Address frame.
            return options.Replace(new XyDataLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
