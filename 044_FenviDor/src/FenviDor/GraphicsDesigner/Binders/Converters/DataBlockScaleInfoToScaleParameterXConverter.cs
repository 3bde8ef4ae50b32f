/*
 * Multi-value converter that turns a DataBlockScaleInfo in the first bound value into a
 * ScaleParameter for the X axis, or into null when no X scale applies. ScaleParameterBinder.Bind
 * fills in the new parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 数据块图形元素坐标轴转换类（相对于X坐标轴）
    /// </summary>
    public class DataBlockScaleInfoToScaleParameterXConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter result = null;

            var model = values[0] as DataBlockScaleInfo;

            // A value that is not a DataBlockScaleInfo, or one with IsXAxisScale off, falls
            // through to null.
            if (model != null && model.IsXAxisScale)
            {
                result = new ScaleParameter();
                // The third argument is true here, while the Y converter passes false for the same
                // model type.
                ScaleParameterBinder.Bind(result, model, true);
            }
            else
            {
                result = null;
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
