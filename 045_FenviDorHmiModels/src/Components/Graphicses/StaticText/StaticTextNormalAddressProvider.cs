/*
 * Exposes the address behind a static text's string table id, which exists only when the string id
 * is a variable rather than a constant. GetAddresses yields that address, and FindAddressesCore
 * searches it under the StringTableContent location. ReplaceAddressCore resolves a location
 * through StaticTextNormalLocationManager and then lets the options replace what it finds.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public class StaticTextNormalAddressProvider : AddressProvider
    {
        private readonly IStaticTextNormalModel _model;

        public StaticTextNormalAddressProvider([NotNull] IStaticTextNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // For a constant string id nothing is yielded, so the sequence is empty.
            if (_model.StringIdType == VariableType.Variable)
            {
                yield return _model.SelectedStringIdAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            if (_model.StringIdType == VariableType.Variable)
            {
                // The location appended here is the one StaticTextNormalLocationManager accepts,
                // so search results can be fed back into ReplaceAddressCore.
                results.AddRange(_model.SelectedStringIdAddress.FindAddress(
                    parentLocation.AppendNew(StaticTextLocationTable.Normal.StringTableContent), filter));
            }

            return results;
        }

        protected override IAddress ReplaceAddressCore(
            [NotNull]LocatingContext locatingContext,
            [NotNull]AddressReplaceOptions options)
        {
            return
                options.Replace(new StaticTextNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
