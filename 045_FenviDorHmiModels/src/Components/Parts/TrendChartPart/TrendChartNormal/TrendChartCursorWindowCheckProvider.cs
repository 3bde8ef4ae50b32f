/*
 * Exposes a cursor window model's visibility and data area addresses for listing, searching and
 * replacing. Search results carry locations ending in the CursorVisibility or CursorDataArea
 * frame, the frames TrendChartCursorWindowManager recognises, so a found location can be resolved
 * back to its address for replacement.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    public class TrendChartCursorWindowCheckProvider : AddressProvider
    {
        private readonly ITrendChartCursorWindowModel _model;



        public TrendChartCursorWindowCheckProvider([NotNull]ITrendChartCursorWindowModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }


        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Both addresses are yielded whatever the cursor flag; TrendChartCursorWindowCheck
            // tests that flag before enumerating.
            yield return _model.CursorVisibility;
            yield return _model.CursorDataArea;
        }

      
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull]Location parentLocation, [NotNull]Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            result.AddRange(_model.CursorVisibility.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.CursorVisibility), filter));
            result.AddRange(_model.CursorDataArea.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.CursorDataArea), filter));
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull]LocatingContext locatingContext, [NotNull]AddressReplaceOptions options)
        {
            // The manager walks the location frames to the writable address, and options.Replace
            // is applied to it with null as the second argument.
            return options.Replace(new TrendChartCursorWindowManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
