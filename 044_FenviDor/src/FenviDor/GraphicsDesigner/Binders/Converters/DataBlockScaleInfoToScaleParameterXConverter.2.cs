/*
 * Turns a DataBlockScaleInfo into a ScaleParameter for an X-axis scale in a multi-binding, and
 * gives null when the info is missing or not an X-axis scale. ConvertBack throws, so the binding
 * must be one-way.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.DataBlockPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockScaleInfoToScaleParameterXConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScaleParameter parameters = null;
            // Only the first binding value is read, so values must hold at least one item. Any
            // other type gives null.
            var info = values[0] as DataBlockScaleInfo;

            if (info != null)
            {
                if (info.IsXAxisScale)
                {
                    parameters = parameters ?? new ScaleParameter();
                    // Passing true is the one difference from the Y-axis converter, which passes
                    // false.
                    ScaleParameterBinder.Bind(parameters, info, true);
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
