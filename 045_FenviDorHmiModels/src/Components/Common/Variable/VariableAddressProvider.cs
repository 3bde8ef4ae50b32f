/*
 * Lists, searches and replaces the address of a variable operand. Only an operand whose
 * VariableType is Variable contributes an address. Search tags hits with the Variable frame under
 * the parent location, and replace resolves the context through VariableAddressLocationManager
 * before applying the replace options.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.Variable
{
    public class VariableAddressProvider : AddressProvider
    {
        private readonly IVariable _model;
        
        public VariableAddressProvider(IVariable model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }
        
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.VariableType == VariableType.Variable)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.Variable);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Unlike a lazy iterator, the search runs as soon as this method is called and returns
            // a finished list, which is empty when the operand is not a variable.
            var results = new List<AddressSearchResult>();
            if (_model.VariableType == VariableType.Variable)
            {
                results.AddRange(new NewAddressToWriteableAddressAdapter(_model.Variable).FindAddress(parentLocation.AppendNew(VariableLocationTable.Variable), filter));
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            var locationManager = new VariableAddressLocationManager(_model);
            // The locating context is expected to name the Variable frame that search attached.
            var address = locationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }
    }
}
