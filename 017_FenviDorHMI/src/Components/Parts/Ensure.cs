using System;

namespace FenviDor.Hmi.Components.Parts
{
    /// <summary>
    /// Checks of the arguments handed to the property editors' models and view models.
    /// </summary>
    public static class Ensure
    {
        public static class Argument
        {
            /// <summary>
            /// Throws <see cref="ArgumentNullException"/> naming <paramref name="name"/> when <paramref name="value"/> is null.
            /// </summary>
            public static void NotNull(object value, string name)
            {
                if (value == null)
                    throw new ArgumentNullException(name);
            }
        }
    }
}
