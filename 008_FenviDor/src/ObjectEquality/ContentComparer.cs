using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using App.Serialization;
using KMGBsdBcDy5OLIRwrci;
using zKaFLxBdnGgNI1bwCKd;

namespace ObjectEquality
{
    using GwEuVCKnhnHOnqjHy9b;

    /// <summary>
    /// Two text sets are equal only when their language keys match and their font lists match item
    /// by item in order.
    /// </summary>
    internal class ContentComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContentEquals(object a, object b)
        {
            // если это один и тот же объект (или оба null), то они равны
            if (a == b) return true;

            // если один из объектов null, то они не равны
            if (a == null || b == null) return false;

            // если типы разные, то объекты не равны
            if (AreTypesDifferent(a.GetType(), b.GetType())) return false;

            // The type check above only proves both have the same type; this cast still throws
            // InvalidCastException when that shared type is not LanguageTextCollection.
            var first = (LanguageTextCollection)a;
            var second = (LanguageTextCollection)b;

            // сравним ключи наборов
            if (first.Language != second.Language) return false;

            // если у одного из наборов нет шрифтов, то они не равны
            if (first.Fonts == null || second.Fonts == null) return false;

            // A null item sequence on either side makes the sets unequal, even when both are null,
            // unlike the top-level null check.
            IEnumerable<FontItem> firstItems = (IEnumerable<FontItem>)((SerializableList<FontItem>)first.Fonts).GetItems();
            if (firstItems == null) return false;

            IEnumerable<FontItem> secondItems = (IEnumerable<FontItem>)((SerializableList<FontItem>)second.Fonts).GetItems();
            if (secondItems == null) return false;

            // сравним элементы по порядку
            return firstItems.SequenceEqual(secondItems, new ItemComparer());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreTypesDifferent(System.Type a, System.Type b)
        {
            // Exact type match: a subclass instance never equals a base instance.
            return a != b;
        }
    }
}
