/*
 * Turns the first bound value into a Y-axis ScaleParameter for a disk curve, but only when that
 * value is a DiskCurveScaleInfo with IsScaleY set; the conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DiskCurveScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScaleParameter yResult = null;
            DiskCurveScaleInfo yInfo = values[0] as DiskCurveScaleInfo;

            if (yInfo != null && yInfo.IsScaleY)
            {
                yResult = new ScaleParameter();
                ScaleParameterBinder.Bind(yResult, yInfo, false);
            }

            // Null goes back both when values[0] is not a DiskCurveScaleInfo and when Y scaling is
            // switched off, so the bound scale then has no parameter at all.
            return yResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
