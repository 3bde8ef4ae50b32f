/*
 * Decides whether an element tied to a history-data table column is shown. Date, Time, TEXT and NO
 * columns hide it, while TAG and any unlisted HistoryDataTableTypes value show it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
    public class HistoryDataDisplayProjectToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws on null or on a value that is not a HistoryDataTableTypes.
            var type = (HistoryDataTableTypes)value;
            switch (type)
            {
                case HistoryDataTableTypes.Date:
                    // Hidden rather than Collapsed keeps the element's layout space, so
                    // surrounding elements do not shift when it disappears.
                    return Visibility.Hidden;
                case HistoryDataTableTypes.Time:
                    return Visibility.Hidden;
                case HistoryDataTableTypes.TEXT:
                    return Visibility.Hidden;
                case HistoryDataTableTypes.NO:
                    return Visibility.Hidden;
                case HistoryDataTableTypes.TAG:
                    return Visibility.Visible;
            }

            // Members not listed above fall through to Visible, the same as TAG.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
