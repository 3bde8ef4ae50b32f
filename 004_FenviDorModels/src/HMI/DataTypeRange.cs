/*
 * For each supported DataType, gives the full value range (Minimum, Maximum) and a narrower
 * default range (DefaultMinimum, DefaultMaximum). The constructor's switch sets all four values
 * for each supported type and throws for any other type. Every default range has 9999 as its upper
 * bound, with a lower bound of either −9999 or 0.
 */
using FenviDor.Hmi;
using System;

namespace FenviDor.Models.HMI
{
	/// <summary>
	/// 不同类型变量存储值计算表达式范围
	/// </summary>
	public struct DataTypeRange
	{
		/// <summary>
		/// 最大值
		/// </summary>
		public double Maximum { get; private set; }

		/// <summary>
		/// 最小值
		/// </summary>
		public double Minimum { get; private set; }

		/// <summary>
		/// 默认最大值
		/// </summary>
		public double DefaultMaximum { get; private set; }

		/// <summary>
		/// 默认最小值
		/// </summary>
		public double DefaultMinimum { get; private set; }

		/// <summary>
		/// The ": this()" call zeroes all auto-properties first, which lets the private setters be
		/// used inside a struct constructor.
		/// </summary>
		public DataTypeRange(DataType dataType) : this()
		{
			switch (dataType)
			{
				case DataType.Short:
					Minimum = -32768;
					Maximum = 32767;
					DefaultMinimum = -9999;
					DefaultMaximum = 9999;
					break;
				case DataType.UShort:
					Minimum = 0;
					Maximum = 65535;
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				case DataType.Int32:
					Minimum = -2147483648.0;
					Maximum = 2147483647.0;
					// Unlike Short, the signed Int32 type defaults to a range starting at 0, not
					// −9999.
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				case DataType.UInt32:
					Minimum = 0;
					Maximum = 4294967295.0;
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				case DataType.HexNumber:
					Minimum = 0;
					// HexNumber's full range is the same as its default range, 0 to 9999.
					Maximum = 9999;
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				case DataType.BCD:
					Minimum = 0;
					// Eight decimal digits is the largest value BCD holds here.
					Maximum = 99999999;
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				case DataType.Double:
					Minimum = double.MinValue;
					Maximum = double.MaxValue;
					DefaultMinimum = -9999;
					DefaultMaximum = 9999;
					break;
				case DataType.Float:
					Minimum = -3.4028234663852886E+38;
					Maximum = 3.4028234663852886E+38;
					DefaultMinimum = -9999;
					DefaultMaximum = 9999;
					break;
				case DataType.Int64:
					Minimum = -9223372036854775808.0;
					// Written as 2^63; a double cannot hold 2^63 − 1 exactly and rounds to this
					// value anyway, and UInt64's 2^64 follows the same reasoning.
					Maximum = 9223372036854775808.0;
					DefaultMinimum = -9999;
					DefaultMaximum = 9999;
					break;
				case DataType.UInt64:
					Minimum = 0;
					Maximum = 18446744073709551616.0;
					DefaultMinimum = 0;
					DefaultMaximum = 9999;
					break;
				default:
					// The parameter name passed in matches the argument, so callers see which
					// input was rejected.
					throw new ArgumentException("not supported datatype.", "dataType");
			}
		}
	}
}
