/*
 * Turns an integer nesting level into a left margin, so deeper levels are indented further; the
 * static Instance is one shared converter.
 */
using System;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class LevelConverter : IValueConverter
    {
        public static readonly LevelConverter Instance = new LevelConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            // Level 0 gives a left margin of 2, and level 3 gives 2 + 14 * 3 = 44.
            return new System.Windows.Thickness(2 + 14 * (int)value, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
