namespace Torvoto.Presentation
{
    using System;

    /// <summary>
    ///     Comparisons of doubles that take values apart by less than a few units of their last digit as equal, so
    ///     sums and products that only lose a rounding error compare as intended.
    /// </summary>
    public static class DoubleUtil
    {
        /// <summary>About 2.2e-16: the relative spacing of doubles near 1.</summary>
        private const double Epsilon = 2.2204460492503131e-016;

        public static bool AreClose(this double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }

            // The tolerance grows with the size of the values: ten units of the last digit.
            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * Epsilon;
            double delta = value1 - value2;
            return -tolerance < delta && tolerance > delta;
        }

        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < 10.0 * Epsilon;
        }

        /// <summary>Both rectangles' position and size close, as AreClose takes two doubles.</summary>
        public static bool AreClose(this System.Windows.Rect rect1, System.Windows.Rect rect2)
        {
            if (rect1.IsEmpty || rect2.IsEmpty)
            {
                return rect1.IsEmpty && rect2.IsEmpty;
            }

            return AreClose(rect1.X, rect2.X) && AreClose(rect1.Y, rect2.Y)
                && AreClose(rect1.Width, rect2.Width) && AreClose(rect1.Height, rect2.Height);
        }

        /// <summary>Both components zero, as IsZero takes a double.</summary>
        public static bool IsZero(this System.Windows.Vector vector)
        {
            return IsZero(vector.X) && IsZero(vector.Y);
        }

        public static bool GreaterThan(double value1, double value2)
        {
            return value1 > value2 && !AreClose(value1, value2);
        }

        public static bool LessThan(double value1, double value2)
        {
            return value1 < value2 && !AreClose(value1, value2);
        }
    }
}
