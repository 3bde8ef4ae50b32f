/*
 * Resolves a location inside the operate-log query settings by reading one identity frame. For the
 * trigger bit, search register and register control frames, it returns the address itself when no
 * frames remain, or else hands the rest to an AddressLocationManager. For the CSV and PDF export
 * frames, it hands the rest to the export location managers. The address frames resolve only under
 * the same conditions OperateLogQueryAddressProvider uses to list those addresses.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query
{
    internal class OperateLogQueryLocationManager : LocationManager
    {
        private readonly IOperateLogQueryModel _model;

        public OperateLogQueryLocationManager([NotNull] IOperateLogQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue consumes the frame, so HasFrame below tells whether the location stops at
            // this address or goes deeper into it.
            var secondFrameTableCategory = locatingContext.Dequeue<IdentityLocationFrame>();
            if (secondFrameTableCategory == OperateLogQueryLocationTable.TriggerBitAddress)
            {
                // With the search function off, the trigger bit cannot be reached and false is
                // returned rather than an exception.
                if (_model.UseSearchFunction)
                {
                    // No frames left means the location names the address itself. getData, when
                    // given, receives the address, and true reports success even without a
                    // callback.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.TriggerBitAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(_model.TriggerBitAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (secondFrameTableCategory == OperateLogQueryLocationTable.SearchRegisterAddress)
            {
                if (_model.UseSearchFunction)
                {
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

                return false;
            }

            if (secondFrameTableCategory == OperateLogQueryLocationTable.RegisterControlAddress)
            {
                // Register control needs both conditions. For example, with the search function on
                // and any other query type, this returns false.
                if (_model.UseSearchFunction && _model.QueryType == OperateLogQueryType.RegisterControl)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.RegisterControlAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(_model.RegisterControlAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }

            // Export frames are delegated whatever the value of UseSearchFunction.
            if (secondFrameTableCategory == OperateLogQueryLocationTable.ExportCsvInfo)
            {
                return
                    new ExportCSVLocationManager(_model.ExportCsvInfo).TryGetData(locatingContext, getData);
            }

            if (secondFrameTableCategory == OperateLogQueryLocationTable.ExportPdfInfo)
            {
                return
                    new ExportPDFLocationManager(_model.ExportPdfInfo).TryGetData(locatingContext, getData);
            }

            // A frame not in OperateLogQueryLocationTable ends in an exception, unlike the
            // disabled address frames, which return false.
            throw new NotRecognizedLocationFrameException(secondFrameTableCategory);
        }
    }
}
