/*
 * Looks up a font model by integer key, returning null instead of throwing for a missing key.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Models;

namespace FontExtensions
{
    internal static class FontDictionaryExtensions
    {
        [CanBeNull]
        public static FontModel GetFontOrNull([NotNull] this IDictionary<int, FontModel> fonts, int id)
        {
            if (fonts == null)
            {
                throw new ArgumentNullException("fonts");
            }
            // A key stored with a null value also yields null.
            return fonts.ContainsKey(id) ? fonts[id] : null;
        }
    }
}
