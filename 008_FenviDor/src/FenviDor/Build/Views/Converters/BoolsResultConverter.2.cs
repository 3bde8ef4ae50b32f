/*
 * Reduces a multi-binding's values to one boolean, false whenever any input is null or unset.
 */
using System;
using System.Globalization;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
  public class BoolsResultConverter : ValueConverter<BoolsResultConverter>
  {
    public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values.Any(t => t == null) || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
      {
        return false;
      }
      // Starts from true and ANDs each value cast to bool, so an empty array gives true.
      return values.Aggregate(true, (current, value) => current & (bool)value);
    }
  }
}
