/*
 * Builds a ScaleParameter for the X scale from the first value of a multi-binding and fills it
 * through ScaleParameterBinder.Bind. ConvertBack throws, so the binding is one-way.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartScaleInfoToScaleParameterXConverter : IMultiValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter parameter2 = null;
            // Only values[0] is read; an empty array throws IndexOutOfRangeException, and a null
            // or non-TrendChartScaleInfo item yields null.
            var scaleInfo = values[0] as TrendChartScaleInfo;
            if ((scaleInfo != null) && scaleInfo.IsScaleX)
            {
                // A new instance is created on every conversion, and null is returned when the
                // scale info is not an X scale.
                parameter2 = new ScaleParameter();
                ScaleParameterBinder.Bind(parameter2, scaleInfo, true);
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
