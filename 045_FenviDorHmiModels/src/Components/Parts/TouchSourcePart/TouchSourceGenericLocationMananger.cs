/*
 * Resolves a location path inside a touch source's generic settings back to the data stored there,
 * reversing the paths built by the address provider and the checker. GetDataCore takes the next
 * identity frame. If nothing follows it, the named address goes to getData and the result says
 * whether the current trigger condition or simulation mode uses it. If more frames follow, an
 * AddressLocationManager for that address resolves the rest. A TriggerConditions frame is followed
 * by an index frame selecting a condition model, which a GraphicsConditionLocationManager then
 * resolves.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// 一般性按键数据源配置的定位器
    /// </summary>
    public class TouchSourceGenericLocationMananger:LocationManager
    {
        private readonly ITouchSourceGenericModel _model;

        /// <summary>
        /// 构造一般性按键数据源的定位器
        /// </summary>
        /// <param name="model">一般性按键数据源的数据</param>
        public TouchSourceGenericLocationMananger([NotNull]ITouchSourceGenericModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 尝试获取定位结果
        /// </summary>
        /// <param name="locatingContext">定位的过程数据</param>
        /// <param name="getData">获取的数据</param>
        /// <returns>是否定位成功</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the frame, so whatever remains in locatingContext is the path below
            // this setting.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == TouchSourceLocationTable.TriggerBitAddress)
            {
                // At the final frame getData receives the address even when it is unused; only the
                // return value reports use. For example, frame WordParam1 with Swipe mode passes
                // WordParam1 to getData and returns false.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.TriggerBitAddress);
                    }

                    return _model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus;
                }

                // Further frames point inside the address itself, so resolution is delegated along
                // with the same getData callback.
                return new AddressLocationManager(_model.TriggerBitAddress).TryGetData(locatingContext, getData);
            }

            if (frame == TouchSourceLocationTable.TriggerWordAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.TriggerWordAddress);
                    }

                    return _model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue;
                }

                return new AddressLocationManager(_model.TriggerWordAddress).TryGetData(locatingContext, getData);
            }

            if (frame == TouchSourceLocationTable.WordParam1)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WordParam1);
                    }

                    return _model.TouchSimulationMode == TouchSimulationModes.SingleTouch;
                }

                return new AddressLocationManager(_model.WordParam1).TryGetData(locatingContext, getData);
            }

            if (frame == TouchSourceLocationTable.WordParam2)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WordParam2);
                    }

                    return _model.TouchSimulationMode == TouchSimulationModes.SingleTouch
                           || _model.TouchSimulationMode == TouchSimulationModes.Swipe;
                }

                return new AddressLocationManager(_model.WordParam2).TryGetData(locatingContext, getData);
            }

            if (frame == TouchSourceLocationTable.TriggerConditions)
            {
                if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.Condition)
                {
                    // The index frame must follow the TriggerConditions frame, and its value must
                    // lie from 0 to count minus 1, or the List indexer throws
                    // ArgumentOutOfRangeException.
                    var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                    return new GraphicsConditionLocationManager(_model.TriggerConditions.ToList()[index]).TryGetData(locatingContext, getData);
                }

                return true;
            }

            // Any frame that is not one of the five handled above is rejected, so new settings
            // need their own branch here.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
