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
