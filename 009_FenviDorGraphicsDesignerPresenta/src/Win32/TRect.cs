// The rectangle of the native drawing library FGL.dll: inclusive corner coordinates in pixels.
using System;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// Native rectangle: (_x1, _y1) top left and (_x2, _y2) bottom right, both inclusive, so a
    /// rectangle of width w spans _x1 to _x1 + w - 1.
    /// </summary>
    public struct TRect
    {
        public short _x1;
        public short _y1;
        public short _x2;
        public short _y2;

        /// <summary>
        /// The empty rectangle (0, 0, -1, -1): the native side then takes the bounds itself.
        /// </summary>
        public static readonly TRect Invalid = new TRect { _x1 = 0, _y1 = 0, _x2 = -1, _y2 = -1 };

        public TRect(Rect rect)
            : this(rect.X, rect.Y, rect.Width, rect.Height)
        {
        }

        public TRect(double width, double height)
            : this(0d, 0d, width, height)
        {
        }

        public TRect(double x, double y, double width, double height)
        {
            _x1 = ToInt16(x);
            _y1 = ToInt16(y);
            _x2 = ToInt16(x + width - 1d);
            _y2 = ToInt16(y + height - 1d);
        }

        /// <summary>Pixels across, the corners counted in.</summary>
        public int Width
        {
            get { return _x2 - _x1 + 1; }
        }

        /// <summary>Pixels down, the corners counted in.</summary>
        public int Height
        {
            get { return _y2 - _y1 + 1; }
        }

        public static TRect ConvertFrom(Rect rect)
        {
            return new TRect(rect);
        }

        public Rect ConvertTo()
        {
            if (_x2 < _x1 || _y2 < _y1)
            {
                return Rect.Empty;
            }
            return new Rect(_x1, _y1, _x2 - _x1 + 1, _y2 - _y1 + 1);
        }

        private static short ToInt16(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return 0;
            }
            return (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(value)));
        }
    }
}
