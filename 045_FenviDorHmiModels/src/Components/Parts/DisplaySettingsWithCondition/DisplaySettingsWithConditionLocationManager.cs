/*
 * Resolves locating paths for a display settings part with a condition by handing the whole path
 * to the manager of its Settings, since this wrapper adds no frame of its own.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Models.Locating;

    public class DisplaySettingsWithConditionLocationManager : LocationManager
    {
        private readonly IDisplaySettingsWithConditionModel _model;

        public DisplaySettingsWithConditionLocationManager([NotNull] IDisplaySettingsWithConditionModel model)
        {
            this._model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // No frame is dequeued here, so the context reaches
            // DisplaySettingsWithoutPositionLocationManager exactly as it was received.
            return new DisplaySettingsWithoutPositionLocationManager(this._model.Settings).TryGetData<object>(locatingContext, getData);
        }
    }
}
