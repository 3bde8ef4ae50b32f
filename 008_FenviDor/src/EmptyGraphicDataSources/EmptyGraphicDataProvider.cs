/*
 * Provides a graphic build strategy that yields no font text, whatever model or build context it
 * receives.
 */
using System.Collections.Generic;
using System.Linq;


namespace EmptyGraphicDataSources
{
	using FontItems;
    using BuildContexts;
    using FenviDor.Hmi.Components;

    internal class EmptyGraphicDataProvider : ComponentRendering.GraphicBuildStrategy
    {
        public override System.Collections.Generic.IEnumerable<FontItems.FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphicModel, BuildContexts.IBuildContext buildContext)
        {
            // Both arguments are ignored, and the result is an empty sequence rather than null.
            return Enumerable.Empty<FontItems.FontText>();
        }
    }
}
