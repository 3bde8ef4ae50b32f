/*
 * Turns an integer nesting level into a left-margin Thickness for indentation, through a shared
 * static Instance.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class LevelConverter : IValueConverter    {
        public static readonly LevelConverter Instance = new LevelConverter();

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Level 0 gives a left margin of 2 and each level adds 14; for example, level 3 gives
            // 44. The value must be a boxed int.
            return new Thickness(2+14*(int)value, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        { throw new NotSupportedException(); }
    }
}
