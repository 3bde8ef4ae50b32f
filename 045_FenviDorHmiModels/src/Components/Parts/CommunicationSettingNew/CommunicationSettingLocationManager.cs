/*
 * Resolves a location path inside a communication setting to the data it names. One frame is taken
 * from the locating context. The ConditionControl frame passes the rest of the context to a
 * ConditionControlLocationManager, and any other frame raises NotRecognizedLocationFrameException.
 */
#region

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    public class CommunicationSettingLocationManager : LocationManager
    {
        private readonly ICommunicationSettingData _model;

        public CommunicationSettingLocationManager([NotNull] ICommunicationSettingData model)
        {
            _model = model ?? throw new System.ArgumentNullException(nameof (model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, System.Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new System.ArgumentNullException(nameof (locatingContext));
            }

            // Dequeue consumes the frame, so the nested manager sees only what follows it; for
            // example, with ConditionControl then UserLevelCondition, this manager takes the first
            // frame and the nested one the second.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == CommunicationSettingLocationTable.ConditionControl)
            {
                return new FenviDor.Hmi.Models.Components.Common.ConditionControl.ConditionControlLocationManager(_model.ConditionControl).TryGetData<object>(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
