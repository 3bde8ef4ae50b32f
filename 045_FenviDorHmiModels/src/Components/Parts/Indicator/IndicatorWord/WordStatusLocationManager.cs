/*
 * Resolves a location path inside one word status of an indicator. The only frame it accepts is
 * WordCondition, after which the rest of the path goes to WordConditionLocationManager for that
 * status's condition.
 */
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    public class WordStatusLocationManager : LocationManager
    {
        private readonly FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus _model;

        public WordStatusLocationManager(FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus model)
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

            // Dequeues one identity frame from the shared context, so the condition manager
            // receives only the frames after it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == IndicatorWordLocationTable.WordCondition)
            {
                return (new WordConditionLocationManager(_model.WordCondition)
                    .TryGetData<object>(locatingContext, getData));
            }

            // Any other first frame throws NotRecognizedLocationFrameException instead of
            // returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
