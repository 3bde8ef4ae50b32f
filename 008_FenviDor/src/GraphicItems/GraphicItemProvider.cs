/*
 * Yields a single FontText for a G-code editor graphic. Its font comes from a named font style in
 * the current project or from the model's own font, and falls back to the default font when the
 * chosen source gives nothing.
 */
using System.Collections.Generic;
using TextRendering;
using BuildContexts;
using pFBDWqV1LE9ptoU2qVn;
using xkOybG3OMjZMubZtaQ;
using FenviDor.Font;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using System.Runtime.CompilerServices;

namespace GraphicItems
{
    internal class GraphicItemProvider : ChartPartBase
    {
        /// <summary>
        /// グラフィックデータから初期文字情報を取得
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<FontText> GetGraphicItems(IGraphicModel graphic, BuildContext source)
        {
            GCodeEditorModel gCodeEditorModel = GraphicModelAccessor.nSHhJfO9XG<GCodeEditorModel>(graphic);
            NewFontWithFontStyleData fontWithStyle = gCodeEditorModel.FontData.FontWithStyle;
            INewFontInfo value;
            // When font styles are in use, the style name is looked up in the current project's
            // font style library; with no open project, the lookup is skipped.
            if (fontWithStyle.UseFontStyle)
            {
                var project = HmiServices.ProjectService.CurrentProject;
                value = null;
                if (project != null)
                {
                    value = project.Services.FontStyleLibraryService.GetNewFontByFontStyleName(fontWithStyle.FontStyleName);
                }
                // A missing project and an unknown style name both end here with the default font.
                if (value == null)
                {
                    value = new NewFontData(NewFontDto.Default());
                }
            }
            else
            {
                value = fontWithStyle.Font;
                if (value == null)
                {
                    value = new NewFontData(NewFontDto.Default());
                }
            }
            // The chosen font is never null at this point; it is wrapped in an adapter to the
            // editable font info type.
            yield return new FontText(new NewFontInfoToEditableFontInfoAdapter(value), nsbeV1DOmh());
        }
    }
}
