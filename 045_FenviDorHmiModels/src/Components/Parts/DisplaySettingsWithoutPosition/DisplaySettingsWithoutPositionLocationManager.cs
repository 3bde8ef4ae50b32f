/*
 * Follows a location path into display settings without a position. It removes one identity frame
 * from the locating context and passes the rest of the context to the location manager for the
 * part that frame names. DisplaySettingsWithoutPositionLocationTable defines the two frame names
 * and returns a new frame on every read.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Locating;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using FenviDor.Hmi.Models.Components.Common.OutputSettings;
    public class DisplaySettingsWithoutPositionLocationManager : LocationManager
    {
        private readonly IDisplaySettingsWithoutPositionData _model;

        public DisplaySettingsWithoutPositionLocationManager([NotNull] IDisplaySettingsWithoutPositionData model)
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
            // Dequeue removes this level's frame, so the child manager sees only the frames below
            // it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == DisplaySettingsWithoutPositionLocationTable.OutputSettings)
            {
                // The && short-circuits, so when CanOutputSettings is false the method returns
                // false and never builds a manager over a possibly null OutputSettings.
                return _model.CanOutputSettings &&
                    new OutputSettingsLocationManager(_model.OutputSettings).TryGetData(locatingContext, getData);
            }
            
            if (locationFrame == DisplaySettingsWithoutPositionLocationTable.ConditionControl)
            {
                return new ConditionControlLocationManager(_model.ConditionControl).TryGetData(
                    locatingContext,
                    getData);
            }

            // Any other frame is an error for the caller, not a false result.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    public static class DisplaySettingsWithoutPositionLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame ConditionControl
        {
            get { return new IdentityLocationFrame("ConditionControl"); }
        }

        public static IdentityLocationFrame OutputSettings
        {
            get { return new IdentityLocationFrame("OutputSettings"); }
        }
    }
}
