/*
 * Builds a ScaleParameter for the Y scale from the first value of a multi-binding and fills it
 * through ScaleParameterBinder.Bind with false where the X converter passes true. The binding is
 * one-way.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter parameter2 = null;
            // Only values[0] is read; an empty array throws IndexOutOfRangeException, and a null
            // or non-TrendChartScaleInfo item yields null.
            var scaleInfo = values[0] as TrendChartScaleInfo;
            if ((scaleInfo != null) && scaleInfo.IsScaleY)
            {
                // A new instance is created on every conversion, and null is returned when the
                // scale info is not a Y scale.
                parameter2 = new ScaleParameter();
                ScaleParameterBinder.Bind(parameter2, scaleInfo, false);
            }
            return parameter2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
