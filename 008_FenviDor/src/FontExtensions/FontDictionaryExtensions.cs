/*
 * Looks up a font by index in an int-keyed font dictionary and returns null for a missing index,
 * where the dictionary indexer would throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Hmi.Models;

namespace FontExtensions
{
    internal static class FontDictionaryExtensions
    {
        /// <summary>
        /// IDictionary<int, FontModel>拡張メソッド
        /// <para>指定したKeyに対応したValue（フォント）を取得する</para>
        /// </summary>
        /// <param name="fonts">フォントディクショナリ</param>
        /// <param name="fontIndex">フォントIndex</param>
        /// <returns>存在しない場合はNull</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static FontModel GetFontOrNull([NotNull] this IDictionary<int, FontModel> fonts, int fontIndex)
        {
            // A null dictionary is an error rather than a missing font, so it throws instead of
            // returning null.
            if (fonts == null) throw new ArgumentNullException("fonts");
            // The key is checked with ContainsKey before the indexer reads it, which is two
            // lookups for every font found.
            return !fonts.ContainsKey(fontIndex) ? null : fonts[fontIndex];
        }
    }
}
