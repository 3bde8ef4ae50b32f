/*
 * Turns a DataBlockScaleInfo into a ScaleParameter for a Y-axis scale in a multi-binding, and
 * gives null when the info is missing or not a Y-axis scale. ConvertBack throws, so the binding
 * must be one-way.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.DataBlockPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScaleParameter parameters = null;
            // Only the first binding value is read, so values must hold at least one item. Any
            // other type gives null.
            var info = values[0] as DataBlockScaleInfo;

            if (info != null)
            {
                if (info.IsYAxisScale)
                {
                    parameters = parameters ?? new ScaleParameter();
                    // Passing false is the one difference from the X-axis converter, which passes
                    // true.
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
