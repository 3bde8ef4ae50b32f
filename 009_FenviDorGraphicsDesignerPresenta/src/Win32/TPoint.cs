// The point of the native drawing library FGL.dll: whole pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    public struct TPoint
    {
        public short _x;
        public short _y;

        public TPoint(double x, double y)
        {
            _x = ToInt16(x);
            _y = ToInt16(y);
        }

        public static TPoint ConvertFrom(Point point)
        {
            return new TPoint(point.X, point.Y);
        }

        public Point ConvertTo()
        {
            return new Point(_x, _y);
        }

        /// <summary>
        /// The points of a poly line or polygon, in the native form.
        /// </summary>
        public static TPoint[] ToPolyLinePoints(IEnumerable<Point> points)
        {
            return (points ?? Enumerable.Empty<Point>()).Select(ConvertFrom).ToArray();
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
