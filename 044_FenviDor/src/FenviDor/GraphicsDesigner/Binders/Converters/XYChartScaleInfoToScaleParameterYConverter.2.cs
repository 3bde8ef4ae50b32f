/*
 * Turns an XYChartScaleInfo into a ScaleParameter for the Y-axis scale in a multi-binding, and
 * gives null when the info is missing or UseYAxisScale is off. ConvertBack throws, so the binding
 * must be one-way.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.XYChartPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class XYChartScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScaleParameter parameters = null;
            // Only the first binding value is read, so values must hold at least one item. Any
            // other type gives null.
            var info = values[0] as XYChartScaleInfo;

            if (info != null)
            {

                if (info.UseYAxisScale)
                {
                    parameters = parameters ?? new ScaleParameter();
                    // Passing false marks the Y axis, as the DataBlock Y-axis converter does.
                    ScaleParameterBinder.Bind(parameters, info, false);
                }
            }

            return parameters;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
