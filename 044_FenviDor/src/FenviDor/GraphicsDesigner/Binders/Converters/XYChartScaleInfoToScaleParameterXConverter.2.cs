/*
 * Converts an XYChartScaleInfo from the first multi-binding value into a new ScaleParameter filled
 * by ScaleParameterBinder.Bind with a true flag. It returns null when the value is not an
 * XYChartScaleInfo or when UseXAxisScale is false, and ConvertBack always throws
 * NotSupportedException.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters {
    using System;
    using System.Windows.Data;

    using FenviDor.Components.Parts.XYChartPart;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class XYChartScaleInfoToScaleParameterXConverter : IMultiValueConverter {
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The as cast turns UnsetValue or any other type into null instead of throwing.
            var scaleParameter = values[0] as XYChartScaleInfo;

            ScaleParameter parameters = null;
            if (scaleParameter != null) {
                if (scaleParameter.UseXAxisScale) {
                    parameters = new ScaleParameter();
                    ScaleParameterBinder.Bind(parameters, scaleParameter, true);
                }
            }

            return parameters;
        }

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

		#endregion
	}
}
