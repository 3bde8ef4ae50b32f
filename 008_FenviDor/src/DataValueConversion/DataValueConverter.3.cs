/*
 * Converts a data info model into a DataValue for the requested data type. A Variable model
 * becomes a binding built from its variable and the passed services. A Constant model has its
 * string parsed with that type's TryParse and wrapped by the matching ValueConverter method. Any
 * other NumberType throws.
 */
namespace DataValueConversion
{
	using System;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Windows;
	
	internal static class DataValueConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DataValue ToDataValue(this object dataInfo, FenviDor.Hmi.DataType dataType, object channelService, object deviceService, object addressLabelService, object licenseService)
		{
			var model = (FenviDor.Hmi.Models.Data.DataInfoBaseModel)dataInfo;
			var numberType = model.Type;
			if (numberType == FenviDor.Hmi.NumberType.Variable)
			{
				return ColorFactories.BindingFactory.CreateFromVariable(model.Variable, channelService, deviceService, addressLabelService, licenseService);
			}
			if (numberType != FenviDor.Hmi.NumberType.Constant)
			{
				throw new System.InvalidOperationException(String.Concat("NumberType数据异常", model.Type.ToString()));
			}
			
			// The BCD types share the unsigned parsing of their width. Bit, Hex, String and any
			// other type throw.
			switch (dataType)
			{
				case FenviDor.Hmi.DataType.UInt16:
				case FenviDor.Hmi.DataType.Bcd16:
				{
					ushort value;
					// A failed parse leaves value at 0, so "70000" (too large for ushort) or
					// non-numeric text becomes zero without an error.
					ushort.TryParse((string)model.Constant, out value);
					return ValueConverter.FromUInt16(value);
				}
				case FenviDor.Hmi.DataType.Int16:
				{
					short value;
					short.TryParse((string)model.Constant, out value);
					return ValueConverter.FromInt16(value);
				}
				case FenviDor.Hmi.DataType.UInt32:
				case FenviDor.Hmi.DataType.Bcd32:
				{
					uint value;
					uint.TryParse((string)model.Constant, out value);
					return ValueConverter.FromUInt32(value);
				}
				case FenviDor.Hmi.DataType.Int32:
				{
					int value;
					int.TryParse((string)model.Constant, out value);
					return ValueConverter.FromInt32(value);
				}
				case FenviDor.Hmi.DataType.Float:
				{
					float value;
					// TryParse without a culture argument uses the current culture. A decimal
					// separator that the culture doesn't use makes the parse fail and yields 0.
					float.TryParse((string)model.Constant, out value);
					return ValueConverter.FromSingle(value);
				}
				case FenviDor.Hmi.DataType.Double:
				{
					double value;
					double.TryParse((string)model.Constant, out value);
					return ValueConverter.FromDouble(value);
				}
				default:
				{
					throw new System.InvalidOperationException(String.Concat("DataType数据异常", dataType.ToString()));
				}
			}
		}
	}
}
