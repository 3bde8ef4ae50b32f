/*
 * Turns a ScalePropertyInfo into a ScaleParameter for a scale shape in a multi-binding, and gives
 * null unless the info is present and DisplayScale is set. ConvertBack throws, so the binding must
 * be one-way.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class ScalePropertyInfoToScaleParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScaleParameter parameters = null;
            // Only the first binding value is read. Any other type leaves info null, and the
            // result is null.
            var info = values[0] as ScalePropertyInfo;

            if (info != null)
            {
                if (info.DisplayScale)
                {
                    parameters = parameters ?? new ScaleParameter();
                    // Unlike the DataBlock and XYChart converters, this Bind call takes no axis
                    // flag.
                    ScaleParameterBinder.Bind(parameters, info);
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
