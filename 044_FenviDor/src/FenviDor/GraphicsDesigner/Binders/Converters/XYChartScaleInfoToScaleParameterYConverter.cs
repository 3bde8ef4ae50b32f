/*
 * Multi-value converter that builds a Y-axis ScaleParameter from an XYChartScaleInfo in the first
 * bound value, using ScaleParameterBinder.Bind with false as the third argument. It yields null
 * when there is no such value.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// XY 趋势图图形元素坐标轴转换类（相对于Y坐标轴）
    /// </summary>
    public class XYChartScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter result = null;
            var model = values[0] as XYChartScaleInfo;
            
            // The test here is UseYAxisScale, and when it is off the target receives null.
            if (model != null && model.UseYAxisScale)
            {
                result = new ScaleParameter();
                ScaleParameterBinder.Bind(result, model, false);
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// This conversion is one-way only, so converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
