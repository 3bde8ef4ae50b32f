/*
 * Looks up a font by id and returns null for an unknown id instead of throwing.
 */
namespace FontLookup
{
    internal static class FontDictionaryExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.CanBeNull]
        public static FenviDor.Hmi.Models.FontModel GetFontOrNull([Torvoto.Annotations.NotNull] this System.Collections.Generic.IDictionary<int, FenviDor.Hmi.Models.FontModel> fonts, int id)
        {
            // A null dictionary fails up front, as its NotNull annotation demands.
            if (fonts == null)
            {
                throw new System.ArgumentNullException("fonts");
            }

            // A missing id gives null, so callers must check the result.
            if (!fonts.ContainsKey(id))
            {
                return null;
            }

            return fonts[id];
        }
    }
}
