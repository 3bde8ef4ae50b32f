namespace Torvoto
{
    using System;

    /// <summary>
    ///     Argument checks that throw the matching <see cref="ArgumentException"/>.
    /// </summary>
    public static class ArgumentCheck
    {
        public static void IsNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsNotEmpty(string value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }

            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", name);
            }
        }

        public static void IsNotOutOfRange(int value, int min, int max, string name)
        {
            if (value < min || value > max)
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format("The value must lie between {0} and {1}.", min, max));
            }
        }
    }
}
