/*
 * Collects font text for a sliding part's scale, yielding the same fixed character set as the
 * scale strategy in the scale property font, but only when the scale is shown and its use flag is
 * set.
 */
using System.Collections.Generic;


namespace SlidingGraphicData
{
	using FontItems;
    using BuildContexts;
    using FenviDor.Hmi.Components;

    using FenviDor.Hmi.Models.Components.Parts.SlidingPart;

    using FenviDor.Hmi.Models.Components.Parts;

    internal class SlidingDataProvider : ComponentRendering.GraphicBuildStrategy
    {
        public override System.Collections.Generic.IEnumerable<FontItems.FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphicModel, BuildContexts.IBuildContext buildContext)
        {
            // The generic model is converted to a sliding model, and the build context goes
            // unused.
            SlidingModel Sliding = GraphicExtensions.GraphicModelExtensions.CastTo<SlidingModel>(graphicModel);
	        // The nested ifs act as a logical AND: DisplayScale is checked first, and if either it
	        // or IsUseFlag is false, nothing is yielded.
	        if(Sliding.SlidingScale.ScalePropertyInfo.DisplayScale) if(Sliding.SlidingScale.ScalePropertyInfo.IsUseFlag) yield return new FontItems.FontText(Sliding.SlidingScale.ScalePropertyInfo.FontInfo, "0123456789ABCDEFabcdef+.-:/*%");
        }
    }
}
