/*
 * Multi-value converter that turns a ScalePropertyInfo in the first bound value into a
 * ScaleParameter filled by ScaleParameterBinder.Bind. It uses the two-argument overload, which
 * takes no axis flag, unlike the data block and XY chart converters.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// ScalePropertyInfo值转换为ScaleParameter
    /// </summary>
    public class ScalePropertyInfoToScaleParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter result = null;
            var model = values[0] as ScalePropertyInfo;

            // Returns null early when the value is missing or of another type.
            if (model == null)
                return result;

            // With DisplayScale off, result stays null as well.
            if (model.DisplayScale)
            {
                result = new ScaleParameter();
                ScaleParameterBinder.Bind(result, model);
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
