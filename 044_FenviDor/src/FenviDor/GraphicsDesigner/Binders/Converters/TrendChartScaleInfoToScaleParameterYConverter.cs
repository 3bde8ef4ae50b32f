using System;
using System.Windows.Data;
using System.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// 趋势图描述信息用于Y轴刻度的转换器。
	/// </summary>
	public class TrendChartScaleInfoToScaleParameterYConverter : IMultiValueConverter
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
            // Stays null unless values[0] is a TrendChartScaleInfo with IsScaleY set, so the
            // target gets null and draws no Y scale parameter.
            ScaleParameter item = null;
            // Only the first value is read. Further bindings in the MultiBinding only make this
            // converter run again when they change. The "as" cast turns UnsetValue or any other
            // type into null instead of throwing.
            var info = values[0] as TrendChartScaleInfo;
            if (info != null && info.IsScaleY)
            {
                // Each call builds a new ScaleParameter, so no instance is shared between
                // evaluations.
                item = new ScaleParameter();
                ScaleParameterBinder.Bind(item, info, false);
            }
            return item;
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
