/*
 * Resolves a location inside a control-settings model back to the value it names;
 * ControlSettingAddressProvider uses this to replace addresses. GetDataCore takes the next
 * IdentityLocationFrame off the context and compares it with the frames of
 * ControlSettingsPropertyLocationTable. It returns whether that setting is currently active and,
 * when a callback is given, passes the value to getData. Frames that go deeper are handed to the
 * visibility, title-setting or address location managers. A frame the table doesn't list raises
 * NotRecognizedLocationFrameException.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSetting
{
    public class ControlSettingsPropertyLocationManager : LocationManager
    {
        private readonly IControlSettingsPropertyModel _model;

        public ControlSettingsPropertyLocationManager([NotNull] IControlSettingsPropertyModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// A setting that is switched off gives false rather than an exception. When getData is
        /// null, only the true or false answer is produced.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // A disabled model resolves nothing, and the check happens before any frame is taken
            // from the context.
            if (!_model.IsEnabled)
            {
                return false;
            }
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // ConditionsCanbe resolves only while the error it marks still holds: the Condition
            // type is set and none of the three condition kinds is chosen. No value is passed to
            // getData.
            if (frame == ControlSettingsPropertyLocationTable.ConditionsCanbe)
            {
                return _model.EnableType == ControlSettingsEnableType.Condition
                    && (!_model.VisibilityInfo.IsControlLogic)
                    && (!_model.VisibilityInfo.IsControlUserLevel)
                    && (!_model.VisibilityInfo.IsControlUserPermission);
            }
            if (frame == ControlSettingsPropertyLocationTable.GraphicsVisibilityCondition)
            {
                // The && short-circuits, so the rest of the context goes to
                // GraphicsVisibilityLocationManager only for the Condition type.
                return _model.EnableType == ControlSettingsEnableType.Condition && new GraphicsVisibilityLocationManager(_model.VisibilityInfo).TryGetData(locatingContext, getData);
            }
            if (frame == ControlSettingsPropertyLocationTable.AudioSelecter)
            {
                // AudioSelecter, KeyboardId and the two macro-trigger frames are leaves: they hand
                // back the stored value and consume no further frames.
                if (_model.PlaySound)
                {
                    if (getData != null)
                    {
                        getData(_model.AudioToPlay);
                    }
                    return true;
                }
                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.KeyboardId)
            {
                if (_model.IsUseKeyboard)
                {
                    if (getData != null)
                    {
                        getData(_model.KeyId);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (frame == ControlSettingsPropertyLocationTable.OperationMsg)
            {
                // If TextLibID is empty, the location counts as found without calling getData or
                // TitleSettingLocationManager; otherwise the remaining frames go to that manager.
                return _model.IsRecordOperation && ((_model.OperationMsg.TextLibID.IsEmpty()) || new TitleSettingLocationManager(_model.OperationMsg).TryGetData(locatingContext, getData));
            }
            if (frame == ControlSettingsPropertyLocationTable.TriggerMacroBefore)
            {
                if (_model.IsTriggerMacroBefore)
                {
                    if (getData != null)
                    {
                        getData(_model.TriggerMacroBefore);
                    }
                    return true;
                }
                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.TriggerMacroAfter)
            {
                if (_model.IsTriggerMacroAfter)
                {
                    if (getData != null)
                    {
                        getData(_model.TriggerMacroAfter);
                    }
                    return true;
                }
                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.BeforeBitAddress)
            {
                if (_model.IsNoticeBitAddressBefore)
                {
                    // Address frames work at two depths. With no frames left, the address itself
                    // is the result, which is what ReplaceAddressCore needs. For example, a
                    // location ending at BeforeBitAddress passes BeforeBitAddress to getData. With
                    // frames left, AddressLocationManager resolves them inside the address.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BeforeBitAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.BeforeBitAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.BeforeWordAddress)
            {
                if (_model.IsNoticeWordAddressBefore)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BeforeWordAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.BeforeWordAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.AfterBitAddress)
            {
                if (_model.IsNoticeBitAddressAfter)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.AfterBitAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.AfterBitAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == ControlSettingsPropertyLocationTable.AfterWordAddress)
            {
                if (_model.IsNoticeWordAddressAfter)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.AfterWordAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.AfterWordAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            // Any frame without a branch above ends here, so a new frame added to the table also
            // needs a branch in this method.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
