/*
 * Decides whether the XY chart's maximum scale is automatic or manual from the value setting mode
 * and the number types of Y max and Y min. The mode selects which number type is checked, and
 * Variable there yields Automatic.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using StudioComponents = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class XYChartScaleToMaxValueTypeConverter:IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(
            object[] values, 
            Type targetType, 
            object parameter, 
            CultureInfo culture)
        {
            // The inputs are positional: mode, Y max type, then Y min type. A null or mismatched
            // entry makes the casts throw.
            var valueset = (StudioComponents.Parts.XYChartPart.ValueSettingMode)values[0];
            var chartYMax = (StudioHmi.NumberType)values[1];
            var chartYMin = (StudioHmi.NumberType)values[2];

            if (valueset == StudioComponents.Parts.XYChartPart.ValueSettingMode.UsingMaxMinValue)
            {
                // In UsingMaxMinValue mode only the Y max type counts, and a fixed Y max falls
                // through to Manual without Y min being checked.
                if (chartYMax == StudioHmi.NumberType.Variable)
                {
                    return ScaleValueType.Automatic;
                }
            }
            else if (chartYMin == StudioHmi.NumberType.Variable)
            {
                return ScaleValueType.Automatic;
            }
            // For example, another mode with a fixed Y min and a Variable Y max still returns
            // Manual.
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
    }
}
