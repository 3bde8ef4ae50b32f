/*
 * Resolves a location path inside a PLC trigger condition to one of its graphics conditions. The
 * only accepted first frame is TriggerCondition, followed by an index frame. The indexed graphics
 * condition's manager then handles the remaining frames from the same context.
 */
using System;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// 表示关于<see cref="IPLCTriggerConditionModel"/>的<see cref="LocationManager"/>。
    /// </summary>
    public class PLCTriggerConditionLocationManager : LocationManager
    {
        private readonly IPLCTriggerConditionModel _model;
    
        /// <summary>
        /// 使用指定的<see cref="IPLCTriggerConditionModel"/>初始化<see cref="PLCTriggerConditionLocationManager"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPLCTriggerConditionModel"/>。</param>
        public PLCTriggerConditionLocationManager([NotNull] IPLCTriggerConditionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Removes the first frame; any frame other than TriggerCondition ends in the exception
            // below.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == PLCControlConfigLocationTable.TriggerCondition)
            {
                // Graphics conditions can be reached only while the trigger type is Condition; for
                // other types the path is reported as not found.
                if (_model.Condition == PLCTriggerConditionType.Condition)
                {
                    // The next frame must be an index that falls inside the condition list; index
                    // 0 picks the first condition.
                    var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                    return new GraphicsConditionLocationManager(_model.ConditionControls.ToList()[index]).TryGetData(locatingContext, getData);
                }

                return false;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
