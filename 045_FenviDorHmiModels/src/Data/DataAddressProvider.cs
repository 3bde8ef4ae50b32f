/*
 * Reports the address that a data model uses, so that addresses can be searched and replaced. Only
 * a model whose Type is NumberType.Variable exposes an address, its Variable. For any other type,
 * both GetAddresses and FindAddressesCore yield nothing. Replacement finds the writable address
 * through a DataLocationManager built for the same model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Data
{
    internal class DataAddressProvider : AddressProvider
    {
        private readonly IDataModel _model;

        public DataAddressProvider([NotNull] IDataModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// This is an iterator, so _model.Type is read when the sequence is enumerated, not when
        /// the method is called. A Type change made in between affects the result.
        /// </summary>
        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.Type == NumberType.Variable)
                yield return _model.Variable;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
                                                                              Func<IAddress, bool> filter)
        {
            if (_model.Type != NumberType.Variable)
                yield break;

            // Each search location gains the DataLocationTable.Address segment under the parent
            // location. This places every result at the Variable inside this model.
            foreach (AddressSearchResult addressSearchResult in
                _model.Variable.FindAddress(
                    parentLocation.AppendNew(DataLocationTable.Address),
                    filter))
            {
                yield return addressSearchResult;
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            return options.Replace(new DataLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
