/*
 * Builds the title text graphics for a popup window model, yielding them only when its control bar
 * and title are both shown.
 */
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using System.Collections.Generic;
using System.Linq;

namespace PopupTitleBar
{
    class PopupTitleBarProvider : ComponentRendering.GraphicBuildStrategy
    {
        public override IEnumerable<FontItems.FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel model, BuildContexts.IBuildContext context)
        {
            PopupWindowModel popupWindow = GraphicExtensions.GraphicModelExtensions.CastTo<PopupWindowModel>(model);
            // If either flag is off, no title graphics are built.
            if (popupWindow.CommonInfo.IsWithWindowControlBar && popupWindow.CommonInfo.IsShowTitle)
            {
                return TitleTextBuilding.TitleTextBuilder.EnumerateTitleFonts(popupWindow.CommonInfo.Title, context);
            }
            // Empty sequence, not null.
            return Enumerable.Empty<FontItems.FontText>();
        }

    }
}
