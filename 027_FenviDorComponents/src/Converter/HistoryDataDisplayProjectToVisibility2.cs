/*
 * Gives the Visibility of an element from a history data table type: hidden for the word and bit
 * types, and visible for every other member, including unlisted ones through default. ConvertBack
 * throws, so the binding must be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
    public class HistoryDataDisplayProjectToVisibility2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast. A value that is not a boxed HistoryDataTableTypes throws
            // InvalidCastException, and null throws NullReferenceException.
            var val = (HistoryDataTableTypes)value;
            switch (val)
            {
                case HistoryDataTableTypes.word:
                    // Hidden keeps the element's layout space, so the surrounding layout keeps its
                    // size for the word and bit types.
                    return Visibility.Hidden;
                case HistoryDataTableTypes.bit:
                    return Visibility.Hidden;
                case HistoryDataTableTypes.StatusNew:
                    return Visibility.Visible;
                case HistoryDataTableTypes.expansion_memory:
                    return Visibility.Visible;
                case HistoryDataTableTypes.afn:
                    return Visibility.Visible;
                default:
                    return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
  }
}
