/*
 * Multi-value converter that builds a Y-axis ScaleParameter from a DataBlockScaleInfo in the first
 * bound value, or returns null otherwise. It matches the X converter but tests IsYAxisScale and
 * passes false to ScaleParameterBinder.Bind.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 数据块图形元素坐标轴转换类（相对于Y坐标轴）
    /// </summary>
    public class DataBlockScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter result = null;
            var model = values[0] as DataBlockScaleInfo;
            
            // A null value, a value of another type, or IsYAxisScale off each leave the target
            // with null.
            if (model != null && model.IsYAxisScale)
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

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
