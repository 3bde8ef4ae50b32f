using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// Maps the X axis value kind of a trend chart, time or sample, onto the custom label type used
	/// by the chart preview.
	/// </summary>
	public class TrendChartXScaleValueTypeToLabelTypeConverter : IValueConverter 
	{
		#region Implementation of IValueConverter

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The value must be a boxed TrendChartXScaleValueType. A null value or UnsetValue
			// throws at this cast.
			switch ((FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartXScaleValueType)value)
			{
				case Hmi.Components.Parts.TrendChartPart.TrendChartXScaleValueType.UseTime:
					return ChartCustomLabelType.Time;
				case Hmi.Components.Parts.TrendChartPart.TrendChartXScaleValueType.UsePoint:
					return ChartCustomLabelType.Sample;
				// Values other than Time and Sample throw, including members added later. A new
				// member needs its own case here.
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only. A TwoWay binding that writes back here throws.
			throw new NotSupportedException();
		}

		#endregion
	}
}
