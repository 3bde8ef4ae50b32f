using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	/// <summary>
	/// 数据块方向转换架构方向的转换器。
	/// </summary>
	public class DataBlockDirectionToChartDirectionConverter : IValueConverter 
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
			// Every case assigns this or the default throws, so it is always set before the
			// return.
			ChartDirection result;
			// The value must be a boxed DataBlockDirectionType. A null value or UnsetValue throws
			// at this cast.
			switch ((FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType)value)
			{
				case Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.LeftToRight:
					result = ChartDirection.Right;
					break;
				case Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.RightToLeft:
					result = ChartDirection.Left;
					break;
				// The two enums name the directions differently. UpToDown maps to Bottom and
				// DownToUp maps to Top.
				case Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.UpToDown:
					result = ChartDirection.Bottom;
					break;
				case Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.DownToUp:
					result = ChartDirection.Top;
					break;
				// Any other value throws, including a member added later. A new direction needs
				// its own case here.
				default:
					throw new ArgumentOutOfRangeException("value");
			}
			return result;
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
