/*
 * Yields the font texts for a file-browser graphic. When the normal info selects the bitmap font
 * type, it yields one FontText that pairs a default font with the cache builder's all-text marker.
 * The default font is named after the font file service's default family.
 */
namespace FileBrowserRendering
{
    using BuildContexts;
    using ComponentRendering;
    using Torvoto.Core;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.FileBrowserPart;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
    using FenviDor.Services;
    using FontCache;
    using FontItems;
    using GraphicExtensions;
    using Reversible;
    using System.Collections.Generic;

    internal class FileBrowserLabelProvider : GraphicBuildStrategy
    {
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
        {
            var model = GraphicModelExtensions.CastTo<FileBrowserModel>(graphic);

            // Any font type other than BitmapFont falls through the switch, so the sequence is
            // then empty.
            switch (model.NormalInfo.FontType)
            {
                case FileBrowserFontType.BitmapFont:
                    {
                        // A fresh font info is built on each enumeration, since the iterator body
                        // runs again every time.
                        var fontInfo = CreateDefaultFontInfo();
                        yield return new FontText(fontInfo, FontCacheBuilder.AllTextMarker);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the font name is set, taken from the default font family of the font file service;
        /// other font fields keep what a new FontInfo starts with.
        /// </summary>
        private static IFontInfo CreateDefaultFontInfo()
        {
            var fontData = FenviDor.Models.HMI.FontInfo.CreateAsChild();
            fontData.FontName = FenviDor.Services.Fs.FontFileService.DefaultFontFamily.Source;
            return fontData;
        }
    }
}
