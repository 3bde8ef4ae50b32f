/*
 * Adds two bound doubles into a single width for a multi-binding, and only in the source-to-target
 * direction.
 */
namespace FenviDor.GraphicsDesigner.OutlineView
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    ///   The <see cref="EyeAndLockContainerWidthConverter" /> class.
    /// </summary>
    internal class EyeAndLockContainerWidthConverter : IMultiValueConverter
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
      {
        // Any value count other than two yields UnsetValue, which makes the binding use its
        // fallback.
        if (values.Length != 2) {
          return DependencyProperty.UnsetValue;
        }

        // Each value must be a boxed double; for example, 20.0 and 16.0 give 36.0.
        double first = (double)values[0];
        double second = (double)values[1];

        return first + second;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
      {
        // Converting back is rejected, so the binding must be one-way.
        throw new NotSupportedException();
      }
    }
}
