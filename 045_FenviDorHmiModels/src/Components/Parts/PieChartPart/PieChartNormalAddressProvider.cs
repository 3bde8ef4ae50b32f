/*
 * Gives address listing, search and replace for a pie chart's normal settings. GetAddresses
 * returns only the read address. FindAddressesCore searches the read address and, under a
 * condition, the command operation address, giving each hit a location built from the parent
 * location plus the matching PieChartLocationTable entry. ReplaceAddressCore resolves the address
 * at a locating context through PieChartNormalLocationManager and passes it to the replace
 * options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    internal class PieChartNormalAddressProvider : AddressProvider
    {
        private readonly IPieChartNormalModel _model;

        public PieChartNormalAddressProvider([NotNull] IPieChartNormalModel model)
        {
            // A null model throws at construction, so later members use _model without checks.
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            return new List<IWritableAddress>
            {
                _model.ReadAddress
            };
        }

        /// <summary>
        /// A null parent location throws ArgumentNullException before any search.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation,
            [NotNull] Func<IAddress, bool> filter)
        {
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            var result = new List<AddressSearchResult>();

            result.AddRange(
                _model.ReadAddress.FindAddress(parentLocation.AppendNew(PieChartLocationTable.Address),
                    filter));

            // The command address is searched only when percentage write is on and its DeviceId
            // equals Guid.Empty; in any other case only the read address can match.
            if (_model.IsPresentationPercentageWrite && _model.CommandOperationAddress.DeviceId == Guid.Empty)
            {
                result.AddRange(
                    _model.CommandOperationAddress.FindAddress(
                        parentLocation.AppendNew(PieChartLocationTable.CommandOperationAddress),
                        filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext,
            [NotNull] AddressReplaceOptions options)
        {
            var manager = new PieChartNormalLocationManager(_model);
            // A manager is built for the model on every call, and the address it finds at the
            // context is passed to the replace options.
            return options.Replace(manager.GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
