/*
 * Resolves a location path to one member of a data-block model: the first frame picks the member,
 * and any remaining frames go on to that member's own location manager. The address provider
 * builds its search locations from the same table frames, and its replace step feeds such a
 * location back through this manager to reach the address to replace. A member whose enabling flag
 * is off counts as unreachable and yields false rather than an error. An unknown frame throws
 * instead.
 */
using System;
using Newtonsoft.Json;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal
{
    /// <summary>
    /// Provides location for the dataBlockNormalModel. 
    /// </summary>
    public class DataBlockNormalLocationManager : LocationManager
    {
        /// <summary>
        /// The model read on every lookup; it is held by reference, so each lookup sees its current
        /// flags and addresses.
        /// </summary>
        private readonly IDataBlockNormalModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataBlockNormalLocationManager" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException">model is null.</exception>
        public DataBlockNormalLocationManager([Torvoto.Annotations.NotNull] IDataBlockNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Gets the data of the dataBlockNormalModel specified by the location.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="getData">Sets ready-to-query data after querying.</param>
        /// <returns>If can reach data, returns true, otherwise returns false.</returns>
        /// <exception cref="System.ArgumentNullException">locatingContext is null.</exception>
        /// <exception cref="FenviDor.Locating.NotRecognizedLocationFrameException">Not recognized location frame.</exception>
        protected override bool GetDataCore([Torvoto.Annotations.NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Removes the first frame, so the nested managers called below see only the frames
            // after it. Each branch compares it against one static frame from
            // DataBlockNormalLocationTable.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == DataBlockNormalLocationTable.StopControl)
            {
                // A disabled stop control cannot be reached, so a location starting with
                // StopControl returns false before the rest of the path is looked at.
                if (!_model.IsStopControl)
                {
                    return false;
                }
                // With no frames left, the location names the address itself: it is handed to
                // getData, if given, and the lookup succeeds. A null getData turns the call into a
                // reachability test only.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.StopControl);
                    }
                    return true;
                }
                // Remaining frames point inside the address, so its own manager consumes them and
                // its result becomes this one.
                return new AddressLocationManager(_model.StopControl).TryGetData<object>(locatingContext, getData);
            }
            if (locationFrame == DataBlockNormalLocationTable.ClearControl)
            {
                if (!_model.IsClearControl)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ClearControl);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.ClearControl).TryGetData<object>(locatingContext, getData);
            }
            if (locationFrame == DataBlockNormalLocationTable.ModeBoxInfo)
            {
                // Mode box info has no enabling flag here and no end-of-path case; the whole rest
                // of the path, even an empty one, goes to the mode box manager.
                return new ModeBoxLocationManager(_model.ModeBoxInfo).TryGetData<object>(locatingContext, getData);
            }
            // Both cursor members share the IsUseCursor flag, as in the address provider. Example:
            // with IsUseCursor false, the location CursorDataArea gives false; with it true and no
            // further frames, CursorDataArea is handed to getData.
            if (locationFrame == DataBlockNormalLocationTable.CursorDataArea)
            {
                if (!_model.IsUseCursor)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.CursorDataArea);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.CursorDataArea).TryGetData<object>(locatingContext, getData);
            }
            if (locationFrame == DataBlockNormalLocationTable.CursorVisibility)
            {
                if (!_model.IsUseCursor)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.CursorVisibility);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.CursorVisibility).TryGetData<object>(locatingContext, getData);
            }
            if (locationFrame == DataBlockNormalLocationTable.RegisterControlZoom)
            {
                // Reachability here depends on IsRegisterControlZoom alone; IsUseZoom is not
                // consulted.
                if (!_model.IsRegisterControlZoom)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.RegisterControlZoom);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.RegisterControlZoom).TryGetData<object>(locatingContext, getData);
            }
            // Any frame not matched above, including one from another table, ends the lookup with
            // an exception rather than false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
