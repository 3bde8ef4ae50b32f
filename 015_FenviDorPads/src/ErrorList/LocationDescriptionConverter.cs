/*
 * Binding converter that shows a Location's description; any value that is not a Location, or a
 * null description, becomes an empty string.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Locating;

namespace FenviDor.Pads.ErrorList {
    public class LocationDescriptionConverter : ValueConverter<LocationDescriptionConverter> {
        public override object Convert(object value, Type targetType,
                                       object parameter, CultureInfo culture) {
            return (value as Location)?.GetDescription() ?? string.Empty;
        }
    }
}
