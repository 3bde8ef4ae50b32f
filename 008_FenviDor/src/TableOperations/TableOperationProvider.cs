/*
 * Yields operation-record entries for a table model, but only for a table that is both selectable
 * and set to record operations.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;
using TitleTextBuilding;

namespace TableOperations
{
    internal class TableOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            var graphicsModel = ((TableModel)this.CastModel<TableModel>(it));
            // Both conditions must hold: for example, a table with IsRecordOperation true but
            // CanSelected false falls through and returns an empty sequence.
            if (graphicsModel.NormalInfo.CanSelected && graphicsModel.ControlSettingInfo.IsRecordOperation)
            {
                return TitleTextBuilder.EnumerateLanguageTexts(graphicsModel.ControlSettingInfo.OperationMsg, model);
            }
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
