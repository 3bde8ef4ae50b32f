/*
 * Converts a trend chart's X scale value type into the kind of custom labels that the chart shape
 * draws. Auto maps to FirstLast and Custom maps to Custom. Any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Globalization;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Data;
using Components = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartXScaleValueTypeToLabelTypeConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(
            object value, 
            Type targetType, 
            object parameter,
            CultureInfo culture)
        {
            // A null or wrong-typed value makes this unboxing cast throw.
            var valueType = (Components.Parts.TrendChartPart.TrendChartXScaleValueType)value;

            switch (valueType)
            {
                // A new X scale value type needs its own case, or it reaches the default and
                // throws.
                case Components.Parts.TrendChartPart.TrendChartXScaleValueType.Auto:
                    return ChartCustomLabelType.FirstLast;
                case Components.Parts.TrendChartPart.TrendChartXScaleValueType.Custom:
                    return ChartCustomLabelType.Custom;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Write-back is not supported, so bindings must be one-way.
        /// </summary>
        public object ConvertBack(
            object value, 
            Type targetType,
            object parameter, 
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
