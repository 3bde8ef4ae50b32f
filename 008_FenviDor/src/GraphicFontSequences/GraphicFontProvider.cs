/*
 * Yields one FontText for a G-code editor model, pairing its font with the result of
 * GetAsciiCharset; the font is found by style name in the current project's font style library, or
 * taken straight from the model.
 */
using System.Collections.Generic;
using BuildContexts;
using ComponentRendering;
using FenviDor.Font;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FontItems;
using GraphicExtensions;

namespace GraphicFontSequences
{
	internal class GraphicFontProvider : GraphicBuildStrategy
	{
		/// <summary>
		/// As an iterator, this runs only when the result is enumerated.
		/// </summary>
		public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
		{
			var rollCanvas = graphic.CastTo<GCodeEditorModel>();
			object fontInfo = null;
			if (rollCanvas.FontData.FontWithStyle.UseFontStyle)
				fontInfo = HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(rollCanvas.FontData.FontWithStyle.FontStyleName);
			else
				fontInfo = rollCanvas.FontData.FontWithStyle.Font;
			// When there is no current project, the lookup gives null or the model has no font,
			// the default font is used.
			if (fontInfo == null)
				fontInfo = new NewFontData(NewFontDto.Default());
			yield return new FontText(new NewFontInfoToEditableFontInfoAdapter((INewFontInfo)fontInfo), GetAsciiCharset());
		}
	}
}
