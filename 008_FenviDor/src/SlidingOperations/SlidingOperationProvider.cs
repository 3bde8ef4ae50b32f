/*
 * Yields operation-record entries for a sliding model, built from its ControlSettings operation
 * message and the build context, only when recording is enabled there.
 */
using FenviDor.Hmi.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;

namespace SlidingOperations
{
    internal class SlidingOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((SlidingModel)this.CastModel<SlidingModel>(it));
            // A disabled flag yields an empty sequence, never null, so the caller can merge
            // results without a guard.
            if (graphicsModel.ControlSettings.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettings.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
