/*
 * Resolves a font family name plus bold and italic flags to a font file path, falling back to a
 * bundled default font. The constructor indexes every .ttf in the lib Fonts folder by English
 * Win32 family name and style, then sets the default font. Each lookup goes through
 * GetFontFileFromCache, which tries the result cache, then the local index, then the system fonts
 * through FontHelper, and caches whatever it settles on, fallbacks included. The public methods
 * only ever ask for the regular style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Utility;
using IOPath = System.IO.Path;
using FileName = ICSharpCode.Core.FileName;
using FenviDor.Hmi.Models.Components.Text;
using TextUtils = FenviDor.Hmi.Models.Components.Text.TextUtils;

namespace FenviDor.Services
{
    public class FontFileService : IFontFileService
    {
        public string DefaultFontDisplayName { get; private set; }
        public FileName DefaultFontFileName { get; private set; }
        public FontFamily DefaultFontFamily { get; private set; }

        readonly string _fontsDir = IOPath.Combine(PathManager.LibDirectory, "Fonts");
        /// <summary>
        /// Maps a family-and-style key to a local .ttf path; when several files give the same key,
        /// the first file in GetFiles order wins.
        /// </summary>
        readonly Dictionary<FontKey, string> _localFontLocations = new Dictionary<FontKey, string>();
        /// <summary>
        /// Caches every resolved lookup, including default fallbacks, and is never cleared, so a
        /// font installed after the first lookup for a key is not seen.
        /// </summary>
        readonly Dictionary<FontKey, FontFileInfo> _fontPathes = new Dictionary<FontKey, FontFileInfo>();


        public FontFileService()
        {
            InitLocalFonts();
            InitDefaultFont();
        }

        void InitLocalFonts()
        {
            // A missing Fonts folder makes this throw, and the constructor with it.
            string[] files = Directory.GetFiles(_fontsDir, "*.ttf");
            foreach (string file in files)
            {
                try
                {
                    var fontFamilies = Fonts.GetFontFamilies(file);
                    // The key uses the font's en-us Win32 family name, while bold and italic come
                    // from each WPF typeface. Weights other than exactly Bold, such as SemiBold,
                    // count as not bold.
                    var glyphTypeface = new GlyphTypeface(new Uri(file));
                    foreach (var fontKey in fontFamilies.SelectMany(fontFamily => fontFamily.GetTypefaces(),
                        (fontFamily, typeface) => new FontKey(glyphTypeface.Win32FamilyNames[new CultureInfo("en-us")],
                            typeface.Weight == FontWeights.Bold, typeface.Style == FontStyles.Italic)).Where(fontKey =>
                        !_localFontLocations.ContainsKey(fontKey)))
                    {
                        _localFontLocations.Add(fontKey, file);
                    }
                }
                catch (Exception ex)
                {
                    // An unreadable file is logged and skipped, and scanning continues with the
                    // next one.
                    Fs.LoggingService.Error("读取本地字体失败，路径：" + file, ex);
                }
            }
        }
        void InitDefaultFont()
        {
            // The default path and family are fixed here; whether the file exists is not checked.
            DefaultFontFileName = new FileName(IOPath.Combine(_fontsDir, "puhui-regular.ttf"));
            DefaultFontFamily = new FontFamily("Alibaba PuHuiTi");
            DefaultFontDisplayName = FontHelper.GetFontFamilyName(DefaultFontFamily);
        }

        public string GetFontFile(string fontFamily)
        {
            return GetFontFile(fontFamily, false, false);
        }

        public bool IsFontAvailable(string fontFamily)
        {
            return IsFontAvailable(fontFamily, false, false);
        }

        public bool IsFontIdValid(string fontFamily)
        {
            // Valid means TextUtils returns a positive ID for the file that Fs.FontFileService
            // resolves for the family.
            return TextUtils.GetFontId(Fs.FontFileService.GetFontFile(fontFamily)) > 0;
        }

        string GetFontFile(string fontFamily, bool isBold, bool isItalic)
        {
            return GetFontFileFromCache(fontFamily, isBold, isItalic).FileName;
        }

        bool IsFontAvailable(string fontFamily, bool isBold, bool isItalic)
        {
            // True only when the lookup ended on a .ttf file; default fallbacks report false.
            return GetFontFileFromCache(fontFamily, isBold, isItalic).IsRawFont;
        }

        FontFileInfo GetFontFileFromCache(string fontFamily, bool isBold, bool isItalic)
        {
            // FontKey lowercases the name, so lookups ignore case; a null family throws in the
            // FontKey constructor.
            var fontKey = new FontKey(fontFamily, isBold, isItalic);
            if (_fontPathes.TryGetValue(fontKey, out FontFileInfo fileInfo))
            {
                return fileInfo;
            }

            if (TryGetFontFile(fontFamily, isBold, isItalic, out string fileName))
            {
                fileInfo = GetExistedFontFileInfo(fileName, fontFamily, isBold, isItalic);
            }
            else
            {
                Fs.LoggingService.Debug("字体文件未找到，参数：fontFamily:" +
                                        fontFamily + ",isBold:" + isBold + ",isItalic:" + isItalic);
                // The fallback is cached too, so a missing font is logged once per key.
                fileInfo = new FontFileInfo(DefaultFontFileName, false);
            }

            _fontPathes.Add(fontKey, fileInfo);
            return fileInfo;
        }

        /// <summary>
        /// Only a .ttf path is returned as found with IsRawFont true; .ttc collections and any
        /// other extension end in the default file with IsRawFont false.
        /// </summary>
        FontFileInfo GetExistedFontFileInfo(string fontFileName, string fontFamily, bool isBold, bool isItalic)
        {
            string extension = IOPath.GetExtension(fontFileName);
            if (extension == null)
            {
                Fs.LoggingService.Debug("字体文件无后缀，参数：fontFamily:" +
                                        fontFamily + ",isBold:" + isBold + ",isItalic:" + isItalic);
                return new FontFileInfo(DefaultFontFileName, false);
            }

            if (extension.Equals(".ttc", StringComparison.InvariantCultureIgnoreCase))
            {
                if (!TryGetLocalFontFile(fontFileName, isBold, isItalic, out fontFileName))
                {
                    Fs.LoggingService.Debug("字体文件为ttc文件，参数：fontFamily:" +
                                            fontFamily + ",isBold:" + isBold + ",isItalic:" + isItalic);
                    return new FontFileInfo(DefaultFontFileName, false);
                }
            }
            else if (extension.Equals(".ttf", StringComparison.InvariantCultureIgnoreCase))
            {
                return new FontFileInfo(fontFileName, true);
            }

            return new FontFileInfo(DefaultFontFileName, false);
        }

        /// <summary>
        /// The local index is tried before the system fonts. A system result that is not a file URI
        /// counts as not found, and FontNotFindException is turned into false, while other
        /// exceptions propagate.
        /// </summary>
        bool TryGetFontFile(string fontFamily, bool isBold, bool isItalic, out string fontFileName)
        {
            if (TryGetLocalFontFile(fontFamily, isBold, isItalic, out fontFileName))
            {
                return true;
            }

            try
            {
                var fontFileUri = FontHelper.GetSystemFontFileUri(fontFamily, isBold, isItalic);
                if (!fontFileUri.IsFile)
                {
                    return false;
                }
                fontFileName = fontFileUri.LocalPath;
                return true;
            }
            catch (FontNotFindException)
            {
                return false;
            }
        }

        bool TryGetLocalFontFile(string fontFamily, bool isBold, bool isItalic, out string fontFileName)
        {
            var fontKey = new FontKey(fontFamily, isBold, isItalic);
            return _localFontLocations.TryGetValue(fontKey, out fontFileName);
        }

        /// <summary>
        /// Value key combining a lowercased family name with the bold and italic flags, used for
        /// both dictionaries.
        /// </summary>
        class FontKey : IEquatable<FontKey>
        {
            public bool Equals(FontKey other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return string.Equals(_fontName, other._fontName) && _isBold.Equals(other._isBold) && 
                       _isItalic.Equals(other._isItalic);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Inside unchecked the multiply by 397 wraps on overflow instead of throwing;
                    // a null name contributes 0.
                    var hashCode = (_fontName != null ? _fontName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ _isBold.GetHashCode();
                    hashCode = (hashCode * 397) ^ _isItalic.GetHashCode();
                    return hashCode;
                }
            }

            public static bool operator ==(FontKey left, FontKey right)
            {
                return object.Equals(left, right);
            }

            public static bool operator !=(FontKey left, FontKey right)
            {
                return !object.Equals(left, right);
            }

            readonly string _fontName;
            readonly bool _isBold;
            readonly bool _isItalic;

            public FontKey(string fontName, bool isBold, bool isItalic)
            {
                _fontName = fontName.ToLowerInvariant();
                _isBold = isBold;
                _isItalic = isItalic;
            }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "obj")]
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // Demands the exact runtime type, so instances of a subclass never compare equal
                // to a FontKey.
                if (obj.GetType() != GetType())
                {
                    return false;
                }
                return Equals((FontKey) obj);
            }

        }

        /// <summary>
        /// Pairs the chosen path with whether it is a real .ttf match rather than the default
        /// fallback.
        /// </summary>
        class FontFileInfo
        {
            public FontFileInfo(string fileName, bool isRawFont)
            {
                FileName = fileName;
                IsRawFont = isRawFont;
            }
            public string FileName { get; }
            public bool IsRawFont { get; }
        }
    }
}
