/*
 * Gathers the writable addresses held by a ratio conversion's maximum and minimum value variables,
 * handing each variable to a VariableAddressProvider. Listing, searching and replacing all cover
 * the same two variables. Search tags each result with a location frame naming which variable it
 * came from. Replace resolves its target through RatioConversionLocationManager from a locating
 * context.
 */
using System;
using System.Collections.Generic;
using Torvoto.Core;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio
{
    public class RatioConversionAddressProvider : Address.AddressProvider
    {

        private readonly Hmi.Components.Parts.NumericCharPart.NumericSet.IRatioConversion _model;


        public RatioConversionAddressProvider(Hmi.Components.Parts.NumericCharPart.NumericSet.IRatioConversion model)
        {
            // A null model is rejected here, so every later member can read _model.MaxValue and
            // _model.MinValue without a check.
            _model = model ?? throw new ArgumentNullException("model");
        }
        #region Overrides of AddressProvider


        public override IEnumerable<Hmi.Address.IWritableAddress> GetAddresses()
        {
            // Addresses are yielded lazily, all of the maximum value's before any of the minimum
            // value's.
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.MaxValue).GetAddresses())
            {
                yield return item;
            }
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.MinValue).GetAddresses())
            {
                yield return item;
            }
            yield break;
        }

        protected override IEnumerable<Hmi.SearchAndReplace.Address.AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<Hmi.Address.IAddress, bool> filter)
        {
            // Each variable's search runs under a new child location, RatioMaxValue or
            // RatioMinValue, so a hit can later be traced back to the variable it was found in.
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.MaxValue).FindAddresses(parentLocation.AppendNew(NumericCharNumericSetLocationTable.RatioMaxValue), filter))
            {
                yield return item;
            }
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.MinValue).FindAddresses(parentLocation.AppendNew(NumericCharNumericSetLocationTable.RatioMinValue), filter))
            {
                yield return item;
            }
            yield break;
        }

        protected override Hmi.Address.IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // The location manager consumes the locating context to find the one writable address
            // to change, and options.Replace produces the new address from it.
            return options.Replace(new RatioConversionLocationManager(_model).GetData<Hmi.Address.IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
