/*
 * Measures and renders text in two ways. The WPF path turns an IReadonlyFont into a FormattedText,
 * and GetTextImage renders it into a 96-dpi bitmap. The native path resolves a font id from the
 * font name, builds a TFont through FontConverter and passes it to TextUtils to measure or draw
 * into a DspBuf. GetTextBitmap joins both native steps: it sizes a 32-bit buffer from GetTextSize,
 * then draws into it. GetImageFont loads a single glyph through a native loader, using the font
 * file service held in a shared static field.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components.Text;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
    using FenviDor.Services;

    /// <summary>
    /// 文本助手类。
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// 是否包含阿拉伯文的正则表达式。
        /// 阿拉伯字母Unicode编码范围为：U+0600—U+06FF
        /// 阿拉伯字母表补充Unicode编码范围：U+0750—U+077F
        /// 阿拉伯字母扩充A Unicode编码范围：U+08A0—U+08FF
        /// 阿拉伯字母显示格式ARabic Presentation Forms A：U+FB50—U+FDFF
        /// 阿拉伯字母显示格式ARabic Presentation Forms B：U+FE70—U+FEFF
        /// 目前发现有四个常用汉字翻译过来是0600-06ff范围内的不能生成FormattedText对象（很无奈）
        /// 艾克乐姆（ﮊپچگ）、阿拉伯语数字符号（۝）
        /// 补充：匹配阿拉伯文原网址：http://www.fileformat.info/info/unicode/block/arabic/utf8test.htm
        /// </summary>
        private static readonly Regex ArabicRegex = new Regex("[\u0600-ۿﮊپچگ]+", RegexOptions.Compiled);

        /// <summary>
        /// 是否包含希伯来文的正则表达式。
        /// 希伯来字母Unicode编码范围为：U+0590—U+05FF
        /// 希伯来字母显示格式Presentation Forms：U+FB1D—U+FB4F
        /// 补充：匹配希伯来文原网址：http://www.fileformat.info/info/unicode/block/hebrew/utf8test.htm
        /// </summary>
        private static readonly Regex HeberwRegex = new Regex("[\u0591-\u05C7\u05D0-\u05EA\u05F0-\u05F4]+", RegexOptions.Compiled);

        /// <summary>
        /// 字库路径服务
        /// </summary>
        public static IFontFileService fontFileServiceObj = null; 

        /// <summary>
        /// 获取<see cref="FormattedText"/>。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="font">字体。</param>
        /// <returns>文本。</returns>
        public static FormattedText GetFormattedText(string text, [NotNull]IReadonlyFont font)
        {
            // The size is converted from points to device-independent pixels by multiplying by
            // 96/72, so 12 becomes 16. The colour string is parsed by ColorConverter, and text
            // always flows left to right under the current culture.
            return new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    new FontFamily(font.FontName),
                    font.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                    font.IsBold ? FontWeights.Bold : FontWeights.Normal,
                    FontStretches.Normal),
                font.FontSize * 96d / 72d,
                new SolidColorBrush((Color)ColorConverter.ConvertFromString(font.FontColor)));
        }

        /// <summary>
        /// 获取文本的大小。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="fontParameter">字体参数。</param>
        /// <returns>文本大小。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static Size GetTextSize(this string text, [NotNull]FontParameter fontParameter)
        {
            if (fontParameter == null)
            {
                throw new ArgumentNullException("fontParameter");
            }

            // Every FontParameter path follows the same order: look up the id by font name, build
            // the TFont with that id, then hand it to TextUtils.
            var fontId = GetFontId(fontParameter);

            var font = GetFont(fontParameter, fontId);

            return TextUtils.GetTextSize(text, font);
        }

        /// <summary>
        /// 绘制文本。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="font">字体参数。</param>
        /// <param name="dsp">绘图数据。</param>
        public static void DrawText(string text, IReadonlyFont font, DspBuf dsp)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            // Null or empty text returns before any font lookup, so nothing is drawn; a null font
            // is still rejected first.
            if (text.IsNullOrEmpty())
            {
                return;
            }

            var fontId = GetFontId(font);

            // This overload builds its TFont through TextUtils.GetFont instead of FontConverter,
            // passing the looked-up id.
            var tFont = FenviDor.Hmi.Models.Components.Text.TextUtils.GetFont(font, fontId, false, false);
            // The text is laid out in the buffer's own rectangle, dsp._rt, so it covers the whole
            // drawing area.
            TextUtils.DrawText(dsp._rt, text, tFont, dsp, 0);
        }

        /// <summary>
        /// 绘制文本。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="fontParameter">字体参数。</param>
        /// <param name="rt">文本区域。</param>
        /// <param name="dsp">绘图数据。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static void DrawText(
            this string text,
            [NotNull] FontParameter fontParameter,
            Rect rt,
            DspBuf dsp)
        {
            if (fontParameter == null)
            {
                throw new ArgumentNullException("fontParameter");
            }

            if (text.IsNullOrEmpty())
            {
                return;
            }

            var fontId = GetFontId(fontParameter);

            var font = GetFont(fontParameter, fontId);

            // The caller's WPF rectangle is converted to a TRect, so text can be placed anywhere
            // inside the buffer instead of filling it.
            TextUtils.DrawText(TRect.ConvertFrom(rt), text, font, dsp, 0);
        }

        /// <summary>
        /// 绘制文本。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="fontParameter">字体参数。</param>
        /// <param name="dsp">绘图数据。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static void DrawText(string text, [NotNull] FontParameter fontParameter, DspBuf dsp)
        {
            if (fontParameter == null)
            {
                throw new ArgumentNullException("fontParameter");
            }

            if (text.IsNullOrEmpty())
            {
                return;
            }

            var fontId = GetFontId(fontParameter);

            var font = GetFont(fontParameter, fontId);

            // Like the IReadonlyFont overload, this one uses the buffer's whole rectangle as the
            // text area.
            TextUtils.DrawText(dsp._rt, text, font, dsp, 0);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        public static ImageFontData GetImageFont(char c, string fontName, TFont font)
        {
            // An empty font name is rejected before the service is touched.
            Torvoto.ArgumentCheck.IsNotEmpty(fontName, "fontName");

            // The service is taken from FenviDor.Fs only when none has been assigned, so a value
            // set beforehand in this public field is kept and shared by all later calls.
            if(fontFileServiceObj == null)
            {
                fontFileServiceObj = FenviDor.Fs.FontFileService;
            }

            var ttfFile = fontFileServiceObj.GetFontFile(fontName);
            var info = new ushort[16];

            IntPtr imageBuf;
            // A zero result from the native loader counts as failure. The method then retries once
            // with the fixed fallback font name. If the fallback font itself fails, it throws, so
            // the recursion goes at most one level deep.
            if (TextNativeMethods.FGLLoadFontInfo4Char(ttfFile, c, ref font, out imageBuf, info) == 0)
            {
                if (string.Equals(fontName, "Alibaba PuHuiTi", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Load font failed.FontName=" + fontName);
                }

                return GetImageFont(c, "Alibaba PuHuiTi", font);
            }

            // The byte count is the product of the first and third entries of the 16-entry info
            // array filled by the native call. Example: 12 and 20 give 240 bytes copied out of
            // imageBuf.
            var length = info[0] * info[2];
            var data = new byte[length];
            Marshal.Copy(imageBuf, data, 0, length);

            return new ImageFontData(data, info);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static ushort GetFontId(string fontFamily)
        {
            // Forwards to the shared TextUtils lookup; the two private overloads below reduce to
            // this name-based call.
            return FenviDor.Hmi.Models.Components.Text.TextUtils.GetFontId(fontFamily);
        }

        /// <summary>
        /// 获取<see cref="IReadonlyFont"/>的ID。
        /// </summary>
        /// <param name="font">字体参数。</param>
        /// <returns>字体ID。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static ushort GetFontId(IReadonlyFont font)
        {
            return GetFontId(font.FontName);
        }

        /// <summary>
        /// 获取<see cref="FontParameter"/>的ID。
        /// </summary>
        /// <param name="fontParameter">字体参数。</param>
        /// <returns>字体ID。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static ushort GetFontId(FontParameter fontParameter)
        {
            return GetFontId(fontParameter.FontName);
        }

        /// <summary>
        /// 获取字体，并指定<paramref name="fontId"/>。
        /// </summary>
        /// <param name="fontParameter">字体参数。</param>
        /// <param name="fontId">字体ID。</param>
        /// <returns>设置ID后的字体。</returns>
        private static TFont GetFont(FontParameter fontParameter, ushort fontId)
        {
            // FontConverter builds the font with 32 as its second argument, and the id it assigns
            // is then overwritten with the one looked up by name.
            var font = FontConverter.ConvertFrom(fontParameter, 32);
            font._id = fontId;
            return font;
        }

        /// <summary>
        /// 是否包含镜像字符。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <returns>镜像文本。</returns>
        public static bool ContainsMirrorTexts(this string text)
        {
            // Null or empty text has no mirrored characters.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // A single Arabic or Hebrew character in either expression's set is enough to return
            // true.
            return ArabicRegex.IsMatch(text) || HeberwRegex.IsMatch(text);
        }

        /// <summary>
        /// 获取文本图片。
        /// </summary>
        /// <param name="formattedText">格式化文本。</param>
        /// <param name="backgroundBrush">背景笔刷。</param>
        /// <returns>源图片。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [NotNull]
        public static BitmapSource GetTextImage(this FormattedText formattedText, Brush backgroundBrush = null)
        {
            var drawingVisual = new DrawingVisual();

            // Width and height are rounded up so the glyphs are not clipped; empty text can measure a
            // width of 0, so the width is kept at least 1.
            var width = Math.Max(1, Convert.ToInt32(Math.Ceiling(formattedText.Width)));
            // Unlike the width, the height is not raised to a minimum.
            var height = Convert.ToInt32(Math.Ceiling(formattedText.Height));

            using (var drawingContext = drawingVisual.RenderOpen())
            {
                // The background is drawn first and covers the whole bitmap, so the text is
                // painted on top of it; without a brush the background stays transparent.
                if (backgroundBrush != null)
                {
                    drawingContext.DrawRectangle(
                        backgroundBrush,
                        null,
                        new Rect(new Size(width, height)));
                }

                drawingContext.DrawText(formattedText, new Point());
            }

            // The visual is rendered at 96 dpi into premultiplied BGRA, so one device-independent
            // unit maps to one pixel.
            var bitmap = new RenderTargetBitmap(width, height, BitmapHelper.DpiX, BitmapHelper.DpiY, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);

            return bitmap;
        }

        /// <summary>
        /// 获取文本图片。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="font">字体参数</param>
        /// <returns>源图片。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [NotNull]
        public static BitmapSource GetTextImage(string text, IReadonlyFont font)
        {
            // Renders with no background brush, so the image is transparent outside the glyphs.
            return GetTextImage(GetFormattedText(text, font));
        }

        /// <summary>
        /// 获取文本图片。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <param name="font">字体参数。</param>
        /// <param name="isAdditionalSpace">是否留额外的空间显示。</param>
        /// <param name="additionalSpace">额外的空间，单位：像素。</param>
        /// <returns>源图片。</returns>
        public static DspBufSource GetTextBitmap(this string text, FontParameter font, bool isAdditionalSpace = false, int additionalSpace = 0)
        {
            var textSize = GetTextSize(text, font);

            // Both sizes are rounded up to whole pixels, and the extra space widens only the
            // width. Example: 10.2 by 15.5 with 4 extra gives 15 by 16.
            var width = textSize.Width.CeilingToInt32();
            width = isAdditionalSpace ? width + additionalSpace : width;
            var height = textSize.Height.CeilingToInt32();

            const int ColorBits = 32;
            // With 32 bits, (32 + 7) / 8 is 4 bytes per pixel, so a 15 by 16 buffer takes 960
            // bytes. Its rectangle starts at 0,0 and matches the buffer size.
            var dsp = new DspBufSource(
                width * ((ColorBits + 7) / 8) * height,
                TRect.ConvertFrom(new Rect(0,0,width,height)),
                ColorBits);

            // This calls the FontParameter overload that draws into dsp._rt, so the text fills the
            // newly sized buffer.
            DrawText(text, font, dsp.DspBuf);

            return dsp;
        }
    }
}
