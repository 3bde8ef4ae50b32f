/*
 * Turns a bound XYChartScaleInfo into a new ScaleParameter, bound through ScaleParameterBinder,
 * only when its X axis scale is switched on; otherwise the binding target receives null.
 */
using System;
using System.Windows.Data;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class XYChartScaleInfoToScaleParameterXConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            XYChartScaleInfo chartScaleInfo = values[0] as XYChartScaleInfo;
            ScaleParameter scaleParameter = null;
            // The as-cast yields null instead of throwing, so a null or non-XYChartScaleInfo first
            // value also gives null, the same result as a disabled X axis scale.
            if (chartScaleInfo != null && chartScaleInfo.UseXAxisScale)
            {
                scaleParameter = new ScaleParameter();
                ScaleParameterBinder.Bind(scaleParameter, chartScaleInfo, true);
            }

            return scaleParameter;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
