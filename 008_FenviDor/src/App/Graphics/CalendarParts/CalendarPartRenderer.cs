/*
 * Casts the graphic to CalendarAndTimeModel and yields one pair: its numeric character font with a
 * fixed string of digits, letters, signs and a space.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts;
namespace App.Graphics.CalendarParts {
    class CalendarPartRenderer : ComponentRendering.GraphicBuildStrategy {
        public override IEnumerable<FontItems.FontText> BuildGraphics ( IGraphicModel graphic , BuildContexts.IBuildContext args ) {
            CalendarAndTimeModel sec = GraphicExtensions.GraphicModelExtensions.CastTo < CalendarAndTimeModel > ( graphic );
            // No flag is checked here, unlike the bar renderer, so every calendar graphic yields
            // this pair.
            yield return new FontItems.FontText (
                sec . CalendarAndTimeNormalInfo . NumericCharFont ,
                "0123456789MonTurWedhFiSatnPMA+.-:/ "
            );
            yield break;
        }
    }
}
