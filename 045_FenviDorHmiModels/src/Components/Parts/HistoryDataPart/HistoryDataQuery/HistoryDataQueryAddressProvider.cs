/*
 * Collects and searches the writable addresses configured on a history-data query model, so that
 * address listing, search and replace can reach them. GetAddresses returns the addresses as a flat
 * list. FindAddressesCore pairs each address with a location made by appending a
 * HistoryDataLocationTable frame to the parent location. ReplaceAddressCore resolves such a
 * location back to an address through HistoryDataQueryLocationManager and hands it to the replace
 * options. Query addresses appear only when search is enabled, while export CSV and PDF addresses
 * are always appended by delegating to their own providers.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery
{
    /// <summary>
    /// 历史数据查询组件的地址提供器
    /// </summary>
    public class HistoryDataQueryAddressProvider : AddressProvider
    {
        /// <summary>
        /// Source of every address reported here; it is read on each call rather than copied, so
        /// later model edits show up in the next listing.
        /// </summary>
        private readonly IHistoryDataQueryModel _model;
        /// <summary>
        /// When true, register search also exposes the channel address. Keyword search exposes it
        /// whatever this flag holds.
        /// </summary>
        private readonly bool _isKeywordEffective;


        /// <summary>
        /// Throws ArgumentNullException for a null model. The flag defaults to false, so register
        /// search then leaves out the channel address.
        /// </summary>
        public HistoryDataQueryAddressProvider([NotNull] IHistoryDataQueryModel model, bool isKeywordEffective = false)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _isKeywordEffective = isKeywordEffective;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            // With search disabled, none of the query addresses are listed, and the result holds
            // only the export addresses added below.
            if (_model.EnableSearch)
            {
                // The register address belongs only to register search, so keyword search skips
                // it.
                if (_model.SearchType == SearchType.Register)
                {
                    addresses.Add(_model.RegisterAddress);
                }
                addresses.Add(_model.SearchRegisterAddress);
                addresses.Add(_model.SearchTriggerAddress);
                // Example: SearchType.Register with the flag false adds no channel address, and
                // with the flag true it adds one; SearchType.Keyword always adds it.
                if (_model.SearchType == SearchType.Keyword || (_model.SearchType == SearchType.Register && _isKeywordEffective))
                {
                    addresses.Add(_model.SearchChannelAddress);
                } 
            }

            //追加导出的按钮关联地址
            addresses.AddRange((new ExportCSVAddressProvider(_model.ExportCSVInfo)).GetAddresses());
            addresses.AddRange((new ExportPDFAddressProvider(_model.ExportPDFInfo)).GetAddresses());
            return addresses;
        }

        /// <summary>
        /// Each frame appended here must be one that HistoryDataQueryLocationManager.GetDataCore
        /// recognizes, because ReplaceAddressCore resolves these same locations through it.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var searchResults = new List<AddressSearchResult>();
            if (_model.EnableSearch)
            {
                if (_model.SearchType == SearchType.Register)
                {
                    searchResults.AddRange(AddressUtils.FindAddress(_model.RegisterAddress,
                       parentLocation.AppendNew(HistoryDataLocationTable.RegisterSearchAddress)
                       , filter));
                }
                searchResults.AddRange(AddressUtils.FindAddress(_model.SearchTriggerAddress,
                    parentLocation.AppendNew(HistoryDataLocationTable.SearchTriggerAddress)
                    , filter));

                searchResults.AddRange(AddressUtils.FindAddress(_model.SearchRegisterAddress,
                    parentLocation.AppendNew(HistoryDataLocationTable.SearchRegisterAddress)
                    , filter));

                if (_model.SearchType == SearchType.Keyword || (_model.SearchType == SearchType.Register && _isKeywordEffective) )
                {

                    // A null channel address produces no search result, even when the search type
                    // calls for one.
                    if (_model.SearchChannelAddress != null)
                    {
                        searchResults.AddRange(
                                            AddressUtils.FindAddress(_model.SearchChannelAddress,
                                                                     parentLocation.AppendNew(HistoryDataLocationTable.SearchChannelAddress), filter));
                    }
                }
            }
            // The export providers search under their own ExportCSV and ExportPDF frames, which
            // the location manager routes to the matching export location managers.
            searchResults.AddRange((new ExportCSVAddressProvider(_model.ExportCSVInfo)).FindAddresses(parentLocation.AppendNew(HistoryDataLocationTable.ExportCSV), filter));
            searchResults.AddRange((new ExportPDFAddressProvider(_model.ExportPDFInfo)).FindAddresses(parentLocation.AppendNew(HistoryDataLocationTable.ExportPDF), filter));

            return searchResults;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            // The manager is built with the same keyword flag, so it resolves the same locations
            // that FindAddressesCore reports.
            var address = new HistoryDataQueryLocationManager(_model, _isKeywordEffective).GetData<IWritableAddress>(locatingContext);
            // The replaced address is returned to the base class, which is not shown here.
            return options.Replace(address);
        }
    }
}
