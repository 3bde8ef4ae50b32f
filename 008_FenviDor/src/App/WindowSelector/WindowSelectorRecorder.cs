/*
 * Builds the operation entries recorded for a window selector. When the control settings mark the
 * operation as recorded, the operation message is expanded against the parent build context;
 * otherwise the result is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart;

namespace App.WindowSelector
{
    internal class WindowSelectorRecorder : SelectorRecorderBase
    {
        public override IEnumerable<Tuple<string, int>> BuildOperationTuples(IGraphicModel graphicModel,
            BuildContextModels.BuildContext parent)
        {
            var widget = GetModel<WindowSelectorModel>(graphicModel);
            if (widget.ControlSettingsProperty.IsRecordOperation)
            {
                return OperationMessages.GenerateOperation(widget.ControlSettingsProperty.OperationMsg, parent);
            }

            // An empty sequence is returned instead of null, so the result can be enumerated
            // without a null check.
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
