using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Device text measured with the glyphs of the native drawing library (FGL.dll): a font file is known by the
    /// id it is given here, and a text is as wide as its glyphs with the font's column spacing between them and as
    /// high as its lines with the row spacing between them.
    /// </summary>
    public static class TextUtils
    {
        private static readonly object SyncRoot = new object();

        private static readonly Dictionary<string, ushort> FontIds = new Dictionary<string, ushort>(StringComparer.OrdinalIgnoreCase);

        private static readonly List<string> FontFiles = new List<string>();

        /// <summary>
        /// The id of a font file, given at its first use (from 1); 0 when the font has no file. The last argument
        /// (false at its one call) is not read.
        /// </summary>
        public static ushort GetFontId(string fontFamily, string fontFile, bool flag)
        {
            if (string.IsNullOrEmpty(fontFile) || !File.Exists(fontFile))
            {
                return 0;
            }

            lock (SyncRoot)
            {
                ushort id;
                if (!FontIds.TryGetValue(fontFile, out id))
                {
                    FontFiles.Add(fontFile);
                    id = (ushort)FontFiles.Count;
                    FontIds.Add(fontFile, id);
                }

                return id;
            }
        }

        public static Size GetTextSize(string text, Build.Common.Structs.TFont font)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            return GetTextSize(text, ToFglFont(font));
        }

        public static TRect DrawText(TRect rt, string text, Build.Common.Structs.TFont font, DspBuf dsp, int flags)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            return DrawText(rt, text, ToFglFont(font), dsp, flags);
        }

        /// <summary>The build's font record as the drawing library takes it.</summary>
        private static TFont ToFglFont(Build.Common.Structs.TFont font)
        {
            return new TFont
            {
                _flag = font._flag,
                _id = font._id,
                _size = font._size,
                _brh = new TBrush { _flag = font._brh._flag, _pat = font._brh._pat, _bk = font._brh._bk },
                _sclVal = font._sclVal,
                _rowSpace = font._rowSpace,
                _colSpace = font._colSpace,
                _res = font._res,
                _shd = new TShadow { _offs = new TPoint { _x = font._shd.Offset._x, _y = font._shd.Offset._y }, _c = font._shd._c },
            };
        }

        /// <summary>The file of a font id given by GetFontId; null for none.</summary>
        private static string FontFileOf(TFont font)
        {
            lock (SyncRoot)
            {
                return font._id > 0 && font._id <= FontFiles.Count ? FontFiles[font._id - 1] : null;
            }
        }

        /// <summary>How far right of the rectangle's left edge a width starts under the alignment bits (16 centre, 32 right).</summary>
        private static double AlignedOffset(double areaWidth, double width, uint align)
        {
            return (align & 16u) != 0 ? Math.Floor((areaWidth - width) / 2) : (align & 32u) != 0 ? areaWidth - width : 0;
        }

        /// <summary>
        /// Draws a text into the display buffer inside <paramref name="rt"/>: its lines are split and measured as
        /// <see cref="GetTextSize(string, TFont)"/> does, the block is centred vertically in the rectangle and each
        /// line is placed by the alignment bits of the font's flag or of <paramref name="flags"/> (16 centre,
        /// 32 right, else left). FGL.dll has no text call that the wrapper declares: each glyph it loads is copied
        /// into the buffer in the brush colour, its matrix read as one coverage byte a pixel. Under the library's
        /// stand-in no glyph is loaded, so nothing is drawn; the rectangle the text takes is returned.
        /// </summary>
        public static TRect DrawText(TRect rt, string text, TFont font, DspBuf dsp, int flags)
        {
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            var size = GetTextSize(text, font);
            var align = ((uint)flags | font._flag) & 48u;
            var top = rt._y1 + (int)Math.Floor((rt.Height - size.Height) / 2);
            var placed = new TRect(rt._x1 + AlignedOffset(rt.Width, size.Width, align), top, size.Width, size.Height);
            var fontFile = FontFileOf(font);
            var y = top;
            foreach (var line in lines)
            {
                var lineSize = GetTextSize(line, font);
                var x = rt._x1 + (int)AlignedOffset(rt.Width, lineSize.Width, align);
                foreach (var c in line)
                {
                    x += DrawGlyph(c, x, y, fontFile, font, dsp, rt) + font._colSpace;
                }

                y += (int)lineSize.Height + font._rowSpace;
            }

            return placed;
        }

        private static int DrawGlyph(char c, int x, int y, string fontFile, TFont font, DspBuf dsp, TRect clip)
        {
            IntPtr glyph;
            var infos = new ushort[16];
            if (fontFile == null || TextNativeMethods.FGLLoadFontInfo4Char(fontFile, c, ref font, out glyph, infos) == 0)
            {
                return 0;
            }

            int bytes = (dsp._colorBits + 7) / 8;
            if (glyph != IntPtr.Zero && dsp._buf != IntPtr.Zero && bytes > 0 && bytes <= 4)
            {
                var matrix = new byte[infos[3] * infos[4]];
                System.Runtime.InteropServices.Marshal.Copy(glyph, matrix, 0, matrix.Length);
                var pixel = BitConverter.GetBytes(font._brh._pat);
                for (int row = 0; row < infos[4]; row++)
                {
                    for (int col = 0; col < infos[3]; col++)
                    {
                        int px = x + col, py = y + row;
                        if (matrix[row * infos[3] + col] == 0 || px < clip._x1 || px > clip._x2 || py < clip._y1 || py > clip._y2
                            || px < dsp._rt._x1 || px > dsp._rt._x2 || py < dsp._rt._y1 || py > dsp._rt._y2)
                        {
                            continue;
                        }

                        var offset = ((py - dsp._rt._y1) * dsp._rt.Width + (px - dsp._rt._x1)) * bytes;
                        System.Runtime.InteropServices.Marshal.Copy(pixel, 0, dsp._buf + offset, bytes);
                    }
                }
            }

            return infos[0];
        }

        public static Size GetTextSize(string text, TFont font)
        {
            var fontFile = FontFileOf(font);

            double width = 0;
            double height = 0;
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            var infos = new ushort[16];
            for (int i = 0; i < lines.Length; i++)
            {
                double lineWidth = 0;
                double lineHeight = 0;
                foreach (var c in lines[i])
                {
                    IntPtr glyph;
                    Array.Clear(infos, 0, infos.Length);
                    if (fontFile != null && TextNativeMethods.FGLLoadFontInfo4Char(fontFile, c, ref font, out glyph, infos) != 0)
                    {
                        lineWidth += infos[0];
                        lineHeight = Math.Max(lineHeight, infos[1]);
                    }
                }

                if (lines[i].Length > 1)
                {
                    lineWidth += font._colSpace * (lines[i].Length - 1);
                }

                width = Math.Max(width, lineWidth);
                height += Math.Max(lineHeight, font._size);
            }

            height += font._rowSpace * (lines.Length - 1);
            return new Size(width, height);
        }
    }
}
