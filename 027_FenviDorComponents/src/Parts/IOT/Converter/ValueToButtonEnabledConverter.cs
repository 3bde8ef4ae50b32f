/*
 * Decides whether a listen button is enabled from an attribute's data type. Only String and Struct
 * give true. Null, values that are not an AttributeDataType, and every other type give false.
 */
using System;
using System.Globalization;

using FenviDor.Components.Parts.IOT.MQTT.Common;

namespace FenviDor.Components.Parts.IOT.Converter
{
	/// <summary>
	/// 根据属性类型获取监听按钮是否可用
	/// </summary>
	public class ValueToButtonEnabledConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return false;
			}
			if (value is AttributeDataType)
			{
				switch ((AttributeDataType)value)
				{
					// The numeric and Bool cases return the same false as default; they list the
					// types explicitly.
					case AttributeDataType.Bool:
					case AttributeDataType.Int8:
					case AttributeDataType.Int16:
					case AttributeDataType.Int32:
					case AttributeDataType.UInt8:
					case AttributeDataType.UInt16:
					case AttributeDataType.UInt32:
					case AttributeDataType.Float:
					case AttributeDataType.Double:
					case AttributeDataType.Long:
						return false;
					case AttributeDataType.String:
					case AttributeDataType.Struct:
						return true;
					default:
						return false;
				}
			}
			return false;
		}

		/// <summary>
		/// One-way only: converting back always throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}
}
