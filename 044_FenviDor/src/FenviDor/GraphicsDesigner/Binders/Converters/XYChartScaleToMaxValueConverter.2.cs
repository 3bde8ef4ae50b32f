/*
 * Picks one of two bound numbers as the XY chart scale's maximum, based on the value setting mode.
 * Both numbers are converted to double first, and then the mode chooses which one to return.
 */
using System;
using System.Globalization;

using StudioComponents = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class XYChartScaleToMaxValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var mode = (StudioComponents.Parts.XYChartPart.ValueSettingMode)values[0];
            // Both conversions run before the mode is checked, so an entry that cannot be
            // converted throws even when it would not be returned. A null entry becomes 0.
            var chartYMax = System.Convert.ToDouble(values[1]);
            var chartYMin = System.Convert.ToDouble(values[2]);

            // For example, UsingMaxMinValue with values 100 and 5 returns 100.0, and any other
            // mode returns 5.0.
            if (mode == StudioComponents.Parts.XYChartPart.ValueSettingMode.UsingMaxMinValue)
            {
                return chartYMax;
            }
            else
            {
                return chartYMin;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
