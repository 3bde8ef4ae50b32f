/*
 * Maps a TrendChartYScaleValueType to two boolean controls, with parameter "Channel" or "Custom",
 * each true when the value equals its type. On the way back, a true state writes that type, and a
 * false state returns UnsetValue, which leaves the source untouched.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.TrendChartPart;

    public class TrendChartScaleMinMaxTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // With no value, neither option shows as selected.
                return false;
            }

            var valueType = (TrendChartYScaleValueType)value;
            if (parameter.ToString() == "Channel")
            {
                if (valueType == TrendChartYScaleValueType.Channel)
                {
                    return true;
                }

                return false;
            }

            if (parameter.ToString() == "Custom")
            {
                if (valueType == TrendChartYScaleValueType.Custom)
                {
                    return true;
                }

                return false;
            }

            // An unknown parameter gives null rather than a bool.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = (bool?)value;
            if (parameter.ToString() == "Channel")
            {
                if ((bool)boolValue)
                {
                    return TrendChartYScaleValueType.Channel;
                }
            }

            // This is a separate if rather than an else-if, but the parameter cannot equal both
            // names, so at most one branch returns a type.
            if (parameter.ToString() == "Custom")
            {
                if ((bool)boolValue)
                {
                    return TrendChartYScaleValueType.Custom;
                }
            }

            // Reached for a false state or for an unknown parameter.
            return DependencyProperty.UnsetValue;
        }

       
    }
}
