/*
 * Yields operation-record entries for a switch-change model by passing its operation message and
 * the build context to TitleTextBuilder, gated on the control settings' recording flag.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;

namespace SwitchChangeOperations
{
    internal class SwitchChangeOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((SwitchChangeModel)this.CastModel<SwitchChangeModel>(it));
            // Without that flag, an empty sequence comes back, so this model adds nothing to the
            // records.
            if (graphicsModel.ControlSettingsProperty.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingsProperty.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
