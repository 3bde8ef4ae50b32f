/*
 * Resolves a location path inside a trigger condition by reading one frame and handing the rest of
 * the path to the word condition's own location manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.TriggerConditions;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.TriggerConditions
{
    public class TriggerConditionLocationManager : LocationManager
    {
        private readonly ITriggerConditionModel _model;

        public TriggerConditionLocationManager([NotNull] ITriggerConditionModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Consumes exactly one frame, so the word condition manager sees only the remaining
            // frames.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == TriggerConditionLocationTable.wordconditionbox)
            {
                // The check short-circuits. For a non-word condition it returns false without
                // building the nested manager or consuming more frames.
                return _model.Condition == AddressType.Word && new WordConditionLocationManager(_model.WordCondition).TryGetData(
                        locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
