/*
 * Builds the font data for a device from the text used in every window of the host.
 * LoadFontsAndTexts drives it: it clears the Fonts output directory, collects the font runs of all
 * windows, then handles each font kind separately. Runs of the separate-file kind are merged per
 * font file, and each file is copied whole or reduced to its characters and given a numeric id.
 * Runs of the separate-text kind become glyph entries, one per distinct character per font plus
 * one per mirror-text run, and each distinct glyph key is numbered. The getters and GetFontId read
 * the dictionaries filled by that call, so it must run first.
 */
namespace FontTextCache
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using D9FKTZJiDOO0grhnig1;
    using DuEe1cJQOGA7EwgDLRX;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Services;
    using FenviDor.Utility;
    using FtvxOI99gObSeaKTJtu;
    using iHXbPQ1UWtUfeYq465;
    using k0d8AjJlLiVmxe62jHd;
    using KYh6X2GJwh8lUOeCRg;
    using QCxf4k8UxvH07DJ1mB;

    /// <summary>
    /// Holds per-build state in dictionaries that LoadFontsAndTexts recreates, except _fontTextId,
    /// which _GenerateFontTextIds recreates at the end of that same call.
    /// </summary>
    internal class FontAtlasBuilder : DeviceBinBuilder
    {
        #region Private Fields

        private readonly IFontFileService _fontFileService;

        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Output directory that the font files are written to, derived from the host path by
        /// GetFontsPath.
        /// </summary>
        private string _fontsDirectory;

        /// <summary>
        /// All font runs of every window, materialized as a list so the later passes can enumerate
        /// it more than once.
        /// </summary>
        private IEnumerable<FontRun> _fontRuns;

        /// <summary>
        /// Key: FontFile;
        /// Value: FileName in the fonts directory.
        /// </summary>
        private Dictionary<string, string> _fontFileNames;

        /// <summary>
        /// Key: FontFileName.
        /// </summary>
        private Dictionary<string, ushort> _font2SeparateTextFileIdNums;

        /// <summary>
        /// Glyph entries from _FontTextList, returned as they are by GetGlyphs.
        /// </summary>
        private IEnumerable<GlyphInfo> _fontTextModels;

        /// <summary>
        /// Key: FontUseName;
        /// Value: FontFile.
        /// </summary>
        private Dictionary<string, string> _fontAliasNames;

        /// <summary>
        /// A text equal to this marker stands for the whole font, so its file is kept complete
        /// rather than reduced to characters.
        /// </summary>
        public static readonly string allTextMarker = "$_ALLText_$";
        /// <summary>
        /// Glyph key to id, numbered from 1 in first-seen order by _GenerateFontTextIds.
        /// </summary>
        private Dictionary<string, ushort> _fontTextId;
        private ServiceHost _hmi;

        #endregion

        #region Constructors
        public FontAtlasBuilder([NotNull] IFontFileService fontFileService, [NotNull] ILoggingService loggingService)
        {
            this._fontFileService = fontFileService ?? throw new ArgumentNullException("fontFileService");
            this._loggingService = loggingService ?? throw new ArgumentNullException("loggingService");
        }
        #endregion

        /// <summary>
        /// Runs the steps in a fixed order: the dictionaries are reset before the font runs are
        /// read, and both generators read _fontRuns. Calling it again discards the earlier results
        /// and the earlier output files.
        /// </summary>
        public void LoadFontsAndTexts(ServiceHost hmi)
        {
            this._hmi = hmi;
            this._fontsDirectory = GetFontsPath((string)hmi.RVHHpnqRoO);
            this._font2SeparateTextFileIdNums = new Dictionary<string, ushort>();
            this._fontAliasNames = new Dictionary<string, string>();
            this._fontFileNames = new Dictionary<string, string>();
            // Clearing first keeps files from an earlier build from forcing GetUniqueFileName to
            // give numbered names to new files.
            FileHelper.ClearOrCreateDirectory(this._fontsDirectory);
            using (new LogScope(this._loggingService, "Get Fonts and Texts finished."))
            {
                this._fontRuns = GetWindowFontTextList();
            }

            this._GenerateFontInfo(hmi);
            // Must follow the font runs being loaded, because it groups _fontRuns. It also sets
            // _fontTextId, which GetFontId needs for separate-text fonts.
            this._GenerateFontTextIds();
        }

        /// <summary>
        /// A window that HtkBYB99qg maps to null contributes no runs instead of failing the
        /// SelectMany in GetWindowFontTextList.
        /// </summary>
        private IEnumerable<FontRun> GetWindowFontTextModels(HmiWindowModel model)
        {
            var rHmiWindowModel = ComponentPartRenderer.HtkBYB99qg(model);
            return rHmiWindowModel?.Ds40cOl8J5(model, this._hmi) ?? Enumerable.Empty<FontRun>();
        }

        private IEnumerable<FontRun> CreateWindowFontTextList()
        {
            var fontTextWindowLists = new List<FontRun>();
            var queue = new ConcurrentQueue<IEnumerable<FontRun>>();
            _ = Parallel.ForEach(_hmi.Services.zY3UmwrIUU.Windows,
                new ParallelOptions()
                {
                    MaxDegreeOfParallelism = Environment.ProcessorCount,
                }, model =>
                {
                    var rHmiWindowModel = ComponentPartRenderer.HtkBYB99qg(model);
                    queue.Enqueue(rHmiWindowModel?.Ds40cOl8J5(model, this._hmi) ?? Enumerable.Empty<FontRun>());
                });
            foreach (var item in queue)
            {
                fontTextWindowLists.AddRange(item);
            }

            return fontTextWindowLists;
        }

        /// <summary>
        /// Ids start at 1 because the counter is increased before each add. A key seen again keeps
        /// its first id, so keys A, B, A get A=1 and B=2.
        /// </summary>
        private void _GenerateFontTextIds()
        {
            this._fontTextModels = this._FontTextList();
            this._fontTextId = new Dictionary<string, ushort>();
            ushort textId = 0;
            foreach (var glyph in this._fontTextModels)
            {
                var key = (string)glyph.cXNNIwfrhN();
                if (this._fontTextId.ContainsKey(key))
                {
                    continue;
                }

                textId++;
                this._fontTextId.Add(key, textId);
            }
        }

        /// <summary>
        /// Groups separate-text runs by font using FontEqualityComparer, so runs with equal font
        /// settings share one character set.
        /// </summary>
        private IEnumerable<GlyphInfo> _FontTextList()
        {
            var fontTextGroup = this._fontRuns.Where(t => t.QbW75fDLZA().FontType == FontType.Font2SeparateText)
                .GroupBy<FontRun, IReadonlyFont, string>(x => x.QbW75fDLZA(), x => x.Text, new FontEqualityComparer());
            var iTextID = new List<GlyphInfo>();
            foreach (var group in fontTextGroup)
            {
                var font = group.Key;
                var fontTexts = new HashSet<char>();
                foreach (var textModel in group)
                {
                    // Plain text is broken into single characters, collected once per font. A text
                    // with mirror texts becomes one whole entry that carries an image from
                    // TextHelper.GetTextImage.
                    if (!TextHelper.ContainsMirrorTexts(textModel))
                    {
                        var text = textModel;
                        for (var i = 0; i < text.Length; i++)
                        {
                            var mark = text[i];
                            if (!fontTexts.Contains(mark))
                            {
                                fontTexts.Add(mark);
                            }
                        }
                    }
                    else
                    {
                        var item = new GlyphInfo(
                            _hmi.Services.FLTUfwHlVQ.z6kX4B1BrO(textModel), font.FontName,
                            (ushort)font.FontSize, font.IsItalic, font.IsBold, font.IsUnderline,
                            font.HorizontalScalingIsEnabled, font.HorizontalScaling, TextHelper.GetTextImage(textModel, font));
                        iTextID.Add(item);
                    }
                }
                // Every font group gets the character '0', even when none of its texts contain it.
                if (!fontTexts.Contains('0'))
                {
                    fontTexts.Add('0');
                }
                foreach (var text in fontTexts)
                {
                    // Character entries carry no image, unlike the mirror-text entries built
                    // above.
                    var item = new GlyphInfo(text, font.FontName,
                        (ushort)font.FontSize, font.IsItalic, font.IsBold, font.IsUnderline,
                        font.HorizontalScalingIsEnabled, font.HorizontalScaling, null);
                    iTextID.Add(item);
                }
            }

            return iTextID;
        }

        public IEnumerable<GlyphInfo> GetGlyphs()
        {
            return _fontTextModels;
        }

        public IEnumerable<KeyValuePair<string, ushort>> GetTextIds()
        {
            return _fontTextId;
        }

        /// <summary>
        /// Pairs each written file name with its id and sorts by id, so the default font (id 1)
        /// comes before the files numbered from 2.
        /// </summary>
        public IEnumerable<Tuple<ushort, string>> GetOrderedFontFileIds()
        {
            return _font2SeparateTextFileIdNums.Select(ttfFontFileAndId => new Tuple<ushort, string>(ttfFontFileAndId.Value,
                ttfFontFileAndId.Key)).OrderBy(t => t.Item1);
        }

        /// <summary>
        /// Both the builder and outside callers can find the output directory this way without an
        /// instance.
        /// </summary>
        public static string GetFontsPath(object path)
        {
            return Path.Combine((string)PathHelper.I1PMVEQAiU(path), "Fonts");
        }

        #region Private Methods
        private IEnumerable<FontRun> GetWindowFontTextList()
        {
            return _hmi.Services.zY3UmwrIUU.Windows.SelectMany(GetWindowFontTextModels).ToList();
        }
        #endregion

        #region Private Methods - Fonts

        /// <summary>
        /// Gives each font file an id. The default font file always gets 1, and every other file
        /// gets the next number starting at 2, because the counter starts at 1 and is increased
        /// before each add. With files A, default, B in that order, A=2, default=1 and B=3.
        /// </summary>
        private void _GenerateFontInfo(ServiceHost hmi)
        {
            ushort ttfFontFileId = 1;
            var fontInnerTexts = this._GetFontInnerTexts();
            var defaultFontTtf = new FileName(Path.Combine(Path.Combine((string)PathManager.LibDirectory, "Fonts"), "puhui-regular.ttf"));

            foreach (var fontInner in fontInnerTexts)
            {
                var fileName = Path.GetFileName(fontInner.Key);
                if (fileName == null)
                {
                    throw new ArgumentNullException("relativeFileName");
                }

                // When the name already exists in the fonts directory or was given to an earlier
                // font, a number is appended, so two source files both named x.ttf become x.ttf
                // and x1.ttf.
                var fontFilePath = GetUniqueFileName(Path.Combine(this._fontsDirectory, fileName));
                var nameNumber = 0;
                // GetUniqueFileName checks only the disk, but some names are registered without a
                // file being written, so names already given ids in this build are checked too.
                while (_font2SeparateTextFileIdNums.ContainsKey(Path.GetFileName(fontFilePath)))
                {
                    nameNumber++;
                    fontFilePath = GetUniqueFileName(Path.Combine(this._fontsDirectory,
                        Path.GetFileNameWithoutExtension(fileName) + nameNumber + Path.GetExtension(fileName)));
                }

                fileName = Path.GetFileName(fontFilePath);

                var tempTtfFileName = new FileName(fontInner.Key);
                // Keys come from a dictionary, so each source path is added here at most once.
                _fontFileNames.Add(fontInner.Key, fileName);

                // The default font is registered with id 1 but is not written to the output
                // directory.
                if (tempTtfFileName != defaultFontTtf)
                {
                    // A file with this name gets an id but no file is written for it.
                    if (fileName != "msyh.ttf")
                    {
                        // Text that is only the marker keeps the whole font, except for a file
                        // with this name, which goes to SimpleTtf with the marker as its text.
                        if (fontInner.Value == allTextMarker && fileName != "puhui-regular.ttf")
                        {
                            File.Copy(fontInner.Key, fontFilePath);
                        }
                        else
                        {
                            FontHelper.SimpleTtf(fontInner.Value, fontInner.Key, fontFilePath);
                        }
                    }

                    ttfFontFileId++;
                    _font2SeparateTextFileIdNums.Add(fileName, ttfFontFileId);
                }
                else
                {
                    _font2SeparateTextFileIdNums.Add(fileName, 1);
                }
            }
        }

        /// <summary>
        /// Merges the text of all separate-file runs per font file. For example, runs "ab" and "bc"
        /// on the same file become "abbc", then "abc" after DistinctInnerText. Runs whose font name
        /// maps to an empty or null file are skipped.
        /// </summary>
        private Dictionary<string, string> _GetFontInnerTexts()
        {
            var fontInnerTexts = new Dictionary<string, string>();
            foreach (var textModel in this._fontRuns.Where(t => t.QbW75fDLZA().FontType == FontType.Font2SeparateFile))
            {
                var fontFile = MapFont2Name(textModel.QbW75fDLZA().FontName);
                if (string.IsNullOrEmpty(fontFile))
                {
                    continue;
                }

                if (!fontInnerTexts.ContainsKey(fontFile))
                {
                    fontInnerTexts.Add(fontFile, string.Empty);
                }

                fontInnerTexts[fontFile] = AppendInnerText(fontInnerTexts[fontFile], textModel.Text);
            }

            // Keys are copied to a list first because the dictionary is written while it is looped
            // over.
            foreach (var fontFile in fontInnerTexts.Keys.ToList())
            {
                fontInnerTexts[fontFile] = DistinctInnerText(fontInnerTexts[fontFile]);
            }

            return fontInnerTexts;
        }

        /// <summary>
        /// Once either side is the marker, the result stays the marker. For example, "ab" plus the
        /// marker gives the marker, and the marker plus "cd" also gives the marker. Empty text
        /// leaves the value unchanged.
        /// </summary>
        private static string AppendInnerText(string innerText, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return innerText;
            }

            if (innerText == allTextMarker)
            {
                return allTextMarker;
            }

            if (text == allTextMarker)
            {
                return allTextMarker;
            }

            return innerText + text;
        }

        /// <summary>
        /// Removes repeated characters but leaves the marker as it is, because removing characters
        /// from it would break the match against allTextMarker.
        /// </summary>
        private static string DistinctInnerText(string innerText)
        {
            if (innerText != allTextMarker)
            {
                return new string(innerText.Distinct().ToArray());
            }

            return innerText;
        }

        /// <summary>
        /// Numbers from the given base name. If x.ttf and x1.ttf exist, x.ttf becomes x2.ttf. If
        /// x1.ttf is passed and exists, the result is x11.ttf.
        /// </summary>
        private static string GetUniqueFileName(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return filePath;
            }

            var baseName = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(filePath);
            var directory = Path.GetDirectoryName(filePath);
            var number = 0;

            while (File.Exists(filePath))
            {
                number++;
                filePath = Path.Combine(directory, baseName + number + extension);
            }

            return filePath;
        }

        /// <summary>
        /// Caches the service result per use name, including empty results, so each name is looked
        /// up only once per build.
        /// </summary>
        private string MapFont2Name(string fontUseName)
        {
            if (!_fontAliasNames.ContainsKey(fontUseName))
            {
                _fontAliasNames.Add(fontUseName, this._fontFileService.GetFontFile(fontUseName));
            }

            return _fontAliasNames[fontUseName];
        }

        /// <summary>
        /// Returns 0 when nothing is found. Needs LoadFontsAndTexts to have run, because the
        /// dictionaries it reads are created there.
        /// </summary>
        public ushort GetFontId(string fontName, FontType fontType)
        {
            string strFontName = string.Empty, fontFileName = string.Empty;
            ArgumentCheck.IsNotEmpty(fontName, "fontName");

            switch (fontType)
            {
                case FontType.Font2SeparateText:
                    // For this kind, fontName is a glyph key as built by _GenerateFontTextIds, not
                    // a font name.
                    return !this._fontTextId.ContainsKey(fontName) ? (ushort)0 : this._fontTextId[fontName];
                case FontType.Font2SeparateTextFileIndex:
                    return 0;
                // Follows the chain from use name to source font file, then to the written file
                // name, then to its id.
                case FontType.Font2SeparateFile:
                    strFontName = MapFont2Name(fontName);
                    if (string.IsNullOrEmpty(strFontName) || !this._fontFileNames.ContainsKey(strFontName))
                    {
                        return 0;
                    }

                    fontFileName = this._fontFileNames[strFontName];
                    return !this._font2SeparateTextFileIdNums.ContainsKey(fontFileName) ? (ushort)0 : this._font2SeparateTextFileIdNums[fontFileName];
                default:
                    // Any font type not listed above is rejected rather than mapped to 0.
                    throw new System.ComponentModel.InvalidEnumArgumentException("fontType");
            }
        }
        #endregion
    }
}
