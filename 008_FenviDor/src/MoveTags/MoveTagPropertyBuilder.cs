using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FontItems;
using BuildContexts;
using GraphicExtensions;
using LocationState;
using TagTextCache;
using System;
using System.Collections.Generic;

namespace MoveTags
{
    /// <summary>
    /// Collects the font texts of the tag bound to a move part.
    /// </summary>
    class MoveTagPropertyBuilder : ComponentRendering.GraphicBuildStrategy
    {
        /// <summary>
        /// Returns the font texts of the tag bound to the move part.
        /// </summary>
        /// <param name="graphic">Graphic object.</param>
        /// <param name="designResource">Graphic Design resource</param>
        /// <returns>IEnumerable&lt;FontText&gt; Enumerator.</returns>
        /// <remarks>
        /// </remarks>
        public override IEnumerable<FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphic, IBuildContext designResource)
        {
            MoveModel moveTarget = GraphicModelExtensions.CastTo<MoveModel>(graphic);
            try
            {
                FenviDor.Build.Adapter.TagPropertyInfoBuildAdapter tagBuildAdapter = new FenviDor.Build.Adapter.TagPropertyInfoBuildAdapter(moveTarget.NewTag);
                // The sequence is returned directly rather than yielded, so a failure in building
                // the adapter or resolving the texts raises here and is caught below.
                return TagTextResolver.GetTagTexts(tagBuildAdapter, designResource, null);
            }
            catch (Exception)
            {
                // Any failure becomes a build error that carries the component's location and
                // points to its tag property page, so the designer can show where to fix it.
                LocationFrames buildErrorInfo = new LocationFrames();
                buildErrorInfo.ComponentLocationFrame = moveTarget.GetLocationFrame();
                buildErrorInfo.TabItemLocationFrame = MoveLocationTable.TagProperty;

                throw buildErrorInfo;
            }
        }
    }
}
