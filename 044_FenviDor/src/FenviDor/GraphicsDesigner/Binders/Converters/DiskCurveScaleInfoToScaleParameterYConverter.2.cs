/*
 * Multi-binding converter that reads only the first bound value and, when it is a
 * DiskCurveScaleInfo with IsScaleY set, returns a new ScaleParameter filled by
 * ScaleParameterBinder with false as its third argument. In every other case it returns null.
 * Converting back throws.
 */
using System;
using System.Windows.Data;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DiskCurveScaleInfoToScaleParameterYConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScaleParameter scaleParameter = null;
            DiskCurveScaleInfo scaleInfo = null;

            // An empty values array throws IndexOutOfRangeException here. A null or differently
            // typed first value leaves scaleInfo null, so null is returned.
            if (values[0] is DiskCurveScaleInfo)
                scaleInfo = values[0] as DiskCurveScaleInfo;

            if (scaleInfo != null)
            {
                if (scaleInfo.IsScaleY)
                {
                    scaleParameter = new ScaleParameter();
                    ScaleParameterBinder.Bind(scaleParameter, scaleInfo, false);
                }
            }

            return scaleParameter;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
