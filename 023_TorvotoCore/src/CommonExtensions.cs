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
    }
}
