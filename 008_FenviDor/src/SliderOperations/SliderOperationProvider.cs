/*
 * Yields operation-record entries for a slider model from the operation message in
 * ControlSettingInfo, provided that block's IsRecordOperation flag is set.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;

namespace SliderOperations
{
    internal class SliderOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = this.CastModel<SliderModel>(it);
            // If the flag is false, the result is empty rather than null, so the slider
            // contributes no entries.
            if (graphicsModel.ControlSettingInfo.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingInfo.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
