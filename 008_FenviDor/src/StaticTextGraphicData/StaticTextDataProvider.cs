/*
 * Gathers font text for static text components by converting the generic model and handing its
 * normal info, the model itself and the build context to a shared static text builder.
 */
using System.Collections.Generic;


namespace StaticTextGraphicData
{
	using FontItems;
    using BuildContexts;
    using FenviDor.Hmi.Components;

    using FenviDor.Hmi.Models.Components.Graphicses.StaticText;

    internal class StaticTextDataProvider : ComponentRendering.GraphicBuildStrategy
    {
        public override System.Collections.Generic.IEnumerable<FontItems.FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel graphicModel, BuildContexts.IBuildContext buildContext)
        {
            StaticTextModel model = GraphicExtensions.GraphicModelExtensions.CastTo<StaticTextModel>(graphicModel);
            // The builder's sequence is returned as is, so its order and evaluation come from
            // GetTextRuns.
            return StaticTextRendering.StaticTextBuilder.GetTextRuns(model.NormalInfo, model, buildContext);
        }
    }
}
