/*
 * Resolves a location path back to data in an alert-and-event action model; the address provider
 * uses it to find the address to replace. GetDataCore dequeues one identity frame and compares it
 * with the frames of the config location table. The macro, window and attachment-window frames
 * only report whether that reference is active and never pass data. The bit and word frames can
 * hand over the address itself or pass the remaining frames to AddressLocationManager. A frame
 * that matches none of these throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventActionLocationManager : LocationManager
    {
        private readonly IAlertAndEventActionModel _model;

        public AlertAndEventActionLocationManager([NotNull] IAlertAndEventActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // This consumes the first frame, so the context must be positioned at this model's
            // frames when it is called.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == AlertAndEventConfigLocationTable.MacroID)
            {
                // 宏的动作需要这个ID
                return _model.IsMacro;
            }

            if (frame == AlertAndEventConfigLocationTable.BitAddress)
            {
                if (_model.IsBitAddr)
                {
                    // With no frames left, the path ends at the address itself, so the whole
                    // address is handed over. getData may be null when the caller only asks
                    // whether the location exists.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BitAddress);
                        }
                        return true;
                    }

                    // Any further frames point inside the address, and the nested manager dequeues
                    // them from the same context.
                    var addressManager = new AddressLocationManager(_model.BitAddress);
                    return addressManager.TryGetData(locatingContext, getData);
                }

                // A bit frame while IsBitAddr is off counts as not found, which matches the
                // provider never yielding that address.
                return false;
            }

            if (frame == AlertAndEventConfigLocationTable.WordAddress)
            {
                if (_model.IsWordAddr)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.WordAddress);
                        }
                        return true;
                    }

                    var addressManager = new AddressLocationManager(_model.WordAddress);
                    return addressManager.TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (frame == AlertAndEventConfigLocationTable.WindowId)
            {
                return _model.IsPopupWindow;
            }

            // For example, with IsTriggerEmail true and UseWindowAsAttachment false this returns
            // false, the same case in which the checker skips the attachment.
            if (frame == AlertAndEventConfigLocationTable.AttachWindowId)
            {
                return _model.IsTriggerEmail && _model.UseWindowAsAttachment;
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
