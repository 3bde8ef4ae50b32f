using FenviDor.DAL;

namespace FontCache
{
    /// <summary>
    /// The half of the partial FontCacheBuilder that its constructor calls into.
    /// </summary>
    internal partial class FontCacheBuilder
    {
        /// <summary>
        /// As the constructor's note says: empties the shared static glyph image cache, so that glyphs cached by an
        /// earlier build are not reused by this builder.
        /// </summary>
        private static void InitializeInstance(FontCacheBuilder instance)
        {
            BuildCacheDAL._imageFontKeysImage.Clear();
        }
    }
}
