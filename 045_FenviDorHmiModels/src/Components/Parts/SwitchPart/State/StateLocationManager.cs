/*
 * Resolves a location path inside one state by consuming its first frame and passing the rest to
 * the range condition's location manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.State
{
    public class StateLocationManager : LocationManager
    {
        private readonly IStateModel _model;

        public StateLocationManager([NotNull] IStateModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            // Dequeue removes the frame, so the context handed on below starts at the frame after
            // wordConditionBox1.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

			if(locationFrame== IndicatorPropertyLocationTable.wordConditionBox1)
            {
                return new WordConditionLocationManager(_model.RangeConditionInfo).TryGetData<object>(locatingContext, getData);
            }
			// Any frame other than wordConditionBox1 is rejected with an exception rather than a
			// false result.
			throw new NotRecognizedLocationFrameException(locationFrame);
		}
    }
}
