/*
 * Yields operation-record entries for a single-selector model, built by TitleTextBuilder from its
 * operation message and the build context, but only when its control settings enable recording.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;

namespace SingleSelectorOperations
{
    internal class SingleSelectorOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((SingleSelectorModel)this.CastModel<SingleSelectorModel>(it));
            // When recording is off, an empty sequence is returned instead of null, so callers can
            // enumerate the result without checks.
            if (graphicsModel.ControlSettingsProperty.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingsProperty.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
