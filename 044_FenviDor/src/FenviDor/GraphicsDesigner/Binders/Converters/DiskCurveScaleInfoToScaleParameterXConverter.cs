/*
 * Turns a disk curve's scale information into a ScaleParameter for a multi-binding, but only when
 * that scale uses the time scale; any other input gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    public class DiskCurveScaleInfoToScaleParameterXConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            ScaleParameter model = null;
            if (values[0] is DiskCurveScaleInfo scaleInfo) {
                // Without the time scale no model is built, so the binding target receives null.
                if (scaleInfo.UseTimeScale) {
                    model = new();
                    ScaleParameterBinder.Bind(model, scaleInfo, true);
                }
            }

            return model;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
