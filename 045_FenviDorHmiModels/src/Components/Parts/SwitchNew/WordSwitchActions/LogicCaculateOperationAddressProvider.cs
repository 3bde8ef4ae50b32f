/*
 * Exposes the addresses of a logic-calculate action, all of which come from its single LogicData
 * variable. Listing, searching and replacing each delegate to variable-level helpers. Search
 * results get the LogicCaculate frame appended to the parent location. Replacement resolves the
 * address through LogicCaculateOperationLocationManager, which expects that same frame first, so a
 * location found by search can be fed back to replace.
 */
using System;

using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class LogicCaculateOperationAddressProvider : AddressProvider
    {
        private readonly ILogicCaculateOperationData _model;

        public LogicCaculateOperationAddressProvider([NotNull] ILogicCaculateOperationData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Addresses are re-yielded one by one from a fresh VariableAddressProvider, so
            // enumeration stays lazy and reflects LogicData at the time it runs.
            foreach (var address in new VariableAddressProvider(_model.LogicData).GetAddresses())
            {
                yield return address;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Appending the LogicCaculate frame is what lets a stored result be passed back
            // through ReplaceAddressCore, whose location manager dequeues that frame before
            // descending into the variable.
            foreach (
                var result in
                    new VariableAddressProvider(_model.LogicData).FindAddresses(
                        parentLocation.AppendNew(WordSwitchActionLocationTable.LogicCaculate), filter))
            {
                yield return result;
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context is resolved to the current writable address first; options.Replace then
            // produces the address that is returned.
            return options.Replace(new LogicCaculateOperationLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
