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

            return GetTextSize(text, ToTFont(font));
        }

        static TFont ToTFont(Build.Common.Structs.TFont font)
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

        /// <summary>Draws with a font in the build's layout (045's TextUtils.GetFont gives one).</summary>
        public static void DrawText(TRect rt, string text, Build.Common.Structs.TFont font, DspBuf dsp, int flag)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            DrawText(rt, text, ToTFont(font), dsp, flag);
        }

        /// <summary>
        /// Draws <paramref name="text"/> with <paramref name="font"/> into <paramref name="dsp"/>, laid out in
        /// <paramref name="rt"/>; the native renderer does the drawing. TextHelper's callers pass 0 as
        /// <paramref name="flag"/>.
        /// </summary>
        public static void DrawText(TRect rt, string text, TFont font, DspBuf dsp, int flag)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            TextNativeMethods.FGLDrawText(rt, text, ref font, ref dsp, flag);
        }

        public static Size GetTextSize(string text, TFont font)
        {
            string fontFile;
            lock (SyncRoot)
            {
                fontFile = font._id > 0 && font._id <= FontFiles.Count ? FontFiles[font._id - 1] : null;
            }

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
