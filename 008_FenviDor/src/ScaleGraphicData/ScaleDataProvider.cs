/*
 * Collects the font text that a scale component needs: when the scale's normal info has its use
 * flag set, it yields that info's font paired with a fixed set of digits, hexadecimal letters and
 * signs.
 */
using System.Collections.Generic;


namespace ScaleGraphicData
{
	using FontItems;
    using BuildContexts;
    using FenviDor.Hmi.Components;

    using FenviDor.Hmi.Models.Components.Graphicses.Scale;

    using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;

    internal class ScaleDataProvider : ComponentRendering.GraphicBuildStrategy
    {
        public override System.Collections.Generic.IEnumerable<FontItems.FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphicModel, BuildContexts.IBuildContext buildContext)
        {
            // The generic model is converted to a scale model, and the build context is never
            // read.
            ScaleModel Scale = GraphicExtensions.GraphicModelExtensions.CastTo<ScaleModel>(graphicModel);
            ScaleNormalModel ScaleNormal = Scale.NormalInfo;
	        // At most one font text comes out, so a clear flag gives an empty sequence.
	        if (ScaleNormal.IsUseFlag) yield return new FontItems.FontText(ScaleNormal.FontInfo, "0123456789ABCDEFabcdef+.-:/*%");
        }
    }
}
