/*
 * Turns a location path back into the CSV export address it names. GetDataCore takes one identity
 * frame off the context, matches it against ExportCSVLocationTable, and passes the address to
 * getData when that address is enabled. The conditions mirror those in ExportCSVAddressProvider,
 * so a location built there resolves here as long as the settings have not changed.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportCSV
{
    public class ExportCSVLocationManager : LocationManager
    {
        private readonly IExportCSVModel _model;

        public ExportCSVLocationManager([NotNull] IExportCSVModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes the frame, so the context is one frame shorter afterwards.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityLocationFrame == ExportCSVLocationTable.TriggerRegisterAddress)
            {
                // getData is optional: when it is null the method only reports whether the frame
                // resolves.
                if (getData != null)
                {
                    getData(_model.TriggerRegisterAddress);
                }
                return true;
            }
            if (identityLocationFrame == ExportCSVLocationTable.RegisterLocationAddress)
            {
                if (_model.CSVExportLocationType == CSVExportLocationType.RegisterLocation)
                {
                    // Only this branch also requires that no frames remain. A path of
                    // RegisterLocationAddress followed by another frame returns false instead of
                    // resolving.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.RegisterLocationAddress);
                        }

                        return true;
                    }
                }

                // A result of false means the frame is known but its address is switched off. An
                // unknown frame throws instead.
                return false;
            }
            if (identityLocationFrame == ExportCSVLocationTable.SubDirectoryAddress)
            {
                if (_model.IsUseSubAddressDirectory)
                {
                    if (getData != null)
                    {
                        getData(_model.SubDirectoryAddress);
                    }

                    return true;
                }

                return false;
            }
            if (identityLocationFrame == ExportCSVLocationTable.ExportProgressAddress)
            {
                if (_model.IsUseProgressReg)
                {
                    if (getData != null)
                    {
                        getData(_model.ExportProgressAddress);
                    }

                    return true;
                }

                return false;
            }
            if (identityLocationFrame == ExportCSVLocationTable.CustomFileNameAddress)
            {
                if (_model.SaveMethod == HistoryDataSaveMethod.EveryDay && _model.IsCustomFileName)
                {
                    if (getData != null)
                    {
                        getData(_model.CustomFileNameAddress);
                    }

                    return true;
                }

                return false;
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
