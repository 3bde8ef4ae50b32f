/*
 * Converts a box state to a boolean that is true only when the state is Usage.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Globalization;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Hmi.FBox;

    public class BoxStateToUsageConverter : ValueConverter<BoxStateToUsageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No guard precedes this cast, so an unset value reaches it directly.
            return (BoxState)value == BoxState.Usage;
        }
    }
}
