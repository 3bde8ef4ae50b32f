using System;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#region

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Reports whether the chosen maximum is a system value or a local value.
    /// </summary>
    public class DataBlockScaleToMaxValueTypeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var minMaxType = (DataBlockScaleMinMaxType)values[0];
            var maxValueType = (NumberType)values[1];
            var maxvalueType = (NumberType)values[2];
            // Uses the same selection as the max-value converter: UseExist reads values[1],
            // any other type reads values[2]. Variable maps to Variables.
            switch (minMaxType)
            {
                case DataBlockScaleMinMaxType.UseExist:
                    return maxValueType == NumberType.Variable ? ScaleValueType.Variables : ScaleValueType.Constant;
                default:
                    if (maxvalueType == NumberType.Variable)
                    {
                        return ScaleValueType.Variables;
                    }
                    break;
            }
            // Every result that is not Variable ends here as Constant.
            return ScaleValueType.Constant;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
