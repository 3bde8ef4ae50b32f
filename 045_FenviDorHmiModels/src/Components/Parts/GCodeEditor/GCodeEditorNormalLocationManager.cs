/*
 * Resolves a location inside a G-code editor part back to its data. The first frame is dequeued
 * from the context and compared with the GCodeEditorLocationTable entries that
 * GCodeEditorNormalAddressProvider appends. If no frames remain, an enabled register hands its
 * whole address to the callback. Otherwise it passes the remaining frames to an
 * AddressLocationManager built over that address. A disabled register yields false, and a frame
 * that matches no entry raises NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorNormalLocationManager : LocationManager
    {
        #region Fields (1)

        /// <summary>
        /// Flags and addresses are read from the model at resolve time, so a location is judged
        /// against the part's current settings.
        /// </summary>
        private readonly IGCodeEditorNormalModel _model;

        #endregion Fields

        #region Constructors (1)

        public GCodeEditorNormalLocationManager([NotNull] IGCodeEditorNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            this._model = model;
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1)

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeuing consumes this frame, so any nested manager below sees only the frames that
            // follow it.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == GCodeEditorLocationTable.PathRegisterAddress)
            {
                if (this._model.UseAgePathRegister)
                {
                    // No frames left means the location names the address itself. The callback is
                    // optional, so a null getData still returns true, which works as a plain
                    // existence test.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) { getData(this._model.PathRegisterAddress); }
                        return true;
                    }
                    else
                    {
                        // The remaining frames point inside the address, so resolution is
                        // delegated with the same context and callback. Example: a context holding
                        // PathRegisterAddress plus one inner frame arrives here with only that
                        // inner frame still queued.
                        var locationManager = new AddressLocationManager(this._model.PathRegisterAddress);
                        return locationManager.TryGetData(locatingContext, getData);
                    }
                }
                // The frame matched, but the register is switched off, so the location no longer
                // exists. Returning false instead of throwing keeps this case apart from an
                // unknown frame.
                return false;
            }

            if (frame == GCodeEditorLocationTable.FileOperationAddress)
            {
                if (this._model.UseFileOperation)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) { getData(this._model.FileOperationAddress); }
                        return true;
                    }
                    else
                    {
                        var locationManager = new AddressLocationManager(this._model.FileOperationAddress);
                        return locationManager.TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }

            if (frame == GCodeEditorLocationTable.FileDownloadAddress)
            {
                if (this._model.UseFileDownloadRegister)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) { getData(this._model.FileDownloadAddress); }
                        return true;
                    }
                    else
                    {
                        var locationManager = new AddressLocationManager(this._model.FileDownloadAddress);
                        return locationManager.TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }

            if (frame == GCodeEditorLocationTable.TextNameAddress)
            {
                if (this._model.UseTextNameRegister)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) { getData(this._model.TextNameAddress); }
                        return true;
                    }
                    else
                    {
                        var locationManager = new AddressLocationManager(this._model.TextNameAddress);
                        return locationManager.TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }

            if (frame == GCodeEditorLocationTable.RowColumnAddress)
            {
                if (this._model.UseRowColumnRegister)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) { getData(this._model.RowColumnAddress); }
                        return true;
                    }
                    else
                    {
                        var locationManager = new AddressLocationManager(this._model.RowColumnAddress);
                        return locationManager.TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }

            // This frame carries no address and never calls getData. It returns true only when no
            // target PLC is set or when the set id is missing from the project's address-capable
            // devices, which are the two cases GCodeEditorNormalChecker reports at this frame. Any
            // other case reaches the throw below.
            if (frame == GCodeEditorLocationTable.TargetPLCValue)
            {
                if (_model.TargetPLCId == Guid.Empty)
                {
                    return true;
                }
                else
                {
                    // Builds the same id-to-name map as GCodeEditorNormalChecker, from the current
                    // project's device service.
                    var sr = HmiServices.ProjectService.CurrentProject.Services;
                    var deviceNames = new ObservableDictionary<Guid, string>();
                    foreach (var item in sr.DeviceService.GetDeviceItemsForAddress())
                    {
                        deviceNames.Add(item.Id.Value, item.Name);
                    }

                    if (!deviceNames.ContainsKey(_model.TargetPLCId))
                    {
                        return true;
                    }
                }
            }
            // Reached by any frame not in the table, and by a TargetPLCValue frame that passes
            // neither test above.
            throw new NotRecognizedLocationFrameException(frame);
        }

        #endregion Methods
    }
}
