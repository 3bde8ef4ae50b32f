using FontItems;
using BuildContexts;
using GraphicExtensions;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Components;

namespace MeterLabels
{
    /// <summary>
    /// Collects the font text used by the scale labels of a meter part.
    /// </summary>
    /// 
    class MeterLabelBuilder : ComponentRendering.GraphicBuildStrategy
    {
        /// <summary>
        /// Returns the font texts needed by the meter scale, if the scale is displayed and used.
        /// </summary>
        /// <param name="graphic">Graphic object.</param>
        /// <returns>IEnumerable&lt;FontText&gt; Enumerator.</returns>
        /// <remarks>
        /// </remarks>
        public override IEnumerable<FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphic, IBuildContext designResource)
        {
            MeterModel graphicMeterPart = GraphicModelExtensions.CastTo<MeterModel>(graphic);
            // Both flags must be set; if the scale is hidden or unused, the sequence is empty and
            // the font needs no extra characters.
            if (graphicMeterPart.MeterScaleAndMarkInfo.ScalePropertyInfo.DisplayScale && graphicMeterPart.MeterScaleAndMarkInfo.ScalePropertyInfo.IsUseFlag)
            {
                // The character set covers the digits, hex letters in both cases and the signs a
                // scale label may show, so every label can be drawn from it.
                yield return new FontText(graphicMeterPart.MeterScaleAndMarkInfo.ScalePropertyInfo.FontInfo, "0123456789ABCDEFabcdef+.-:/*%");
            }
        }
    }
}
