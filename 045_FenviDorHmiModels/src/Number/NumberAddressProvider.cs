/*
 * Lists, searches and replaces the address held by a number model, which has an address only when
 * its type is Variable.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Number
{
    internal class NumberAddressProvider : AddressProvider
    {
        private readonly INumberModel _model;

        public NumberAddressProvider([NotNull] INumberModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// A constant number yields an empty list, and a variable number yields a list with its one
        /// address.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            if (_model.Type == NumberType.Variable)
            {
                result.Add(_model.Variable);
            }
            return result;
        }

        /// <summary>
        /// This is an iterator method, so the type check runs when the results are enumerated, not
        /// when the method is called. Matches are located under the parent location extended by the
        /// Variable frame.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.Type == NumberType.Variable)
            {
                foreach (var addressSearchResult in _model.Variable.FindAddress(parentLocation.AppendNew(NumberLocationTable.Variable), filter)) yield return addressSearchResult;
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Finds the address to replace through NumberLocationManager, which reads the Variable
            // frame from the context, then hands that address to options.Replace.
            return options.Replace(new NumberLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
