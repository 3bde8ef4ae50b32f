/*
 * Converts WPF DoubleCollection values to and from text through one shared type converter, using
 * invariant culture in both directions so the text does not depend on locale.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace FenviDor.Components
{
    internal static class DoubleCollectionExtension
    {
        private static readonly TypeConverter Converter = TypeDescriptor.GetConverter(typeof(DoubleCollection));

        public static string ConvertToString(this DoubleCollection dc)
        {
            return Converter.ConvertToInvariantString(dc);
        }

        public static DoubleCollection ToDoubleCollection(this string input)
        {
            // The as cast yields null when the converter returns anything other than a
            // DoubleCollection.
            return Converter.ConvertFromInvariantString(input) as DoubleCollection;
        }
    }
}
