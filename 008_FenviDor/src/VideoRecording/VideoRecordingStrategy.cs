/*
 * Produces record entries for a media player only when its control settings enable operation
 * recording, building per-language texts from its operation message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.VideoMediaPart;

using OperationRecordStrategies;

using TitleTextBuilder = TitleTextBuilding.TitleTextBuilder;

namespace VideoRecording {
    class VideoRecordingStrategy : GraphicStrategy {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel graphic, BuildContexts.IBuildContext buildContext) {
            var med = CastModel<MediaPlayerModel>(graphic);
            // Any value other than true yields an empty sequence, never null, so the caller's
            // flattening still works.
            if (med.ControlSettingsProperty.IsRecordOperation == true) {
                return TitleTextBuilder.EnumerateLanguageTexts(med.ControlSettingsProperty.OperationMsg, buildContext);
            } else {
                return Enumerable.Empty<Tuple<string, int>>();
            }
        }
    }
}
