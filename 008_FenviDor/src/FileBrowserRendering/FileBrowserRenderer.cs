/*
 * Yields the fonts a file browser part needs: a single ScaleText when the normal font type is
 * Size1280x1024, otherwise an empty sequence.
 */
using AG5BErm9b7YYRN5FdK7;
using B85kT3e2P5HHbxGmAu;
using bbsK8l326UT1q01Ejhv;
using ckqtcwmCtFPGmjaUsMP;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Services;
using ServiceHosting;
using System.Collections.Generic;

namespace FileBrowserRendering
{
    internal class FileBrowserRenderer : GraphicPartRenderer
    {
        public override IEnumerable<ScaleText> Render(IGraphicModel graphic, ServiceHost context)
        {
            var fileBrowser = ComponentLookup.QbWFYofvxe<FileBrowserModel>(graphic);

            // Any other font type skips this block and ends the iterator with no entries.
            if (fileBrowser.NormalInfo.FontType == FileBrowserFontType.Size1280x1024)
            {
                yield return new ScaleText(CreateFont(), FontConstants.v63CpdaeI4);
                yield break;
            }
        }

        /// <summary>
        /// Each call builds a new FontData and sets only FontName, from the Source of the font file
        /// service's default family.
        /// </summary>
        private static IFontInfo CreateFont()
        {
            var font = new FontData();
            var service = Fs.FontFileService;
            font.FontName = service.DefaultFontFamily.Source;
            return font;
        }
    }
}
