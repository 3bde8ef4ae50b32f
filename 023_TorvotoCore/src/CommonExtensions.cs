namespace Torvoto
{
    /// <summary>
    /// Small value helpers shared by the layout code.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// Clamps a value into [minimum, maximum]. When the maximum lies below the minimum, the minimum wins
        /// (as a WPF element's MinWidth wins over its MaxWidth).
        /// </summary>
        public static double ConstrainToRange(this double value, double minimum, double maximum)
        {
            return System.Math.Max(minimum, System.Math.Min(value, maximum));
        }

        /// <summary>Reads a stream from its current position to its end (a picture loaded from a file or resource).</summary>
        public static byte[] ReadAllBytes(this System.IO.Stream stream)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
