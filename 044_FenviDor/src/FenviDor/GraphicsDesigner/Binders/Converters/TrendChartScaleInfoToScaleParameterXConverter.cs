/*
 * Produces a ScaleParameter for a trend chart's X scale from its scale settings, filled in through
 * ScaleParameterBinder. Any other input yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.TrendChartPart;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// 将Scale配置选项转换为配置行
    /// </summary>
    public class TrendChartScaleInfoToScaleParameterXConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            ScaleParameter scaleParameter = null;
            var scaleInfo = values[0] as TrendChartScaleInfo;
            // Only values[0] is read. A value that is not a TrendChartScaleInfo, or one whose
            // IsScaleX is false, leaves the result null, so the target receives null rather than
            // UnsetValue.
            if(scaleInfo != null) {
                if(scaleInfo.IsScaleX) {
                    scaleParameter = new ScaleParameter();
                }
                if(scaleParameter != null) {
                    ScaleParameterBinder.Bind(scaleParameter, scaleInfo, true);
                }
            }
            return scaleParameter;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
