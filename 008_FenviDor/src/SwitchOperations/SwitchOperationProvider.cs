/*
 * Yields operation-record entries for a switch model from its control-settings operation message,
 * and yields none when IsRecordOperation is false.
 */
using FenviDor.Hmi.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace SwitchOperations
{
    internal class SwitchOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((SwitchModel)this.CastModel<SwitchModel>(it));
            // The empty sequence below keeps the return non-null, so callers can enumerate it
            // directly.
            if (graphicsModel.ControlSettingsProperty.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingsProperty.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
