/*
 * Decides whether a trend chart's Y scale is automatic or manual from three bound inputs: the
 * scale value setting and the number types of the maximum high and maximum low. The setting
 * chooses which of the two number types is checked. If that type is Variable the scale is
 * Automatic, and otherwise it is Manual.
 */
using System;
using System.Globalization;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Data;
using Components = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartScaleYToMaxValueTypeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter
        #region Methods

        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // The inputs are positional: index 0 is the setting, 1 the high number type and 2 the
            // low one. Fewer than three entries throws IndexOutOfRangeException.
            var valueset = (Components.Parts.TrendChartPart.TrendChartYScaleValueType)values[0];
            var chartMaxHigh = (StudioHmi.NumberType)values[1];
            var chartMaxLow = (StudioHmi.NumberType)values[2];

            switch (valueset)
            {
                case Components.Parts.TrendChartPart.TrendChartYScaleValueType.Manual:
                    if (chartMaxHigh == StudioHmi.NumberType.Variable)
                    {
                        return ScaleValueType.Automatic;
                    }
                    break;
                // Automatic and any unlisted setting share this branch, so only the low type
                // decides. For example, Automatic with high Variable and low fixed gives Manual.
                case Components.Parts.TrendChartPart.TrendChartYScaleValueType.Automatic:
                default:
                    if (chartMaxLow == StudioHmi.NumberType.Variable) 
                    {
                        return ScaleValueType.Automatic;
                    }
                    break;
            }

            // Reached when the checked number type is not Variable.
            return ScaleValueType.Manual;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter, 
            CultureInfo culture)
        {
            throw new NotImplementedException();
            
        }

        #endregion
        #endregion

    }
}
