/*
 * Turns a tree-list depth level into a left margin that indents rows by 19 units per level.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    internal class TreeListLevelToIndentConverter : IValueConverter
    {
        #region IValueConverter Members
        const double IndentSize = 19.0;

        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int: level 2 gives Thickness(38, 0, 0, 0). Conversion is
            // one-way only.
            return new Thickness((int)o * IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
