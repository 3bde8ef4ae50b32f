/*
 * Reports rule errors for the addresses of a history-data query model. Every address found by
 * HistoryDataQueryAddressProvider, built with the same keyword flag, is checked at its location. A
 * missing channel address is then reported as a device-not-exists error when the keyword flag is
 * set.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery
{
    public class HistoryDataQueryChecker : IChecker
    {
        private readonly IHistoryDataQueryModel _model;
        private readonly bool _isKeywordEffective;

        /// <summary>
        /// Throws on a null model; the keyword flag defaults to false, as in the address provider.
        /// </summary>
        public HistoryDataQueryChecker([NotNull] IHistoryDataQueryModel model, bool isKeywordEffective = false)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _isKeywordEffective = isKeywordEffective;
        }


        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Each search result carries both the address and its location, so each error points
            // at the exact frame under parentLocation.
            foreach (var searchResult in new HistoryDataQueryAddressProvider(_model, _isKeywordEffective).GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location);
            }

            // Both search types are covered here, and EnableSearch is not consulted. Example:
            // register search with the flag set and no channel address raises an error at the
            // SearchChannelAddress location.
            if (_model.SearchType == SearchType.Keyword || _model.SearchType == SearchType.Register)
            {
                if (_isKeywordEffective && _model.SearchChannelAddress == null)
                {
                    ruleContext.AddErrorResult(
                        AddressChecker.GetDeviceNotExistsMessage(),
                        parentLocation.AppendNew(HistoryDataLocationTable.SearchChannelAddress));
                }
            }
        }
    }
}
