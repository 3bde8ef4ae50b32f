/*
 * Supplies the font texts for a locus part by passing the part's tag property and the build
 * context to the shared tag text resolver.
 */
namespace Locus.Behaviors
{
    using System.Collections.Generic;
    using global::BuildContexts;
    using global::ComponentRendering;
    using global::FontItems;
    using global::GraphicExtensions;
    using global::TagTextCache;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components.Parts.LocusPart;
    internal class LocusTagDataSource : GraphicBuildStrategy
    {
        #region BuildGraphics(IGraphicModel graphicModel, IBuildContext context)
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphicModel, IBuildContext context)
        {
            // The graphic model is cast to LocusModel to reach its tag property, and the third
            // argument is passed as null. Whatever sequence the resolver produces is returned as
            // is, with no filtering.
            return TagTextResolver.GetTagTexts(GraphicModelExtensions.CastTo<LocusModel>(graphicModel).TagProperty, context, null);
        }
        #endregion
    }
}
