/*
 * Turns a nullable lock flag into a pack URI of a bundled PNG: true gives the Unlock image, false
 * the Lock image, and null gives null.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.Converters
{
    public class BoxLockTypeToImageConverter : ValueConverter<BoxLockTypeToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unset sentinel is returned early because casting it to bool? would throw an
            // InvalidCastException.
            if (value == DependencyProperty.UnsetValue)
                return null;

            bool? isLocked = (bool?)value;
            if (isLocked == true)
                return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Unlock.png");
            else if(isLocked == false)
                return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Lock.png");
            else
                return null;
        }
    }
}
