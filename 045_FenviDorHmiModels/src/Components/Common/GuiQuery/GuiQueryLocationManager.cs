/*
 * Resolves a location path inside a GUI query model down to one of its addresses. GetDataCore
 * takes the next identity frame from the context and compares it with the GuiQueryLocationTable
 * entries. If no frames remain after it, the matching address is passed to the callback. If more
 * frames remain, the rest of the path is handed to an AddressLocationManager for that address. A
 * disabled query, or a control, extension or parameter frame the current query type does not use,
 * gives false. A frame that matches no entry throws NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiQuery
{
    public class GuiQueryLocationManager : LocationManager
    {
        private readonly IGuiQuery _model;

        public GuiQueryLocationManager(IGuiQuery model)
        {
            if(model==null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Returns true when the path resolves. getData may be null when the caller only wants to
        /// know whether the location exists; the result is still returned but no data is handed
        /// out.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if(locatingContext==null)
                throw new ArgumentNullException("locatingContext");

            // The frame is dequeued before UseQuery is checked, so the context has moved on by one
            // frame even when the method returns false.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (!_model.UseQuery)
                return false;

            if (locationFrame == GuiQueryLocationTable.ControlAddress)
            {
                // ControlAddress counts only for JobDisplay; for any other query type the location
                // is treated as absent.
                if(_model.QureyType!=SearchType.JobDisplay)
                    return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.ControlAddress));
                    return true;
                }

                // The remaining frames point inside the address, so resolution goes on in
                // AddressLocationManager with the same context and callback. Its result decides
                // this method's result.
                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ControlAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            // The trigger and search frames are gated only by UseQuery, in line with GuiQueryData,
            // which saves these two addresses for every query type.
            if (locationFrame == GuiQueryLocationTable.TriggerAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
                    return true;
                }

                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            if (locationFrame == GuiQueryLocationTable.SearchAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.SearchAddress));
                    return true;
                }

                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.SearchAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            if (locationFrame == GuiQueryLocationTable.KeywordSearchAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.KeywordSearchAddress));
                    return true;
                }

                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.KeywordSearchAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            // Search extension and parameter frames resolve only for MultiSearchCondition, the
            // type under which GuiQueryData loads and saves them.
            if (locationFrame == GuiQueryLocationTable.SearchExtensionAddress)
            {
                if (_model.QureyType != SearchType.MultiSearchCondition)
                    return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.SearchExtensionAddress));
                    return true;
                }

                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.SearchExtensionAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            if (locationFrame == GuiQueryLocationTable.ParameterAddress)
            {
                if (_model.QureyType != SearchType.MultiSearchCondition)
                    return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.ParameterAddress));
                    return true;
                }

                var addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ParameterAddress));
                if (addressLocationManager.TryGetData(locatingContext, getData))
                    return true;
                return false;
            }

            // Reached when the dequeued frame equals none of the six table entries.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
