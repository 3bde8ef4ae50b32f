/*
 * Resolves a location path under a word condition to one of its two numbers. The next frame picks
 * NumberAValue or NumberBValue, and the remaining frames go to a NumberLocationManager over that
 * number. A is always reachable, and any other identity frame throws
 * NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition{
    public class WordConditionLocationManager:LocationManager{
        private readonly IWordConditionModel _model;

        /// <inheritdoc />
        public WordConditionLocationManager([NotNull] IWordConditionModel model){
            if (model == null){
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null){
            // A null context fails at once, before any frame is taken.
            if (locatingContext == null){
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so the number manager sees only the frames that follow
            // it.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == WordConditionLocationTable.NumberAValue){
                NumberLocationManager numberLocationManager = new NumberLocationManager(_model.AValue);
                return numberLocationManager.TryGetData(locatingContext, getData);

            }
            // B is reachable only when the relationship is not None; otherwise false,
            // matching the address provider, which never reports B addresses then.
            if (locationFrame == WordConditionLocationTable.NumberBValue){
                if (_model.RelationshipAB != RelationshipType.None){
                    NumberLocationManager numberLocationManager = new NumberLocationManager(_model.BValue);
                    return numberLocationManager.TryGetData(locatingContext, getData);
                }

                return false;
            }

            // An unknown frame throws rather than returning false, unlike a B path under None.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
