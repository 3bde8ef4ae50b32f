/*
 * Casts the graphic to BarModel and lazily yields one font-and-text pair for each text element the
 * bar shows. The percentage label adds a pair, and the scale labels add one only when the scale is
 * both displayed and flagged for use. A bar that shows neither yields nothing. Both pairs use the
 * same fixed character string.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
namespace App.Graphics.BarParts {
    class BarPartRenderer : ComponentRendering.GraphicBuildStrategy {
        public override IEnumerable<FontItems.FontText> BuildGraphics ( IGraphicModel graphic , BuildContexts.IBuildContext args ) {
            BarModel bar = GraphicExtensions.GraphicModelExtensions.CastTo < BarModel > ( graphic );
            if ( bar . BarScaleAndMarkInfo . IsShowPercentage ) {
                yield return new FontItems.FontText (
                    bar . BarScaleAndMarkInfo . FontInfo ,
                    "0123456789ABCDEFabcdef+.-:/*%"
                );
            }
            if ( bar . BarScaleAndMarkInfo . ScalePropertyInfo . DisplayScale ) {
                // Both scale flags must be set, so a displayed scale without the use flag adds no
                // pair.
                if ( bar . BarScaleAndMarkInfo . ScalePropertyInfo . IsUseFlag ) {
                    yield return new FontItems.FontText (
                        bar . BarScaleAndMarkInfo . ScalePropertyInfo . FontInfo ,
                        "0123456789ABCDEFabcdef+.-:/*%"
                    );
                }
            }
            yield break;
        }
    }
}
