/*
 * Works out which font and which characters a numeric or character part needs, as FontText items.
 * The font is either the part's own font or one looked up by style name in the current project's
 * font style library, with a default font whenever neither yields one. The operation attribute
 * then selects the text to yield. Since the method is an iterator, none of this runs until the
 * result is enumerated.
 */
using System.Collections.Generic;
using BuildContexts;
using ComponentRendering;
using FontItems;
using GraphicExtensions;
using FenviDor.Font;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace NumericCharPartProviders
{
    internal class NumericCharSegmentProvider : GraphicBuildStrategy
    {
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
        {
            NumericCharModel numericCharModel = GraphicModelExtensions.CastTo<NumericCharModel>(graphic);

            INewFontInfo fontInfo;
            // Without a font style, the part's own font is used, and a null font is replaced by
            // the default.
            if (!numericCharModel.FontData.FontWithStyle.UseFontStyle)
            {
                fontInfo = numericCharModel.FontData.FontWithStyle.Font ?? new NewFontData(NewFontDto.Default());
            }
            else
            {
                // With no current project the lookup is skipped, and an unknown style name also
                // returns null; both cases fall back to the default font below.
                var currentProject = HmiServices.ProjectService.CurrentProject;
                fontInfo = currentProject == null
                    ? null
                    : currentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(numericCharModel.FontData.FontWithStyle.FontStyleName);
                if (fontInfo == null)
                {
                    fontInfo = new NewFontData(NewFontDto.Default());
                }
            }
            // Every FontText yielded below shares this one adapter.
            var valueFontInfoGen = new NewFontInfoToEditableFontInfoAdapter(fontInfo);

            // Numeric display and input take a fixed character set; any attribute other than the four
            // checked here yields nothing.
            if (numericCharModel.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                numericCharModel.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                yield return new FontText(valueFontInfoGen, "0123456789ABCDEFabcdef+.-:/*%");
            }

            if (numericCharModel.NormalData.OperationAttrib == OperationAttrib.CharDisplay ||
                numericCharModel.NormalData.OperationAttrib == OperationAttrib.CharInput)
            {
                // Encodings limited to ASCII need only the ASCII set; any other encoding yields
                // the builder's AllTextMarker instead of an explicit character list.
                if (numericCharModel.CharSettingData.Encoding.IsOnlyAscii)
                {
                    yield return new FontText(valueFontInfoGen, GetAsciiCharset());
                }
                else
                {
                    yield return new FontText(valueFontInfoGen, FontCache.FontCacheBuilder.AllTextMarker);
                }
            }
        }
    }
}
