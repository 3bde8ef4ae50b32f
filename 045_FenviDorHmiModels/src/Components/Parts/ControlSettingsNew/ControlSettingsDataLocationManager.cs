/*
 * Resolves a location path inside a control-settings model to the object it names. GetDataCore
 * takes the next identity frame off the locating context. It then either hands the rest of the
 * context to the matching child location manager or, for the audio and keyboard frames, passes the
 * value itself to getData. The result tells whether a value was found, and a frame it does not
 * know throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsDataLocationManager : LocationManager
    {
        private readonly IControlSettingsData _model;

        public ControlSettingsDataLocationManager([NotNull] IControlSettingsData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException(nameof(locatingContext));
            // Only one frame is taken here and child managers consume the rest, so paths must
            // follow the frame order that the address provider and checker build.
            IdentityLocationFrame identityFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The table creates a new frame on every access, so these matches depend on the frame
            // type's == comparing content rather than reference.
            if (identityFrame == ControlSettingsDataLocationTable.EnableControlSettings)
                return new ConditionControlLocationManager(_model.EnableControlSettings.ConditionControl).TryGetData<object>(locatingContext, getData);
            if (identityFrame == (ControlSettingsDataLocationTable.WrittenBeforeAction))
                return new NotificationSettingsLocationManager(_model.WrittenBeforeAction).TryGetData<object>(locatingContext, getData);
            if (identityFrame == (ControlSettingsDataLocationTable.WrittenAfterAction))
                return new NotificationSettingsLocationManager(_model.WrittenAfterAction).TryGetData<object>(locatingContext, getData);
            if (identityFrame == (ControlSettingsDataLocationTable.AudioSelecter))
            {
                // Audio and keyboard resolve only while their feature is on. getData is optional,
                // so a call can test whether the value exists without reading it.
                if (!_model.SoundSettings.UseSound)
                    return false;
                if (getData != null)
                    getData(_model.SoundSettings.Audio);
                return true;
            }
            if (identityFrame == (ControlSettingsDataLocationTable.KeyboardId))
            {
                if (!_model.UseKeyboard)
                    return false;
                if (getData != null)
                    getData(_model.KeyId);
                return true;
            }
            // Safety texts resolve whatever IsRecordOperation is set to, unlike the checker, which
            // validates them only while it is true.
            if (identityFrame != (ControlSettingsDataLocationTable.SafetySettings))
                throw new NotRecognizedLocationFrameException(identityFrame);
            else
                return new LocalizedTextsDataLocationManager(_model.SafetySettings.LocalizedTexts).TryGetData<object>(locatingContext, getData);
        }
    }
}
