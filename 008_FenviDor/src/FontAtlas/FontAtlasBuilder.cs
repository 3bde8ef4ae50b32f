/*
 * Collects the text elements of every window in the project and prepares font data for them. For
 * normal fonts it copies or subsets each needed font file into a per-project Fonts directory and
 * numbers the saved files. For TTF-type fonts it builds glyph records per font and numbers their
 * font keys. LoadFontsAndTexts must run first: it sets _project, prepares the directory, fills
 * _texts, then runs CopyFontFiles and CreateFontAndIds, whose dictionaries the public getters and
 * GetFontId read afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BuildContextModels;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Window;
using FenviDor.Services;

using static Torvoto.ArgumentCheck;
using static FenviDor.Utility.FontHelper;

namespace FontAtlas
{
    internal class FontAtlasBuilder : ProcessorBase
    {
        private readonly IFontFileService _fontFileService;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Output directory under the model path; it is cleared or created again on each
        /// LoadFontsAndTexts call.
        /// </summary>
        private string _fontsDirectory;
        private IEnumerable<GraphicElementInfo> _texts;
        /// <summary>
        /// Maps a source font file path to the file name it was saved under in _fontsDirectory,
        /// which may carry a numeric suffix.
        /// </summary>
        private Dictionary<string, string> _fontFiles;
        /// <summary>
        /// Maps a TTF font key from GlyphRecord.GetFontKey to an id starting at 1, in order of
        /// first appearance in _ttfFonts.
        /// </summary>
        private Dictionary<string, ushort> _ttfFontFilesIds;
        private IEnumerable<GlyphRecord> _ttfFonts;
        /// <summary>
        /// Cache from font name to the file path returned by the font service, kept even for null
        /// or empty results, so each name is resolved only once.
        /// </summary>
        private Dictionary<string, string> _fontFilesLongName2;
        /// <summary>
        /// Text value meaning all characters; once it reaches a font's merged text, the whole file
        /// is copied instead of being subset.
        /// </summary>
        public static readonly string AllTextMarker = "$_ALLText_$";
        /// <summary>
        /// Maps a saved file name to its id: 1 for the default font, 2 and up for the others.
        /// </summary>
        private Dictionary<string, ushort> _fontAndIds;
        private BuildContext _project;

        #region SetupProject

        public FontAtlasBuilder([NotNull] IFontFileService fontFileService, [NotNull] ILoggingService loggingService)
        {
            _fontFileService = fontFileService ?? throw new ArgumentNullException(nameof(fontFileService));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
        }

        /// <summary>
        /// Replaces all state from any earlier call, so every getter reflects the last project
        /// loaded. _texts must be filled before CopyFontFiles and CreateFontAndIds, because both
        /// read it.
        /// </summary>
        public void LoadFontsAndTexts(BuildContext project)
        {
            _project = project;
            _fontsDirectory = GetFontsDirectory((string)(PathName)project.DocumentPath);
            _fontAndIds = new Dictionary<string, ushort>();
            _fontFilesLongName2 = new Dictionary<string, string>();
            _fontFiles = new Dictionary<string, string>();
            // Because the directory is emptied first, GetNextValidSaveFileName only runs into
            // files written during this run.
            FileHelper.ClearOrCreateDirectory(_fontsDirectory);
            using (new ElapsedTimer(_loggingService, "Get Fonts and Texts finished."))
            {
                _texts = GetTexts();
            }
            CopyFontFiles(project);
            CreateFontAndIds();
        }

        private void CreateFontAndIds()
        {
            _ttfFonts = GetTtfFonts();
            _ttfFontFilesIds = new Dictionary<string, ushort>();
            // Ids count distinct keys only: records with keys A, A, B give A = 1 and B = 2.
            ushort id = 0;
            foreach (var ttfFont in _ttfFonts)
            {
                if (_ttfFontFilesIds.ContainsKey(ttfFont.GetFontKey()))
                    continue;
                ++id;
                _ttfFontFilesIds.Add(ttfFont.GetFontKey(), id);
            }
        }

        private IEnumerable<GlyphRecord> GetTtfFonts()
        {
            // Only texts whose font type is Ttf take part here; Normal texts go through
            // GetUsedTexts instead.
            var texts = from t in _texts where t.GetFontInfo().FontType == FontType.Ttf select t;
            var ttfFonts = new List<GlyphRecord>();
            // FontEqualityComparer groups texts with equal font settings, so they share one
            // character set and one series of records.
            foreach (var fontInfoAndTexts in texts.GroupBy(x => (IReadonlyFont)x.GetFontInfo(), x => x.Text, new FontEqualityComparer()))
            {
                var font = fontInfoAndTexts.Key;
                var asciiChars = new HashSet<char>();
                foreach (var text in fontInfoAndTexts)
                {
                    // Texts with mirror content become one record for the whole line, with a
                    // rendered image. Other texts are split into characters and deduplicated per
                    // font.
                    if (!TextHelper.ContainsMirrorTexts(text))
                    {
                        foreach (var ch in text)
                            if (!asciiChars.Contains(ch)) asciiChars.Add(ch);
                    }
                    else
                    {
                        var ttfText = new GlyphRecord(
                            _project.Services.Content.GetLineContent(text),
                            font.FontName,
                            (ushort)font.FontSize,
                            font.IsItalic,
                            font.IsBold,
                            font.IsUnderline,
                            font.HorizontalScalingIsEnabled,
                            font.HorizontalScaling,
                            TextHelper.GetTextImage(text, font)
                        );
                        ttfFonts.Add(ttfText);
                    }
                }
                // Each TTF font group gets a '0' glyph even when none of its texts contain one.
                if (!asciiChars.Contains('0')) asciiChars.Add('0');
                foreach (var ch in asciiChars)
                {
                    // For example, a group with texts "ab" and "ba" produces single-character
                    // records for a, b and 0.
                    var ttfText = new GlyphRecord(
                        ch,
                        font.FontName,
                        (ushort)font.FontSize,
                        font.IsItalic,
                        font.IsBold,
                        font.IsUnderline,
                        font.HorizontalScalingIsEnabled,
                        font.HorizontalScaling,
                        null
                    );
                    ttfFonts.Add(ttfText);

                }
            }
            return ttfFonts;
        }

        /// <summary>
        /// Returns null until LoadFontsAndTexts has run.
        /// </summary>
        public IEnumerable<GlyphRecord> GetGlyphs() => _ttfFonts;

        public IEnumerable<KeyValuePair<string, ushort>> GetTextIds() => _ttfFontFilesIds;

        /// <summary>
        /// Returns (id, saved file name) pairs from _fontAndIds, ordered by id.
        /// </summary>
        public IEnumerable<Tuple<ushort, string>> GetTtfFontIdList()
        {
            return from ttfFontFileAndId in _fontAndIds
                   select new Tuple<ushort, string>(ttfFontFileAndId.Value, ttfFontFileAndId.Key)
                   into t
                   orderby t.Item1
                   select t;
        }

        /// <summary>
        /// Static, so the directory can be computed for a project object without building fonts.
        /// </summary>
        public static string GetFontsDirectory(object project)
            => Path.Combine((string)(PathName)PathResolver.GetModelPath(project), "Fonts");

        #endregion

        #region CreateFontAndFileNames

        private IEnumerable<GraphicElementInfo> GetTextsInParallel()
        {
            // Each window's texts are enqueued as its task finishes, so the flattened result
            // follows completion order, not window order.
            var tasks = new ConcurrentQueue<IEnumerable<GraphicElementInfo>>();
            Parallel.ForEach(_project.Services.WindowService.Windows,
                new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount },
                model =>
                {
                    tasks.Enqueue(BrowserPartBase.GetInstance(model)?.GetTexts(model, _project) ??
                                  Enumerable.Empty<GraphicElementInfo>());
                });
            var texts = new List<GraphicElementInfo>();
            foreach (var s1 in tasks)
            {
                texts.AddRange(s1);
            }
            return texts;
        }

        private void CopyFontFiles(BuildContext project)
        {
            // Ids depend on dictionary order. For keys A, default, B: A gets 2, the default font
            // gets 1 and B gets 3.
            ushort id = 1;
            var neededTexts = GetUsedTexts();
            var defaultFileName = new FileName(Path.Combine(
                    Path.Combine(
                        (string)(PathName)PathManager.LibDirectory,
                        "Fonts"),
                    "puhui-regular.ttf"));
            foreach (var name in neededTexts)
            {
                // Path.GetFileName returns null only for a null path.
                var saveFontFileName = Path.GetFileName(name.Key);
                if (saveFontFileName == null)
                    throw new ArgumentNullException("relativeFileName");
                var saveFontFilePath = Path.Combine(_fontsDirectory, saveFontFileName);
                // Two source paths with the same file name map to distinct targets, also when the
                // first was not written (default font, msyh.ttf), and _fontFiles records the
                // renamed one so GetFontId can find its id.
                var baseFontFileName = saveFontFileName;
                // First avoids a file already on disk, then keeps adding a number until the name
                // has no id yet. For example, a second "arial.ttf" from another folder becomes
                // "arial1.ttf".
                saveFontFilePath = GetNextValidSaveFileName(saveFontFilePath);
                for (var nameNumber = 1; _fontAndIds.ContainsKey(Path.GetFileName(saveFontFilePath)); nameNumber++)
                {
                    saveFontFilePath = GetNextValidSaveFileName(Path.Combine(_fontsDirectory,
                        Path.GetFileNameWithoutExtension(baseFontFileName) + nameNumber + Path.GetExtension(baseFontFileName)));
                }
                saveFontFileName = Path.GetFileName(saveFontFilePath);

                var fileName1 = new FileName(name.Key);
                // Keys come from a dictionary, so Add cannot meet a duplicate here.
                _fontFiles.Add(name.Key, saveFontFileName);

                // The bundled default font is neither copied nor subset, and always gets id 1.
                if (fileName1 == defaultFileName)
                {
                    _fontAndIds.Add(saveFontFileName, 1);
                    continue;
                }

                // A file saved as msyh.ttf gets an id but no file is written for it.
                if (saveFontFileName != "msyh.ttf")
                {
                    // Under the marker the file is copied whole, except one saved as
                    // puhui-regular.ttf, which goes to SimpleTtf with the marker as its text. All
                    // other fonts are subset to their used characters.
                    if (name.Value == AllTextMarker && saveFontFileName != "puhui-regular.ttf")
                        File.Copy(name.Key, saveFontFilePath);
                    else
                        SimpleTtf(name.Value, name.Key, saveFontFilePath);
                }

                id++;
                _fontAndIds.Add(saveFontFileName, id);
            }
        }

        /// <summary>
        /// Builds a map from font file path to the distinct characters needed, using Normal-type
        /// texts only. Fonts whose file the service cannot resolve are skipped. For example, "ab"
        /// and "bc" merge to "abbc" and are filtered to "abc".
        /// </summary>
        private Dictionary<string, string> GetUsedTexts()
        {
            Dictionary<string, string> neededTexts = new Dictionary<string, string>();
            foreach (var t in from t in _texts where t.GetFontInfo().FontType == FontType.Normal select t)
            {
                var fontFile = GetFontFile(t.GetFontInfo().FontName);
                if (string.IsNullOrEmpty(fontFile))
                    continue;
                if (!neededTexts.ContainsKey(fontFile))
                    neededTexts.Add(fontFile, string.Empty);
                neededTexts[fontFile] = MergeTexts(neededTexts[fontFile], t.Text);
            }
            // Iterates over a copy of the keys because the loop assigns into the same dictionary.
            foreach (string key in neededTexts.Keys.ToList())
            {
                neededTexts[key] = FilterUniqueCharsInTexts(neededTexts[key]);
            }
            return neededTexts;
        }

        private static string FilterUniqueCharsInTexts(string chars)
        {
            // The marker passes unchanged, so it is never reduced to its own distinct characters.
            return AllTextMarker == chars
                ? chars
                : new string(chars.Distinct().ToArray());
        }

        private static string MergeTexts(string oldTexts, string newText)
        {
            // A null or empty new text leaves the old value. Once either side is the marker, the
            // result stays the marker.
            if (string.IsNullOrEmpty(newText))
                return oldTexts;
            if (AllTextMarker == newText)
                return AllTextMarker;
            if (AllTextMarker == oldTexts)
                return AllTextMarker;
            return oldTexts + newText;
        }

        /// <summary>
        /// Returns the path itself if no file exists there; otherwise the first free name with a
        /// number appended, as in a.ttf, a1.ttf, a2.ttf.
        /// </summary>
        private static string GetNextValidSaveFileName(string fontFile)
        {
            if (!File.Exists(fontFile))
                return fontFile;
            var tName = Path.GetFileNameWithoutExtension(fontFile);
            var tExtension = Path.GetExtension(fontFile);
            var tFolder = Path.GetDirectoryName(fontFile);
            string newFontFile;

            for (int i = 1; ; i++)
            {
                newFontFile = Path.Combine(tFolder, tName + i + tExtension);
                if (!File.Exists(newFontFile))
                    break;
            }
            return newFontFile;
        }

        #endregion

        #region GetProperties

        /// <summary>
        /// Asking the service again for a name whose earlier result was null or empty still returns
        /// the cached value.
        /// </summary>
        private string GetFontFile(string fontName)
        {
            if (!_fontFilesLongName2.ContainsKey(fontName))
                _fontFilesLongName2.Add(fontName, _fontFileService.GetFontFile(fontName));
            return _fontFilesLongName2[fontName];
        }

        /// <summary>
        /// For Normal fonts it looks up font name, then file path, then saved name, then id. For
        /// Ttf, fontName is looked up directly as a glyph font key. Returns 0 when nothing matches
        /// or the type is Unknown, and throws for any other enum value.
        /// </summary>
        public ushort GetFontId(string fontName, FontType fontType)
        {
            IsNotEmpty(fontName, nameof(fontName));
            switch (fontType)
            {
                case FontType.Normal:
                    var longName = GetFontFile(fontName);
                    if (!string.IsNullOrEmpty(longName) && _fontFiles.ContainsKey(longName))
                    {
                        var alias = _fontFiles[longName];
                        return _fontAndIds.ContainsKey(alias) ? _fontAndIds[alias] : (ushort)0;
                    }
                    return 0;
                case FontType.Ttf:
                    if (_ttfFontFilesIds.ContainsKey(fontName))
                        return _ttfFontFilesIds[fontName];
                    return 0;
                case FontType.Unknown:
                    return 0;
                default:
                    throw new InvalidEnumArgumentException(nameof(fontType));
            }
        }

        #endregion

        #region GetTexts

        private IEnumerable<GraphicElementInfo> GetTexts()
        {
            // ToList builds the list once, so GetUsedTexts and GetTtfFonts do not query the
            // windows again.
            return _project.Services.WindowService.Windows.SelectMany(GetTexts).ToList();
        }

        private IEnumerable<GraphicElementInfo> GetTexts(HmiWindowModel hmiWindowModel)
        {
            // Windows without a BrowserPartBase instance contribute no texts.
            return (BrowserPartBase.GetInstance(hmiWindowModel)?.GetTexts(hmiWindowModel, _project) ??
                    Enumerable.Empty<GraphicElementInfo>());
        }

        #endregion
    }
}
