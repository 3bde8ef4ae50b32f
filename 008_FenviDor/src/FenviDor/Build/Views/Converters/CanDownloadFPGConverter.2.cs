/*
 * Combines four multi-binding values, taken in a fixed order, into a single boolean for the view.
 */
using System;
using System.Globalization;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
  public class CanDownloadFPGConverter : ValueConverter<CanDownloadConverter>
  {
    public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A null or unset input returns false before any cast runs.
      if (values.Any(t => t == null) || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
      {
        return false;
      }
      bool deviceStatus = (int) values[0] == 0;
      bool incompatible = (int) values[1] > 0;
      bool isBusy = (bool)values[2];
      string serverPackageStatus = (string)values[3];
      // All four must hold: for example (0, 3, false, "x") gives true, while (1, 3, false, "x") or
      // (0, 0, false, "x") gives false.
      return deviceStatus &&
             incompatible &&
             !isBusy &&
             !string.IsNullOrEmpty(serverPackageStatus);
    }
  }
}
