/*
 * Exposes the addresses of a constant-set operation by passing every request to a
 * VariableAddressProvider over the model's ConstSet value. Search prefixes results with the
 * ConstSet frame, and replacement resolves its target through ConstSetOperationLocationManager
 * from the caller's locating context.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class ConstSetOperationAddressProvider : AddressProvider
    {
        private readonly IConstSetOperationData _model;

        public ConstSetOperationAddressProvider([NotNull] IConstSetOperationData model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Built per call, so it reflects whatever ConstSet the model holds at that moment.
            foreach (var address in new VariableAddressProvider(this._model.ConstSet).GetAddresses())
                yield return address;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // Without this frame, found results would carry a path one step short of the
            // constant-set value.
            foreach (var result in new VariableAddressProvider(this._model.ConstSet)
                .FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.ConstSet), filter))
                yield return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The located address is passed to options.Replace, which returns the address to
            // store.
            return options.Replace(
                new ConstSetOperationLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
