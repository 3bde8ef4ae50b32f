/*
 * Picks the Pass or Error image URI from a nullable boolean, and returns null for an unset or null
 * value.
 */
using System;
using System.Windows;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
    /// <summary>
    /// 密码的状态值对应的状态图标的转换器。
    /// </summary>
    public class PasswordStateToImageConverter : ValueConverter<PasswordStateToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue is checked first because the nullable cast below would fail on it.
            if (value == DependencyProperty.UnsetValue)
                return null;

            // The cast requires a bool or null; true selects Pass.png and false selects Error.png.
            bool? result = (bool?)value;
            if (result == null)
                return null;

            if (result == true)
                return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Pass.png");
            else
                return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Error.png");
           
        }
    }
}
