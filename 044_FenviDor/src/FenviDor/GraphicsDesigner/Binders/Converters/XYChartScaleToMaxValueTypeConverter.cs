using System;
using System.Windows.Data;
using System.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// XY图最大值转换器。
	/// </summary>
	public class XYChartScaleToMaxValueTypeConverter : IMultiValueConverter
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
            // A direct unboxing cast, so values[0] must hold a boxed ValueSettingMode. A null
            // value or UnsetValue throws here.
            var xValueType = (FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode)values[0];
            // Both number kinds are unboxed before the mode is checked. Both slots must therefore
            // hold a NumberType even though only one is used.
            var autoType = (FenviDor.Hmi.NumberType)values[1];
            var fixType = (FenviDor.Hmi.NumberType)values[2];
            // Only ReferenceChannel reads the channel's number kind. Every other mode reads the fixed one.
            if (xValueType == FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode.ReferenceChannel)
            {
                // Only Variable maps to ScaleValueType.Variables. Any other NumberType member,
                // including one added later, becomes Constant. For example, a fixed mode with
                // any channel kind and Variable as the fixed kind gives Variables.
                if (autoType == FenviDor.Hmi.NumberType.Variable) return ScaleValueType.Variables;
                else return ScaleValueType.Constant;
            }
            else
            {
                if (fixType == FenviDor.Hmi.NumberType.Variable) return ScaleValueType.Variables;
                else return ScaleValueType.Constant;
            }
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
