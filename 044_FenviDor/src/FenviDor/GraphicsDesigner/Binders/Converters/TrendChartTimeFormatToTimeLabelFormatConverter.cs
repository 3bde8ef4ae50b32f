using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// 趋势图X轴进刻度单位类型转换器。
	/// </summary>
	public class TrendChartTimeFormatToTimeLabelFormatConverter : IValueConverter 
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
			// The value must be a boxed TrendChartTimeFormat. A null value or UnsetValue throws at
			// this cast.
			switch ((FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat)value)
			{
				// Each time format maps one to one onto the label format of the same fields.
				case Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat.Hour_Min_Sec:
					return ChartTimeLabelFormat.HH_mm_ss;
				case Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat.Min_Sec:
					return ChartTimeLabelFormat.mm_ss;
				case Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat.Hour_Min:
					return ChartTimeLabelFormat.HH_mm;
				// Any value outside Hour_Min_Sec, Min_Sec and Hour_Min throws, including a member added to
				// the enum later. A new member needs its own case here.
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
