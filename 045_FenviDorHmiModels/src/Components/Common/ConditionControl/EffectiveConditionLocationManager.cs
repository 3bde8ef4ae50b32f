/*
 * Resolves a location path inside an effective-condition model by taking one identity frame and
 * checking it against the model's active mode. User-level and user-permission frames end the path,
 * the logic frame hands the rest of the path and the callback to
 * LogicControlConditionLocationManager, and an unrecognised frame throws
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    public class EffectiveConditionLocationManager : LocationManager
    {
        readonly IEffectiveConditionData _model;

        public EffectiveConditionLocationManager([NotNullAttribute] IEffectiveConditionData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // An empty path refers to the model itself and counts as found, without calling
            // getData.
            if (!locatingContext.HasFrame) return true;

            var condType = locatingContext.Dequeue<IdentityLocationFrame>();
            // For these two frames the result only says whether the model is in that mode, and
            // getData is never called.
            if (condType == ConditionControlLocationTable.UserLevelCondition) {
                return _model.IsUserLevel;
            }
            if (condType == ConditionControlLocationTable.UserPermissionCondition) {
                return _model.IsUserPermission;
            }
            if (condType == ConditionControlLocationTable.LogicCondition) {
                if (!_model.IsLogicControl) return false;
                return new LogicControlConditionLocationManager(_model.LogicControlCondition).TryGetData<object>(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(condType);
        }
    }
}
