using System;
using System.Windows.Data;
using System.Linq;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// 将趋势图Y刻度转换为最大值的转换器。
	/// </summary>
	public class TrendChartScaleYToMaxValueConverter : IMultiValueConverter
	{
		#region Implementation of IMultiValueConverter

		/// <summary>
		/// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
		/// </summary>
		/// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A direct unboxing cast, so values[0] must hold a boxed TrendChartYScaleValueType. A
            // null value or UnsetValue throws here.
            var xValueType = (FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartYScaleValueType)values[0];
            // Both maxima are converted before the mode is checked. A value in either slot that
            // System.Convert cannot turn into a double throws, even when that slot is not
            // returned. A null converts to 0.
            var autoMax = System.Convert.ToDouble(values[1]);
            var fixMax = System.Convert.ToDouble(values[2]);
            // Only Auto returns the automatic maximum. Every other mode falls through to the fixed
            // one. For example, Auto with 100 and 50 gives 100, and any other mode gives 50.
            if (xValueType == FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartYScaleValueType.Channel) return autoMax;
            else return fixMax;
        }

		/// <summary>
		/// Converts a binding target value to the source binding values.
		/// </summary>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// An array of values that have been converted from the target value back to the source values.
		/// </returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only. A TwoWay binding that writes back here throws.
			throw new NotSupportedException();
		}
        #endregion
    }
}
