/*
 * Maps a bool to a WPF Visibility for one-way bindings: true shows the element and false collapses
 * it, and a converter parameter whose text is "Reversal" swaps the two results.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.GraphicsDesigner.Converters
{
    /// <summary>
    /// 显示可见性
    /// </summary>
    public class BoolToVisiblityMutualToConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other parameter text, or no parameter, keeps the normal mapping; for example,
            // false with "Reversal" gives Visible.
            var condition = parameter != null && parameter.ToString() == "Reversal";
            return (bool)value
                       ? (condition ? Visibility.Collapsed : Visibility.Visible)
                       : parameter == null || parameter.ToString() != "Reversal"
                             ? Visibility.Collapsed
                             : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
