/*
 * Fills a font library segment with two tables taken from a font registry: a table of font ids and
 * names, and a lookup of glyph images keyed by glyph metrics. For the lookup, each glyph key is
 * filtered, given the id of its font name, turned into a metrics key with attribute bits, and
 * paired with picture data. That picture data is either the key's own bitmap or a glyph rendered
 * from its font. The pairs are then sorted by metrics key before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace ImageFontBuilding
{
    internal class ImageFontBuilder
    {
        private readonly FontRegistry fontService;

        public ImageFontBuilder(FontRegistry fontService)
        {
            if (fontService == null)
                throw new ArgumentNullException("fontService");

            this.fontService = fontService;
        }

        /// <summary>
        /// Replaces both tables on the segment with freshly built ones; the build context is
        /// checked for null only.
        /// </summary>
        public void Build([NotNull]FontLibrarySegment libSeg, [NotNull]BuildContext buildContext)
        {
            if (libSeg == null)
                throw new ArgumentNullException("libSeg");

            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            libSeg.ImageFontList = GetImageFonts();
            libSeg.FontNames = GetFontNames();
        }

        private ImageFontSegments GetFontNames()
        {
            var fontNames = new ImageFontSegments();

            // Each registry entry becomes one id/name pair, in the order the registry yields them.
            foreach (Tuple<ushort, string> font in fontService.FontIdsAndNames())
            {
                fontNames.GetItems().Add(new IdValuePair<FontNameEntry>(font.Item1, new FontNameEntry { Name = font.Item2 }));
            }

            return fontNames;
        }

        private ImageFontLookup GetImageFonts()
        {
            var imageFontNameAndIds = fontService.ImageFontNameAndIds().ToList();
            List<GlyphKey> keys = fontService.GetAllImageFontKeys().ToList();
            var imageMaxIndex = keys.Count();
            var imageFonts = new ImageFontLookup();
            // Capacity is the full key count, an upper bound, because the query below only drops
            // keys.
            var dataAndIds = new List<Tuple<GlyphMetrics, PictureFont>>(imageMaxIndex);
            // A key survives if it has its own image, or if its display character is neither
            // carriage return nor line feed; && binds tighter than ||, so an image-backed line
            // break is still kept. Keys whose picture data comes back null are dropped too.
            dataAndIds.AddRange(keys.Where(imageFontKey => imageFontKey.ImageP != null || imageFontKey.GetDisplay() != '\r' && imageFontKey.GetDisplay() != '\n').
                        Select(imageFontKey => new { imageFontKey, picFtId = CreateImageFontKey(imageFontKey, GetPictureFontNameId(imageFontKey, imageFontNameAndIds)) }).
                        Select(a => new { a, picFontPrm = CreatePictureFontPrm(a.imageFontKey) }).
                        Where(b => b.picFontPrm != null).
                        Select(b => new Tuple<GlyphMetrics, PictureFont>(b.a.picFtId, b.picFontPrm)));

            // OrderBy is stable, so pairs with equal metrics keys keep the registry's key order.
            var sortedDataAndIds = dataAndIds.OrderBy(t => t.Item1);

            foreach (var t in sortedDataAndIds)
            {
                imageFonts.GetItems().Add(new KeyedPair<PictureFont, GlyphMetrics>(t.Item2, t.Item1));
            }

            return imageFonts;
        }

        private static ushort GetPictureFontNameId(GlyphKey imageFontKey, List<KeyValuePair<string, ushort>> imageFontNameAndIds)
        {
            // Single throws if the glyph's font name matches no entry, or more than one.
            return imageFontNameAndIds.Single(t => t.Key == imageFontKey.GetFontName()).Value;
        }

        private static GlyphMetrics CreateImageFontKey(GlyphKey k, ushort picFtId)
        {
            var key = new GlyphMetrics
                          {
                              Display = k.GetDisplay(),
                              PicFtId = picFtId,
                              GlyphIndex = k.GetGlyphIndex(),
                          };

            // The masks 1, 2 and 4 are distinct single bits, so these three flags combine
            // independently; a glyph with no outline that is also vertical gets 1 | 4 = 5.
            if (k.HasNoOutline())
            {
                key.Attr |= 1;
            }

            if (k.IsCompound())
            {
                key.Attr |= 2;
            }

            if (k.IsVertical())
            {
                key.Attr |= 4;
            }

            if (k.IsItalic())
            {
                BitHelper.SetBits(ref key.Attr, 8, 8, (ushort)(byte)k.GetPixelFormat());
            }

            if (k.ImageP != null)
            {
                BitHelper.SetBitOn(ref key.Attr, 7);
            }

            return key;
        }

        private static PictureFont CreatePictureFontPrm(GlyphKey k)
        {
            BitmapSource png = (BitmapSource)k.ImageP;
            // With no attached image, the glyph is rendered from its font and display character,
            // and the bitmap and info come from that result.
            if (png == null)
            {
                var promage = new PictureFont { VmbmpAddr = 2048 };
                var imageFontData = (Functions.ImageFontData)TextHelper.GetImageFont(k.GetDisplay(), k.GetFontName(), k.GetFont());
                promage.SetBmp(imageFontData.Data);
                promage.Infos = imageFontData.Infos;
                return promage;
            }

            var picFontPrm = new PictureFont
                                 {
                                     VmbmpAddr = 2048,
                                     VmbmpXLen = (ushort)png.PixelWidth,
                                     VmbmpYLen = (ushort)png.PixelHeight,
                                 };
            // Only the image's alpha pixels are stored, with its pixel size as the lengths.
            picFontPrm.SetBmp(ImageHelper.GetAlphaPixels(png));

            return picFontPrm;
        }
    }
}
