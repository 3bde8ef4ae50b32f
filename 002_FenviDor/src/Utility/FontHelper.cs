/*
 * Resolves WPF typefaces to their installed font files and localized names, and renders text into
 * bitmaps. Lookups build a Typeface from family, bold and italic, then ask WPF for its
 * GlyphTypeface. When none exists, the path and URI methods throw FontNotFindException, while the
 * name methods fall back to the family's Source. A localized name is chosen by an exact language
 * match, or else by a relatedness score of 0 to 2 between IETF tags. SimpleTtf hands a character
 * list to the native TrueTypeTool.dll through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace FenviDor.Utility
{
    public sealed class FontHelper
    {
        /// <summary>
        /// This is a native cdecl export. With no CharSet given, the three path strings are
        /// marshalled as ANSI.
        /// </summary>
        [DllImport("TrueTypeTool.dll", EntryPoint="TTF2SimpleTTF", CallingConvention=CallingConvention.Cdecl)]
        private static extern Int32 TTF2SimpleTTF(string strUniFile, string strSrcTtf, string strDestTtf);
        /// <summary>
        /// The language is fixed to English, so GetNeutralFontName returns English family names
        /// whatever the current UI culture is.
        /// </summary>
        private static readonly XmlLanguage UserLanguage = XmlLanguage.GetLanguage(CultureInfo.GetCultureInfo("en-us").IetfLanguageTag);

        public static Typeface GetTypeface(string fontFamliy, bool isBold, bool isItalic)
        {
            // Stretch is always Normal; only style and weight vary.
            return new Typeface(
                new FontFamily(fontFamliy),
                isItalic ? FontStyles.Italic : FontStyles.Normal,
                isBold ?FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal);
        }

        public static string GetLocalFontFile(System.Windows.Media.Typeface typeface)
        {
            var fileUrl = GetSystemFontFileUri(typeface);

            // A glyph typeface can come from a non-file URI. Only file URIs yield a local path;
            // any other URI raises the same exception as a missing font.
            if (fileUrl.IsFile)
                return fileUrl.LocalPath;
            else
                throw new FontNotFindException(typeface.FontFamily.Source, typeface.Weight == FontWeights.Bold, typeface.Style == FontStyles.Italic);
        }

        public static string GetLocalFontFile(string fontFamliy, bool isBold, bool isItalic)
        {
            return GetLocalFontFile(GetTypeface(fontFamliy, isBold, isItalic));
        }

        public static Uri GetSystemFontFileUri(string fontFamliy, bool isBold, bool isItalic)
        {
            return GetSystemFontFileUri(GetTypeface(fontFamliy, isBold, isItalic));
        }

        public static Uri GetSystemFontFileUri(System.Windows.Media.Typeface typeface)
        {
            GlyphTypeface glyphTypeface;
            // TryGetGlyphTypeface fails when no physical font matches the typeface. That failure
            // becomes a FontNotFindException carrying the requested bold and italic flags.
            if (typeface.TryGetGlyphTypeface(out glyphTypeface))
                return glyphTypeface.FontUri;
            else
                throw new FontNotFindException(typeface.FontFamily.Source, typeface.Weight == FontWeights.Bold, typeface.Style == FontStyles.Italic);
        }

        public static bool IsSystemFontFileExists(System.Windows.Media.Typeface typeface)
        {
            GlyphTypeface glyphTypeface;
            return typeface.TryGetGlyphTypeface(out glyphTypeface);
        }

        public static bool IsSystemFontFileExists(FontFamily fontFamily)
        {
            return IsSystemFontFileExists(new Typeface(fontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal));
        }

        public static bool IsSystemFontFileExists(string fontFamily)
        {
            return IsSystemFontFileExists(new FontFamily(fontFamily));
        }

        public static string GetTypefaceName(string fontFamliy, bool isBold, bool isItalic)
        {
            return GetTypefaceName(GetTypeface(fontFamliy, isBold, isItalic));
        }

        public static string GetFontFamilyName(string fontFamliy)
        {
            return GetFontFamilyName(new FontFamily(fontFamliy));
        }

        public static string GetFontFamilyName(FontFamily fontFamliy)
        {
            if (!IsSystemFontFileExists(fontFamliy))
            {
                return fontFamliy.Source;
            }

            return GetDisplayName(fontFamliy.FamilyNames);
        }

        public static string GetTypefaceName(System.Windows.Media.Typeface typeface)
        {
            if (!IsSystemFontFileExists(typeface))
            {
                return typeface.FontFamily.Source;
            }

            // Joins the family and face names, so "Arial" and "Bold" give "Arial Bold".
            return GetDisplayName(typeface.FontFamily.FamilyNames) + " " + GetDisplayName(typeface.FaceNames);
        }

        public static string GetNeutralFontName(System.Windows.Media.FontFamily fontFamily)
        {
            return GetDisplayName(fontFamily.FamilyNames, UserLanguage);
        }

        public static string GetDisplayName(LanguageSpecificStringDictionary nameDictionary)
        {
            var userLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            return GetDisplayName(nameDictionary, userLanguage);
        }

        /// <summary>
        /// An exact language key wins. Otherwise the entry with the highest GetRelatedness score is
        /// kept, and the strict &gt; keeps the first of equal scores. Every score is at least 0, so
        /// any non-empty dictionary yields a name, while an empty one returns string.Empty.
        /// </summary>
        public static string GetDisplayName(LanguageSpecificStringDictionary nameDictionary, XmlLanguage userLanguage)
        {
            string v;
            if (nameDictionary.TryGetValue(userLanguage, out v))
            {
                return v;
            }
            int newMatchRelatedness = -1;
            string newDisplayName = string.Empty;
            foreach (var kv in nameDictionary)
            {
                var rel = GetRelatedness(kv.Key, userLanguage);
                if (rel > newMatchRelatedness)
                {
                    newMatchRelatedness = rel;
                    newDisplayName = kv.Value;
                }
            }
            return newDisplayName;
        }

        public static string GetDisplayName(IDictionary<CultureInfo, string> nameDictionary)
        {
            string v;
            if (nameDictionary.TryGetValue(CultureInfo.CurrentUICulture, out v))
            {
                return v;
            }
            int newMatchRelatedness = -1;
            string newDisplayName = string.Empty;
            var userLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            foreach (var kv in nameDictionary)
            {
                // Each CultureInfo key is turned into an XmlLanguage so that the same relatedness
                // scoring applies.
                var keyLang = XmlLanguage.GetLanguage(kv.Key.IetfLanguageTag);
                var rel = GetRelatedness(keyLang, userLanguage);
                if (rel > newMatchRelatedness)
                {
                    newMatchRelatedness = rel;
                    newDisplayName = kv.Value;
                }
            }
            return newDisplayName;
        }

        public static void SimpleTtf(IEnumerable<char> chars, string sourceTtfFileName, string destTtfFileName)
        {
            // Encoding.Unicode writes UTF-16 with a byte-order mark. The file's path goes to the
            // native call as strUniFile, and the finally block deletes the file even if that call
            // throws.
            var fileName = Path.GetTempFileName();
            using (var sr = new StreamWriter(fileName, false, Encoding.Unicode))
            {
                foreach (var c in chars)
                {
                    sr.Write(c);
                }
            }
            try
            {
                TTF2SimpleTTF(fileName, sourceTtfFileName, destTtfFileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        public static byte[] GetBitmapData(FormattedText formattedText)
        {
            var drawingVisual = new DrawingVisual();
            using (var context = drawingVisual.RenderOpen())
            {
                context.DrawText(formattedText, new Point());
                context.Close();
            }

            int w = FontHelper.GetFormattedTextWidth(formattedText);
            int h = FontHelper.GetFormattedTextHeight(formattedText);

            var format = PixelFormats.Pbgra32;

            // Despite its name, this holds bits per pixel, which is 32 for Pbgra32. Stride
            // therefore works out to 4 bytes per pixel: w = 10 gives (320 + 7) / 8 = 40 bytes per
            // row.
            int bytesPerPixel = format.BitsPerPixel;
            var stride = (w * bytesPerPixel + 7) / 8;
            var data = new byte[stride * h];

            var bitmap = new RenderTargetBitmap(w, h, 96.0, 96.0, format);
            bitmap.Render(drawingVisual);
            bitmap.CopyPixels(data, stride, 0);

            // The result keeps one byte per pixel with no row padding, w * h bytes in all.
            byte[] bitmapData = new byte[((w * 8 + 7) / 8) * h];

            // increment is 4 here, so pixel i reads data[i * 4 + 3], the last byte of each BGRA
            // quadruple, which is alpha. For i = 5 that is data[23]. Because stride is exactly 4 *
            // w, the index runs straight through all rows.
            var increment = (bytesPerPixel + 7) / 8;
            for (int i = 0; i < bitmapData.Length; i++)
            {
                bitmapData[i] = data[i * increment + increment - 1];
            }

            return bitmapData;
        }

        public static void SaveToBitmap(FormattedText formattedText, string fileName)
        {
            var drawingVisual = new DrawingVisual();
            using (var context = drawingVisual.RenderOpen())
            {
                context.DrawText(formattedText, new Point());
                context.Close();
            }

            int w = GetFormattedTextWidth(formattedText);
            int h = GetFormattedTextHeight(formattedText);

            var bitmap = new RenderTargetBitmap(w, h, 96.0, 96.0, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);

            // Clearing attributes such as read-only lets FileMode.Create overwrite an existing
            // file.
            if (File.Exists(fileName))
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
            }
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                var encoder = new BmpBitmapEncoder();
                var frame = BitmapFrame.Create(bitmap);
                encoder.Frames.Add(frame);
                encoder.Save(fileStream);
            }
        }

        public static int GetFormattedTextWidth(FormattedText formattedText)
        {
            // The trailing overhang is subtracted from the width including trailing spaces, and
            // the result is floored: 40.6 minus 0.4 gives 40. A negative overhang widens the
            // result.
            return (int)Math.Floor(formattedText.WidthIncludingTrailingWhitespace - formattedText.OverhangTrailing);
        }

        public static int GetFormattedTextHeight(FormattedText formattedText)
        {
            // Flooring turns a height of 18.9 into 18, so a final partial pixel row is cut off.
            return (int)Math.Floor(formattedText.Height);
        }

        /// <summary>
        /// The user culture is first reduced to its neutral parent, so en-US becomes en. The score
        /// is 2 when the key tag prefixes the user tag or equals that neutral culture, as with key
        /// "en" and user "en-US". It is 1 when the user tag minus its last subtag prefixes the key,
        /// or the neutral culture is the key's parent, as with key "en-GB" and user "en-US".
        /// Otherwise it is 0, including for tags that throw ArgumentException.
        /// </summary>
        private static int GetRelatedness(XmlLanguage keyLang, XmlLanguage userLang)
        {
            try
            {
                var cultureOfKeyLang = CultureInfo.GetCultureInfoByIetfLanguageTag(keyLang.IetfLanguageTag);
                var cultureOfUserLang = CultureInfo.GetCultureInfoByIetfLanguageTag(userLang.IetfLanguageTag);
                if (!cultureOfUserLang.IsNeutralCulture)
                {
                    cultureOfUserLang = cultureOfUserLang.Parent;
                }
                if (IsPrefixOf(keyLang.IetfLanguageTag, userLang.IetfLanguageTag) || cultureOfUserLang.Equals(cultureOfKeyLang))
                {
                    return 2;
                }
                if (IsPrefixOf(TrimSuffix(userLang.IetfLanguageTag), keyLang.IetfLanguageTag) || cultureOfUserLang.Equals(cultureOfKeyLang.Parent))
                {
                    return 1;
                }
            }
            catch (ArgumentException)
            {
            }
            return 0;
        }

        private static string TrimSuffix(string tag)
        {
            // Drops the last subtag, so "zh-Hans-CN" becomes "zh-Hans". A tag with no hyphen, or
            // with one only at index 0, is returned unchanged.
            int num = tag.LastIndexOf('-');
            if (num > 0)
            {
                return tag.Substring(0, num);
            }
            return tag;
        }

        private static bool IsPrefixOf(string prefix, string tag)
        {
            // The prefix must be followed directly by a hyphen, so "en" prefixes "en-US" but not
            // "eng". Equal tags are not prefixes of each other.
            return prefix.Length < tag.Length && tag[prefix.Length] == '-' && string.CompareOrdinal(prefix, 0, tag, 0, prefix.Length) == 0;
        }

        public static bool FontFamilyExists(string invariantFontFamilyName)
        {
            // Uses an exact, case-sensitive match on Source against the installed families.
            return Fonts.SystemFontFamilies.Any(fontFamily => fontFamily.Source == invariantFontFamilyName);
        }
    }
}
