/*
 * Collects the text an HMI project draws and turns it into font resources and numeric font ids for
 * the build. Vector-font text is grouped per font file: files are copied whole into an output
 * Fonts folder, or their used characters are gathered and later written there through
 * FontHelper.SimpleTtf, and each file gets an id. Lattice and graphic font text becomes glyph
 * descriptors, including whole-string images for mirrored text whose pixels go into the shared
 * image cache on BuildCacheDAL, and each such font name gets its own id. BuildResources must run
 * first because it sets the build context and the output folder that later steps use.
 * ValidateWindow or LoadTags then accumulate data, and GetFontEntries, GetNameIdPairs and
 * GetDeviceEntries read it out, the first two also saving the ordered name lists to window
 * metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using BuildContexts;
using ComponentRendering;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Window;
using FenviDor.Services;
using FenviDor.Utility;
using Torvoto.Services;
using FenviDor;
using FontItems;
using GlyphTypefaces;
using HmiResources;
using PathUtilities;
using WindowMetadata;

namespace FontCache
{
    /// <summary>
    /// 字库帮助类
    /// </summary>
    internal partial class FontCacheBuilder : IHmiResourceService
    {
        /// <summary>
        /// 字体文件服务
        /// </summary>
        private readonly object m_fontFileService;

        /// <summary>
        /// 日志服务
        /// </summary>
        private readonly object m_loggingService;

        /// <summary>
        /// 目标HMI文件夹路径
        /// </summary>
        private object m_fontsFolder;

        /// <summary>
        /// 存储工程用到的的系统字体（不同于 m_ttfFontFileAndId ）
        /// </summary>
        private Dictionary<string, ushort> m_pcfFontAndId;

        /// <summary>
        /// 位图列表
        /// </summary>
        private List<FontDescriptor> m_textImageDatas;

        /// <summary>
        /// 字体文件“逻辑名称-物理名称”
        /// </summary>
        private Dictionary<string, string> m_fontFileNames;

        /// <summary>
        /// HMI中涉及的字体文件和字符列表合集
        /// </summary>
        private Dictionary<string, StringBuilder> m_fontFileTexts;

        /// <summary>
        /// 全部文本的标志
        /// </summary>
        public static readonly string AllTextMarker;

        /// <summary>
        /// 存储工程用到的字库（如 宋体、宋体.ttf）
        /// </summary>
        private Dictionary<string, ushort> m_ttfFontFileAndId;

        /// <summary>
        /// 生成配置
        /// </summary>
        private object m_buildContext;

        /// <summary>
        /// 构造函数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FontCacheBuilder([NotNull] IFontFileService fontFileService, [NotNull] ILoggingService loggingService)
        {
            InitializeInstance(this);
            // Both services are required; a null one throws ArgumentNullException before the
            // collections below are created.
            m_fontFileService = fontFileService ?? throw new ArgumentNullException("fontFileService");
            m_loggingService = loggingService ?? throw new ArgumentNullException("loggingService");
            m_ttfFontFileAndId = new Dictionary<string, ushort>();
            m_pcfFontAndId = new Dictionary<string, ushort>();
            m_textImageDatas = new List<FontDescriptor>();
            // The image cache is a static dictionary on BuildCacheDAL, shared beyond this
            // instance, so creating a builder wipes glyph images left by any earlier use.
            ClearImageCache(BuildCacheDAL._imageFontKeysImage);
            m_fontFileNames = new Dictionary<string, string>();
            m_fontFileTexts = new Dictionary<string, StringBuilder>();
        }

        /// <summary>
        /// 设置配置参数
        /// </summary>
        /// <param name="config">配置参数</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BuildResources(IBuildContext config)
        {
            m_buildContext = config;
            // The output folder is the Fonts subfolder of the bin directory derived from the
            // project directory; it is kept in a field because CopyFontFiles and GetFontEntries
            // write into it.
            m_fontsFolder = GetFontsFolder(ToPathString(ReadContextPath(config)));
            // Prepared here with FileHelper.ClearOrCreateDirectory, before any font file is copied
            // into it.
            RecreateDirectory(m_fontsFolder);
        }

        /// <summary>
        /// 添加Hmi Window
        /// </summary>
        /// <param name="hmiWindow"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ValidateWindow(HmiWindowModel hmiWindow)
        {
            GraphicBuildStrategy strategy = GraphicBuildStrategy.GetStrategyFor(hmiWindow);
            // A window with no matching strategy, or a strategy that returns null, contributes
            // nothing; the empty sequence keeps LoadTags from being handed null.
            IEnumerable<FontText> textDatas = strategy != null ? strategy.BuildGraphics(hmiWindow, (IBuildContext)m_buildContext) : null;
            if (textDatas == null) textDatas = Enumerable.Empty<FontText>();
            LoadTags(textDatas);
        }

        /// <summary>
        /// 添加文本数据
        /// </summary>
        /// <param name="textDatas"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void LoadTags(IEnumerable<FontText> textDatas)
        {
            // The sequence is enumerated here and again in each step below, so callers should pass
            // a collection that can be read more than once rather than a one-shot iterator.
            if (textDatas.Count() > 0)
            {
                Dictionary<string, string> fonts = GetFontFileTexts(textDatas);

                // Vector text comes first: its font files are copied or have their characters
                // recorded, and each file is given an id.
                CopyFontFiles(fonts);

                // Lattice and graphic text then becomes glyph descriptors and cached images.
                IEnumerable<FontDescriptor> textImageDatas = GetTextImageDatas(textDatas);

                AddTextImageDatas(textImageDatas);
            }
        }

        /// <summary>
        /// 添加文本图片数据
        /// </summary>
        /// <param name="textImageDatas"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddTextImageDatas(IEnumerable<FontDescriptor> textImageDatas)
        {
            // Every descriptor is kept, with or without an image, so GetDeviceEntries returns the
            // full glyph set accumulated across all calls.
            m_textImageDatas.AddRange(textImageDatas);

            foreach (FontDescriptor item in textImageDatas)
            {
                // Of the descriptors built in GetTextImageDatas, only the whole-string ones for
                // mirrored text carry an image; per-character entries have null and are skipped
                // here.
                if (item.Image != null)
                {
                    // The key joins character, italic, bold, font name and size with dashes; for
                    // example 'A', not italic, bold, font "宋体", size 16 gives
                    // "A-False-True-宋体-16".
                    string text = item.Character.ToString() + "-" + item.IsItalic.ToString() + "-" + item.IsBold.ToString() + "-" + item.FontName.ToString() + "-" + item.Size.ToString();

                    // The first image stored for a key is kept; a later descriptor with the same
                    // key is not encoded again.
                    if (!BuildCacheDAL._imageFontKeysImage.ContainsKey(text))
                    {
                        ImageLibData imageLibData = new ImageLibData();
                        imageLibData.WidthImage = (ushort)item.Image.Width;
                        imageLibData.HeightImage = (ushort)item.Image.Height;
                        // Width and height are narrowed to ushort, and the pixel bytes are
                        // whatever ImageHelper.GetAlphaPixels returns for the image.
                        imageLibData.ByteImage = FenviDor.GraphicsDesigner.Presentation.Media.ImageHelper.GetAlphaPixels(item.Image);
                        BuildCacheDAL._imageFontKeysImage.Add(text, imageLibData);
                    }
                }
            }

            foreach (FontDescriptor item in textImageDatas)
            {
                // Font names get ids in first-seen order starting at 1: with an empty map, "A"
                // then "B" get 1 and 2, and a repeat of "A" keeps 1. GetFontId uses the same
                // Count+1 numbering on this map.
                if (!m_pcfFontAndId.ContainsKey(item.FontName)) { m_pcfFontAndId.Add(item.FontName, (ushort)(m_pcfFontAndId.Count + 1)); }
            }
        }

        /// <summary>
        /// 获取文本图片数据
        /// </summary>
        /// <param name="textData"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IEnumerable<FontDescriptor> GetTextImageDatas(IEnumerable<FontText> textData)
        {
            // Only lattice and graphic fonts are handled; texts are grouped by font through
            // FontEqualityComparer, so two font objects it treats as equal share one character
            // set.
            IEnumerable<IGrouping<IReadonlyFont, string>> iEnumerable = textData
                .Where(t => t.GetFont().FontType == FontType.Lattice || t.GetFont().FontType == FontType.Graphic)
                .GroupBy(t => t.GetFont(), t => t.Text, new FontEqualityComparer());

            var imageDatas = new List<FontDescriptor>();
            foreach (IGrouping<IReadonlyFont, string> grouping in iEnumerable)
            {
                IReadonlyFont key = grouping.Key;

                // Distinct characters per font, so each glyph is described once per font however
                // many texts use it.
                var list = new HashSet<char>();
                foreach (string item in grouping)
                {
                    // Text flagged by ContainsMirrorTexts is not split into characters; it becomes
                    // one descriptor whose character comes from GetOrAssignMirror in the text
                    // library context and whose image is the rendered string.
                    if (!TextHelper.ContainsMirrorTexts(item))
                    {
                        foreach (char character in item)
                        {
                            if (!list.Contains(character))
                            {
                                list.Add(character);
                            }
                        }
                    }
                    else
                    {
                        FontDescriptor iTextImageData = new FontDescriptor(
                            ((IBuildContext)m_buildContext).Services.TextLibraryContext().GetOrAssignMirror(item),
                            key.FontName, (ushort)key.FontSize,
                            key.IsItalic, key.IsBold, key.IsUnderline,
                            key.HorizontalScalingIsEnabled, key.HorizontalScaling,
                            TextHelper.GetTextImage(item, key));

                        imageDatas.Add(iTextImageData);
                    }
                }

                // '0' is always added, so every lattice or graphic font has at least that glyph,
                // even when its texts lack it or were all mirrored.
                if (!list.Contains('0'))
                {
                    list.Add('0');
                }

                foreach (char character in list)
                {
                    // Per-character descriptors carry a null image, so AddTextImageDatas stores
                    // nothing in the image cache for them.
                    FontDescriptor iTextImageData = new FontDescriptor(
                        character,
                        key.FontName, (ushort)key.FontSize,
                        key.IsItalic, key.IsBold, key.IsUnderline,
                        key.HorizontalScalingIsEnabled, key.HorizontalScaling,
                        null);

                    imageDatas.Add(iTextImageData);
                }
            }

            return imageDatas;
        }

        /// <summary>
        /// RAM中数组形式的字符位图数据
        /// </summary>
        /// <returns>RAM中数组形式的字符位图数据</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<FontDescriptor> GetDeviceEntries()
        {
            // Returns the live list, not a copy, so later LoadTags calls or ClearCaches change
            // what a caller holding it sees.
            return m_textImageDatas;
        }

        /// <summary>
        /// 点阵字体信息
        /// </summary>
        /// <returns>点阵字体信息</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<KeyValuePair<string, ushort>> GetNameIdPairs()
        {
            if (m_pcfFontAndId != null && m_pcfFontAndId.Count > 0)
            {
                // Names are saved ordered by their id, so the saved list follows the numbering
                // built by AddTextImageDatas, GetFontId or SetNameLists.
                List<string> list = m_pcfFontAndId.OrderBy((pcf) => pcf.Value).Select((pcf) => pcf.Key).ToList();
                // This save happens on every call with a non-empty map, so the metadata reflects
                // the map as it was at the last call.
                WindowMetadataManager.GetInstance().SaveLibPcfMetadata(list);
            }

            // The dictionary itself is returned, in its own enumeration order, not sorted by id.
            return m_pcfFontAndId;
        }

        /// <summary>
        /// TTF字体信息
        /// </summary>
        /// <returns>TTF字体信息</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<Tuple<ushort, string>> GetFontEntries()
        {
            if (m_ttfFontFileAndId != null && m_ttfFontFileAndId.Count > 0)
            {
                // Same ordering as for the point fonts: the file names are saved sorted by their
                // id.
                List<string> list = m_ttfFontFileAndId.OrderBy((ttf) => ttf.Value).Select((ttf) => ttf.Key).ToList();
                WindowMetadataManager.GetInstance().SaveLibTtfMetadata(list);
            }

            if (m_fontFileTexts.Count > 0)
            {
                foreach (var item in m_fontFileTexts.Keys)
                {
                    // Files holding the all-text marker were already copied whole in CopyFontFiles
                    // and are not written again.
                    if (IsSameString(m_fontFileTexts[item].ToString(), AllTextMarker))
                        continue;
                    string fileName = Path.GetFileName(item);
                    if (fileName == null)
                        throw new ArgumentNullException("relativeFileName");

                    string destFileName = Path.Combine((string)m_fontsFolder, fileName);
                    // SimpleTtf receives the deduplicated characters, the source path and a
                    // destination named after the source file inside the output folder.
                    FontHelper.SimpleTtf(UniqueString(m_fontFileTexts[item].ToString()), item, destFileName);
                }
            }

            // The result is a lazy query sorted by id, read from m_ttfFontFileAndId when it is
            // enumerated, not when this method returns.
            return m_ttfFontFileAndId.Select((ttfFontFileAndId) =>
                   new Tuple<ushort, string>(ttfFontFileAndId.Value, ttfFontFileAndId.Key)).OrderBy((t) => t.Item1);
        }

        /// <summary>
        /// 系统字库文件夹
        /// </summary>
        /// <returns>系统字库文件夹</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetFontsDirectory(object a)
        {
            // The Fonts directory is "Fonts" combined with PathProvider.BinDirectory of the given
            // value.
            return (string)CombinePath(ToPathString(GetLibraryDirectory(a)), "Fonts");
        }

        /// <summary>
        /// 设置缓存字体信息
        /// </summary>
        /// <param name="bitmapFonts">字库</param>
        /// <param name="systemFonts">次级字库</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetNameLists(List<string> bitmapFonts, List<string> systemFonts)
        {
            // A null list leaves its map untouched; a non-null one replaces the map with ids equal
            // to position plus one, so ["a.ttf", "b.ttf"] gives a.ttf 1 and b.ttf 2. A duplicate
            // name makes Dictionary.Add throw.
            if (bitmapFonts != null)
            {
                m_ttfFontFileAndId.Clear();
                for (int i = 0; i < bitmapFonts.Count; i++)
                {
                    m_ttfFontFileAndId.Add(bitmapFonts[i], (ushort)(i + 1));
                }
            }

            if (systemFonts != null)
            {
                m_pcfFontAndId.Clear();
                for (int j = 0; j < systemFonts.Count; j++)
                {
                    m_pcfFontAndId.Add(systemFonts[j], (ushort)(j + 1));
                }
            }
        }

        /// <summary>
        /// 拷贝字体文件（或合并生成一个新的字体文件）并登记字库相关信息
        /// </summary>
        /// <param name="fonts">字体</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CopyFontFiles(Dictionary<string, string> fonts)
        {
            // Path of the bundled puhui-regular.ttf in the library Fonts folder; that file and any
            // msyh.ttf are neither copied nor given recorded characters, though they still get an
            // id below.
            FileName fileName = new FileName(Path.Combine(Path.Combine((string)PathManager.LibDirectory, "Fonts"), "puhui-regular.ttf"));

            foreach (KeyValuePair<string, string> item in fonts)
            {
                // Sources are identified by full path, but the output file and the id use only the
                // file name, so two sources with the same file name share one id.
                string fontFileName = Path.GetFileName(item.Key);
                if (fontFileName == null)
                    throw new ArgumentNullException("relativeFileName");

                string destFileName = Path.Combine((string)m_fontsFolder, fontFileName);
                if (new FileName(item.Key) != fileName && fontFileName != "msyh.ttf")
                {
                    // For the marker, the file is copied whole and its entry is pinned to the
                    // marker, so later text for the same file is ignored.
                    if (item.Value == AllTextMarker && fontFileName != "puhui-regular.ttf") // 全部文本
                    {
                        // An existing copy in the output folder is kept; File.Copy without
                        // overwrite would throw on it.
                        if (!File.Exists(destFileName))
                        {
                            File.Copy(item.Key, destFileName);
                        }
                        // Assignment rather than append replaces any characters gathered earlier
                        // for this file, since the whole file is now shipped.
                        m_fontFileTexts[item.Key] = new StringBuilder(AllTextMarker);
                    }
                    else
                    {
                        // Empty text adds nothing, but the file is still registered below.
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            string text = item.Value;
                            if (m_fontFileTexts.ContainsKey(item.Key))
                            {
                                // Once a file is marked whole, characters are no longer appended,
                                // keeping the marker string intact for the check in
                                // GetFontEntries.
                                if (!IsSameString(m_fontFileTexts[item.Key].ToString(), AllTextMarker))
                                    m_fontFileTexts[item.Key].Append(text);
                            }
                            else
                            {
                                // Repeated characters across calls are removed later by
                                // UniqueString in GetFontEntries.
                                m_fontFileTexts.Add(item.Key, new StringBuilder(item.Value));
                            }
                        }
                    }
                }

                // Each file name gets its id the first time it is seen, through RegisterFontFile.
                if (!m_ttfFontFileAndId.ContainsKey(fontFileName))
                {
                    RegisterFontFile(fontFileName);
                }
            }
        }

        /// <summary>
        /// Hmi中的所有字体列表
        /// </summary>
        /// <param name="texts">文本信息</param>
        /// <returns>字体信息(key:字体文件，value:文本)</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private Dictionary<string, string> GetFontFileTexts(IEnumerable<FontText> texts)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            // Only vector fonts map to font files; lattice, graphic and code-text fonts are
            // skipped here.
            var vectorTexts = from t in texts
                               where t.GetFont().FontType == FontType.Vector
                               select t;

            foreach (var item in vectorTexts)
            {
                string value = GetFontFileName(item.GetFont().FontName);
                // A font name whose file lookup yields null or empty is skipped and gets no entry.
                if (IsEmptyString(value))
                    continue;
                if (!result.ContainsKey(value))
                {
                    // A new file starts with empty text so MergeText can build on it.
                    result.Add(value, string.Empty);
                }

                // Texts for one file accumulate through MergeText, so a single marker text turns
                // that file's whole value into the marker.
                result[value] = MergeText(result[value], item.Text);
            }

            // Keys are copied first because the loop writes back into the same dictionary.
            foreach (string fontFile in result.Keys.ToList())
            {
                // For example, texts "12" and "21" for one file merge to "1221" and dedupe to the
                // two characters 1 and 2.
                result[fontFile] = UniqueString(result[fontFile]);
            }

            return result;
        }


        /// <summary>
        /// 合并字符串，返回”ALLText“或两个字符串
        /// </summary>
        /// <param name="existing">字符串1</param>
        /// <param name="addition">字符串2</param>
        /// <returns>合并后的字符串</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string MergeText(object existing, object addition)
        {
            // The marker always wins: if either side is the marker, the result is the marker. An
            // empty addition leaves existing unchanged. For example, "ab" and "bc" give "abbc", and
            // UniqueString later turns it into "abc".
            if (IsSameString(addition, AllTextMarker))
            {
                return AllTextMarker;
            }

            if (IsEmptyString(addition))
            {
                return (string)existing;
            }

            if (IsSameString(existing, AllTextMarker))
            {
                return AllTextMarker;
            }

            return (string)ConcatStrings(existing, addition);
        }

        /// <summary>
        /// 同一个字体的多个字符串拼成一个字符串，并去重
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string UniqueString(object text)
        {
            if (!IsSameString(text, AllTextMarker))
            {
                // Any other string keeps each character once, so "aab" yields "ab"; the marker is
                // passed through unchanged.
                return new string(((IEnumerable<char>)text).Distinct().ToArray());
            }

            return (string)text;
        }

        /// <summary>
        /// 返回字体物理名称如：宋体 => simsun.ttc
        /// </summary>
        /// <param name="sourceFontName"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string GetFontFileName(string sourceFontName)
        {
            // Results are cached per font name, null or empty ones included, so the font file
            // service is asked at most once per name for this builder's lifetime.
            if (!m_fontFileNames.ContainsKey(sourceFontName))
            {
                m_fontFileNames.Add(sourceFontName, (string)GetFontFile2(m_fontFileService, sourceFontName));
            }

            return m_fontFileNames[sourceFontName];
        }

        /// <summary>
        /// 字体名称、FontType查询字符表中对应的id
        /// </summary>
        /// <param name="fontName"></param>
        /// <param name="fontType"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ushort GetFontId(string fontName, FontType fontType)
        {
            CheckNotEmpty(fontName, "fontName");
            // 0 is returned for code text and for a vector font that has no font file.
            ushort result = 0;
            switch (fontType)
            {
                case FontType.Lattice:
                case FontType.Graphic:
                    if (m_pcfFontAndId.ContainsKey(fontName))
                    {
                        result = m_pcfFontAndId[fontName];
                    }
                    else
                    {
                        // An unknown lattice or graphic name is registered on demand with the next
                        // id, the same Count+1 numbering as AddTextImageDatas.
                        result = (ushort)(CountOf(m_pcfFontAndId) + 1);
                        m_pcfFontAndId.Add(fontName, result);
                    }
                    break;
                case FontType.Vector:
                    {
                        string text = GetFontFileName(fontName); // FontName => 华文楷体.ttf
                        if (!IsEmptyString(text))
                        {
                            // Vector ids are keyed by the bare file name, the same key
                            // CopyFontFiles registers, so both paths agree on one id per file.
                            string fileName = (string)GetFileNameOf(text);
                            result = ((!m_ttfFontFileAndId.ContainsKey(fileName)) ? RegisterFontFile(fileName) : m_ttfFontFileAndId[fileName]);
                        }
                        break;
                    }
                case FontType.CodeText:
                    break;
                default:
                    // Any other enum value throws InvalidEnumArgumentException.
                    throw new InvalidEnumArgumentException("fontType");
            }

            return result;
        }

        /// <summary>
        /// 登记字体文件并更新资源表
        /// </summary>
        /// <returns>字体文件id</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private ushort RegisterFontFile(string fontFileName)
        {
            int num;
            // Id 1 is reserved for puhui-regular.ttf. While it is absent, other files get Count+2,
            // leaving 1 free: a.ttf gets 2 and b.ttf gets 3; if puhui-regular.ttf then arrives it
            // takes 1, and the next file gets Count+1, which is 4.
            if (IsEqualTo("puhui-regular.ttf", fontFileName))
            {
                num = 1;
            }
            else if (m_ttfFontFileAndId.ContainsKey("puhui-regular.ttf"))
            {
                num = CountOf(m_ttfFontFileAndId) + 1;
            }
            else
            {
                num = CountOf(m_ttfFontFileAndId) + 2;
            }

            // Dictionary.Add throws on a name already present, so callers check ContainsKey first,
            // as both callers here do.
            m_ttfFontFileAndId.Add(fontFileName, (ushort)num);
            return (ushort)num;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ClearCaches()
        {
            // Empties the descriptor list that GetDeviceEntries hands out and the shared image
            // cache; the id maps, collected texts and output folder are left as they are.
            ClearGlyphs(m_textImageDatas); // 释放位图
            ClearImageCache(BuildCacheDAL._imageFontKeysImage);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static FontCacheBuilder()
        {
            // A text equal to this marker makes CopyFontFiles copy the font file whole and
            // GetFontEntries skip it.
            AllTextMarker = "$_ALLText_$";
        }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearImageCache(object a) { ((Dictionary<string, ImageLibData>)a).Clear(); }

        /// <summary>
        /// 代替外部引用字段
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadContextPath(object a) { return ((IBuildContext)a).ProjectDirectory; }

        /// <summary>
        /// 代替外部引用字段
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToPathString(object a) { return (string)(PathName)a; }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFontsFolder(object a) { return GetFontsDirectory(a); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RecreateDirectory(object a) { FileHelper.ClearOrCreateDirectory((string)a); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetLibraryDirectory(object a) { return PathProvider.BinDirectory(a); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CombinePath(object a, object b) { return Path.Combine((string)a, (string)b); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsEmptyString(object a) { return string.IsNullOrEmpty((string)a); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsSameString(object a, object b) { return (string)a == (string)b; }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b) { return string.Concat((string)a, (string)b); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFontFile2(object a, object b) { return ((IFontFileService)a).GetFontFile((string)b); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CheckNotEmpty(object a, object b) { ArgumentCheck.IsNotEmpty((string)a, (string)b); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileNameOf(object a) { return Path.GetFileName((string)a); }

        /// <summary>
        /// 代替外部引用属性
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int CountOf(object a) { return ((Dictionary<string, ushort>)a).Count; }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsEqualTo(object a, object b) { return ((string)a).Equals((string)b); }

        /// <summary>
        /// 代替外部引用方法
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearGlyphs(object a) { ((List<FontDescriptor>)a).Clear(); }
    }
}
