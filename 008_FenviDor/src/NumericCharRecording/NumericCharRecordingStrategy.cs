/*
 * Produces record entries for a numeric character part only when its safety settings enable
 * operation recording, taking them from that part's localized texts with the build context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;

using OperationRecordStrategies;

using LocalizedTextExtensions = LocalizedTextLibrary.LocalizedTextExtensions;

namespace NumericCharRecording {
    class NumericCharRecordingStrategy : GraphicStrategy {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel graphic, BuildContexts.IBuildContext buildContext) {
            var model = CastModel<NumericCharModel>(graphic);
            // Only an exact true records; any other value returns an empty sequence rather than
            // null, so callers can flatten the result.
            if(model.ControlSettingsData.SafetySettings.IsRecordOperation == true) {
                return LocalizedTextExtensions.GetLocalizedTexts(model.ControlSettingsData.SafetySettings.LocalizedTexts, buildContext);
            } else {
                return Enumerable.Empty<Tuple<string, int>>();
            }

        }
    }
}
