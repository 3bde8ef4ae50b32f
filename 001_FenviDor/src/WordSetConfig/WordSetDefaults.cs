namespace WordSetConfig
{
    /// <summary>
    /// Default values of word sets.
    /// </summary>
    internal static class WordSetDefaults
    {
        /// <summary>
        /// Name of the word set.
        /// </summary>
        public static readonly object WordSet = "Word Set";
    }
}
