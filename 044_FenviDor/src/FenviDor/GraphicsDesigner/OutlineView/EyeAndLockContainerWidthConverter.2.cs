using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    /// <summary>
    /// This Converter is used to calculate the cumulative width of 
    /// the two bound width values of the eye and lock containers.
    /// </summary>
    partial class EyeAndLockContainerWidthConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Any count other than exactly two values yields UnsetValue, so the binding falls back
            // instead of producing a width.
            if (values.Length != 2)
                return DependencyProperty.UnsetValue;
            // Both values must be boxed doubles or the casts throw; widths 20 and 16 give 36.
            var a = (double)values[0];
            var b = (double)values[1];

            return a + b;
        }
    }
}
