/*
 * Yields operation-record entries for a window-selector model, built from its operation message
 * and the build context, only when its control settings enable recording.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;

namespace WindowSelectorOperations
{
    internal class WindowSelectorOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((WindowSelectorModel)this.CastModel<WindowSelectorModel>(it));
            // A false flag returns an empty sequence, not null, so enumerating the result needs no
            // null check.
            if (graphicsModel.ControlSettingsProperty.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingsProperty.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
