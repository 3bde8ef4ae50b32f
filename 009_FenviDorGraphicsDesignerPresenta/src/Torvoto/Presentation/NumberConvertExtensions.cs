namespace Torvoto.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    ///     Rounds doubles to the integer widths that the native drawing structs and bitmaps take. The Safe forms
    ///     clamp to the range of the target type (NaN gives 0) instead of overflowing; the others throw as Convert does.
    /// </summary>
    public static class NumberConvertExtensions
    {
        public static int SafeRoundToInt32(this double value)
        {
            return (int)Clamp(Math.Round(value), int.MinValue, int.MaxValue);
        }

        public static short SafeRoundToInt16(this double value)
        {
            return (short)Clamp(Math.Round(value), short.MinValue, short.MaxValue);
        }

        public static short SafeCeilingToInt16(this double value)
        {
            return (short)Clamp(Math.Ceiling(value), short.MinValue, short.MaxValue);
        }

        public static int RoundToInt32(this double value)
        {
            return Convert.ToInt32(value);
        }

        public static double Round(double value)
        {
            return Math.Round(value);
        }

        /// <summary>A rectangle with its place and size rounded to whole device units.</summary>
        public static Rect Round(this Rect rect)
        {
            return new Rect(Math.Round(rect.X), Math.Round(rect.Y), Math.Round(rect.Width), Math.Round(rect.Height));
        }

        /// <summary>A thickness with each side rounded to whole device units.</summary>
        public static Thickness Round(this Thickness thickness)
        {
            return new Thickness(Math.Round(thickness.Left), Math.Round(thickness.Top), Math.Round(thickness.Right), Math.Round(thickness.Bottom));
        }

        public static short RoundToInt16(this double value)
        {
            return Convert.ToInt16(value);
        }

        public static List<uint> RoundToUInt32Collection(this IEnumerable<double> values)
        {
            return values.Select(value => Convert.ToUInt32(value)).ToList();
        }

        public static ushort RoundToUInt16(this double value)
        {
            return Convert.ToUInt16(value);
        }

        public static int CeilingToInt32(this double value)
        {
            return Convert.ToInt32(Math.Ceiling(value));
        }

        private static double Clamp(double value, double min, double max)
        {
            if (double.IsNaN(value)) return 0;
            return value < min ? min : value > max ? max : value;
        }
    }
}
