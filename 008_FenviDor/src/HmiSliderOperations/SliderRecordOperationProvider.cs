/*
 * Turns a slider's recorded-operation setting into name/number pairs for the build. When recording
 * is off, it returns an empty sequence rather than null.
 */
using BuildContexts;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.VarianceObserve;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HmiSliderOperations
{
    /// <summary>
    /// 可滑动控件操作记录完成器
    /// </summary>
    class SliderRecordOperationProvider : SliderOperationProviderBase
    {
        public override IEnumerable<Tuple<string, int>> GetRecordOperations(IGraphicModel model, IBuildContext buildContext)
        {
            var slider = As<SliderModel>(model);

            if (!slider.ControlSettingInfo.IsRecordOperation) return Enumerable.Empty<Tuple<string, int>>();

            // Only reached when recording is on; the pairs come from the slider's operation
            // message combined against the build context.
            return PairCombiner.Combine(slider.ControlSettingInfo.OperationMsg, buildContext);
        }
    }
}
