/*
 * Gathers the writable addresses held by a zoom's gain and offset variables, handing each variable
 * to a VariableAddressProvider. Listing and searching visit the gain first and the offset second.
 * Search places each result under a GainValue or OffsetValue location frame, which are the frames
 * ZoomLocationManager reads back when a replacement is resolved.
 */
using System;
using System.Collections.Generic;
using Torvoto.Core;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom
{
    public class ZoomAddressProvider : Address.AddressProvider
    {

        private readonly Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom _model;


        public ZoomAddressProvider(Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom model)
        {
            // Rejecting a null model here lets every later member read GainValue and OffsetValue
            // without a check.
            _model = model ?? throw new ArgumentNullException("model");
        }
        #region Overrides of AddressProvider


        public override IEnumerable<Hmi.Address.IWritableAddress> GetAddresses()
        {
            // A new VariableAddressProvider is made per call and per variable, so nothing is
            // cached between enumerations.
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.GainValue).GetAddresses())
            {
                yield return item;
            }
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.OffsetValue).GetAddresses())
            {
                yield return item;
            }
            yield break;
        }

        protected override IEnumerable<Hmi.SearchAndReplace.Address.AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<Hmi.Address.IAddress, bool> filter)
        {
            // For example, a match inside the offset variable comes out under the parent location
            // plus OffsetValue, and the frames it carries can be fed back to ReplaceAddressCore.
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.GainValue).FindAddresses(parentLocation.AppendNew(NumericCharNumericSetLocationTable.GainValue), filter))
            {
                yield return item;
            }
            foreach (var item in new Hmi.Models.Components.Common.Variable.VariableAddressProvider(_model.OffsetValue).FindAddresses(parentLocation.AppendNew(NumericCharNumericSetLocationTable.OffsetValue), filter))
            {
                yield return item;
            }
            yield break;
        }

        protected override Hmi.Address.IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // ZoomLocationManager dequeues the frame written during search to pick gain or offset,
            // and options.Replace turns the address found there into the new one.
            return options.Replace(new ZoomLocationManager(_model).GetData<Hmi.Address.IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
