/*
 * Turns a nullable boolean binding value into a pack URI for a lock image: true gives the unlock
 * image, false the lock image, and an unset or null value gives null.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    public class BoxLockTypeToImageConverter : ValueConverter<BoxLockTypeToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // The cast to bool? accepts a boxed bool or null; a value of any other type throws
            // here.
            var isShow = (bool?)value;
            if (isShow.HasValue)
            {
                return isShow.Value
                    ? new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Unlock.png")
                    : new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Lock.png");
            }

            return null;
        }
    }
}
