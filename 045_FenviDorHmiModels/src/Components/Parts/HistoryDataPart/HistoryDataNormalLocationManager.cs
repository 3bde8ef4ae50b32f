/*
 * Resolves locations inside a history data part, the same frames its checker attaches to errors,
 * to model values. GetDataCore takes the next identity frame from the locating context. It then
 * either hands a model value to the optional getData callback, delegates the remaining frames to a
 * nested location manager, or accepts the frame without supplying data.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart {
    public class HistoryDataNormalLocationManager : LocationManager {
        private readonly IHistoryDataNormalModel _model;

        public HistoryDataNormalLocationManager([NotNull] IHistoryDataNormalModel model) {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Returns true when the frame is recognized, and getData may be null when only validity
        /// matters. Unrecognized frames throw instead of returning false.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            var lf = locatingContext.Dequeue<IdentityLocationFrame>();

            if (lf == HistoryDataLocationTable.DataSourceIdProperty) {
                if (getData != null) getData(_model.DataSourceId);
                return true;
            } else if (lf == HistoryDataLocationTable.BrowseMode) {
                return new BrowserModeLocationManager(_model.BrowseMode).TryGetData(locatingContext, getData);
            } else if (lf == HistoryDataLocationTable.PauseAddress) {
                // With no frames left, the whole PauseAddress is the target. Otherwise the deeper
                // frames refer to parts of it, and AddressLocationManager resolves them.
                if (!locatingContext.HasFrame) {
                    if (getData != null) getData(_model.PauseAddress);
                    return true;
                }
                return new AddressLocationManager(_model.PauseAddress).TryGetData(locatingContext, getData);
            } else if (lf == HistoryDataLocationTable.GridSettings) {
                // GridSettings is accepted as a valid location but passes no value to getData.
                return true;
            } else {
                throw new NotRecognizedLocationFrameException(lf);
            }
        }
    }
}
