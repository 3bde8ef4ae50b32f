/*
 * Resolves a location path back to data on a history-data query model. GetDataCore takes the next
 * identity frame and matches it against HistoryDataLocationTable entries. When no frames remain,
 * it hands the model's address to getData. Otherwise it delegates the remaining frames to an
 * AddressLocationManager or an export location manager. It returns false when the matched item is
 * inactive under the current settings, and throws for any unknown frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery
{
    public class HistoryDataQueryLocationManager : LocationManager
    {
        private readonly IHistoryDataQueryModel _model;
        private readonly bool _isKeywordEffective;

        public HistoryDataQueryLocationManager([NotNull] IHistoryDataQueryModel model, bool isKeywordEffective = false)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _isKeywordEffective = isKeywordEffective;
        }

        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes the frame, so the managers this method delegates to see only the
            // frames that follow it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The register frame needs both register search type and enabled search; if either is
            // missing it resolves to false.
            if (locationFrame == HistoryDataLocationTable.RegisterSearchAddress)
            {
                if (_model.SearchType == SearchType.Register
                    && _model.EnableSearch)
                {
                    // With no frames left, the location names the address itself, and true is
                    // returned even when getData is null.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.RegisterAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.RegisterAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }

            // The trigger and search-register frames need only EnableSearch, whatever the search
            // type.
            if (locationFrame == HistoryDataLocationTable.SearchTriggerAddress)
            {
                if (!_model.EnableSearch)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.SearchTriggerAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.SearchTriggerAddress).TryGetData(locatingContext, getData);
            }
            if (locationFrame == HistoryDataLocationTable.SearchRegisterAddress)
            {
                if (!_model.EnableSearch)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.SearchRegisterAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.SearchRegisterAddress).TryGetData(locatingContext, getData);
            }
            if (locationFrame == HistoryDataLocationTable.SearchChannelAddress)
            {
                // The channel frame resolves only when the keyword flag is set, for either search
                // type, and EnableSearch is not checked here.
                if ((_model.SearchType == SearchType.Keyword || _model.SearchType == SearchType.Register) && _isKeywordEffective)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // A null channel address still returns true, but getData is not called.
                        if (_model.SearchChannelAddress != null && getData != null)
                        {
                            getData(_model.SearchChannelAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.SearchChannelAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (locationFrame == HistoryDataLocationTable.ExportCSV)
            {
                // The && short-circuits, so with CSV export switched off no export manager is
                // built and the result is false.
                return _model.ExportCSVInfo.IsExportCSV &&
                           (new ExportCSVLocationManager(_model.ExportCSVInfo)).TryGetData(locatingContext, getData);
            }
            if (locationFrame == HistoryDataLocationTable.ExportPDF)
            {
                return _model.ExportPDFInfo.IsExportPDF &&
                    (new Models.Components.Parts.ExportPDF.ExportPDFLocationManager(_model.ExportPDFInfo)).TryGetData(locatingContext, getData);
            }
            // Any frame not matched above is rejected by throwing rather than by returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
            }
    }
}
