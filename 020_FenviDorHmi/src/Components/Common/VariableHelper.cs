/*
 * Supplies per-DataType zero values and range checks for configurable parameters, plus a text
 * description of a setting that is either a constant or a variable. IsInRange dispatches on
 * DataType to one private checker per storage width. Each checker converts the value and both
 * bounds to that width with System.Convert, and uses the type's natural limits, or the BCD maxima
 * held in the two static fields, for a null bound. It reports the effective bounds through the out
 * parameters and tests both ends inclusively. GetDescription either prints the constant or
 * delegates to AddressHelper with the two read-only services. The class is static, so the only
 * state it shares is the two BCD maximum fields.
 */
using System;
using System.ComponentModel;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;

namespace FenviDor.Hmi.Components.Common
{
	/// <summary>
	/// 可配置参数的辅助类
	/// </summary>
	public static class VariableHelper
	{
		#region 字段
		#region BCD最大数
		/// <summary>
		/// BCD16的最大的数
		/// </summary>
		public static ushort MaximumBCD16 = 9999;
		/// <summary>
		/// BCD32的最大的数
		/// </summary>
		public static uint MaximumBCD32 = 99999999;
		#endregion
		#endregion

		#region 方法
		#region 检查数据
		/// <summary>
		/// 获取指定数字类型的默认值
		/// </summary>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static object GetDefault (DataType dataType)
		{
			// The returned object is boxed as a specific CLR type: UInt16 gives a ushort 0 and
			// UInt32 gives a uint 0. An unboxing cast must name that exact type, so
			// (int)(object)(ushort)0 throws InvalidCastException.
			switch (dataType) {
				case DataType.UInt16:
					return (ushort)0;

				case DataType.Int16:
					return (short)0;

				// Int and UInt, the combined indicator's signed and unsigned types, are Int32 and UInt32.
				case DataType.Int:
				case DataType.Int32:
					return 0;

				case DataType.UInt:
				case DataType.UInt32:
					return 0u;

				// Convert.ToInt64(0) widens the int literal, so the box holds a long 0 rather than
				// an int 0.
				case DataType.Int64:
					return Convert.ToInt64 (0);

				case DataType.UInt64:
					return Convert.ToUInt64 (0);

				// BCD16 uses the same ushort representation as UInt16; its tighter limit of 9999
				// is applied only in IsInRangeBCD16.
				case DataType.BCD16:
					return (ushort)0;

				case DataType.BCD32:
					return 0u;

				case DataType.Single:
					return 0.0f;

				// All four hex and binary kinds share one uint zero, whatever their width.
				case DataType.Hex16:
				case DataType.Hex32:
				case DataType.Binary16:
				case DataType.Binary32:
					return 0u;

				case DataType.String:
					return string.Empty;

				case DataType.Bool:
					return 1;

				case DataType.Double:
					return 0.0f;

				// Any DataType value not listed, including an integer cast to the enum, raises
				// InvalidEnumArgumentException carrying that numeric value.
				default:
					throw new InvalidEnumArgumentException ("dataType", (int) dataType, typeof (DataType));
			}
		}

		/// <summary>
		/// 检查数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="dataType">数据类型</param>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		public static bool IsInRange (DataType dataType, object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// The cases are grouped by storage width: Hex16 and Binary16 are checked as UInt16,
			// Hex32 and Binary32 as UInt32, and Int and UInt follow Int32 and UInt32. Hex values
			// therefore get the full type range, not a BCD digit limit.
			switch (dataType) {
				case DataType.UInt16:
					return IsInRangeUInt16 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Int16:
					return IsInRangeInt16 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.UInt:
				case DataType.UInt32:
					return IsInRangeUInt32 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Int:
				case DataType.Int32:
					return IsInRangeInt32 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.BCD16:
					return IsInRangeBCD16 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.BCD32:
					return IsInRangeBCD32 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Single:
					return IsInRangeSingle (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Hex16:
					return IsInRangeUInt16 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Hex32:
					return IsInRangeUInt32 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Binary16:
					return IsInRangeUInt16 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Binary32:
					return IsInRangeUInt32 (constant, minimum, maximum, out outMinimum, out outMaximum);

				// String and Bool make no comparison: IsRangeString ignores the value and bounds,
				// returns true, and reports empty strings as the bounds.
				case DataType.String:
					return IsRangeString (out outMinimum, out outMaximum);

				case DataType.Double:
					return IsInRangeDouble (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.UInt64:
					return IsInRangeUInt64 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Int64:
					return IsInRangeInt64 (constant, minimum, maximum, out outMinimum, out outMaximum);

				case DataType.Bool:
					return IsRangeString (out outMinimum, out outMaximum);

				// An unlisted type throws before either out parameter is assigned, so callers get
				// no bounds in that case.
				default:
					throw new InvalidEnumArgumentException ("dataType", (int) dataType, typeof (DataType));
			}
		}

		/// <summary>
		/// 检查UInt16类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeUInt16 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// Convert.ToUInt16 accepts any IConvertible. A null constant becomes 0, a string such
			// as "42" is parsed with the current culture, and 70000 or -1 throws OverflowException
			// instead of returning false.
			var value = Convert.ToUInt16 (constant);

			// A null bound falls back to the full ushort range 0..65535, so with both bounds null
			// the check only confirms that the value fits the type.
			var lowerLimit = minimum != null ? Convert.ToUInt16 (minimum) : ushort.MinValue;
			var upperLimit = maximum != null ? Convert.ToUInt16 (maximum) : ushort.MaxValue;

			// The effective bounds are set before the comparison, so the caller receives them, as
			// boxed ushorts, even when the result is false.
			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			// Both ends are inclusive and nothing orders the bounds: a minimum of 10 with a
			// maximum of 5 makes every value fail.
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查Int16类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeInt16 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// This is the same pattern in signed 16 bits. A constant of 40000 overflows and
			// throws, while -32768 with null bounds passes because short.MinValue becomes the
			// lower limit.
			var value = Convert.ToInt16 (constant);

			var lowerLimit = minimum != null ? Convert.ToInt16 (minimum) : short.MinValue;
			var upperLimit = maximum != null ? Convert.ToInt16 (maximum) : short.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查UInt32类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeUInt32 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// A negative input such as -1 throws OverflowException here instead of wrapping to
			// 4294967295.
			var value = Convert.ToUInt32 (constant);

			var lowerLimit = minimum != null ? Convert.ToUInt32 (minimum) : uint.MinValue;
			var upperLimit = maximum != null ? Convert.ToUInt32 (maximum) : uint.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查Int32类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeInt32 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// Convert.ToInt32 rounds a fractional input to the nearest integer, with ties going to
			// the even one. So 2.5 is checked as 2 and 3.5 as 4, and bounds are rounded the same
			// way.
			var value = Convert.ToInt32 (constant);

			var lowerLimit = minimum != null ? Convert.ToInt32 (minimum) : int.MinValue;
			var upperLimit = maximum != null ? Convert.ToInt32 (maximum) : int.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查BCD16类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeBCD16 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// The value is held as a ushort, but with no maximum the upper limit is MaximumBCD16.
			// Thus 10000 fits a ushort yet fails against 9999, and outMaximum reports 9999. Only
			// the numeric value is compared; its individual digits are not inspected.
			var value = Convert.ToUInt16 (constant);

			var lowerLimit = minimum != null ? Convert.ToUInt16 (minimum) : ushort.MinValue;
			// MaximumBCD16 is read at call time, so a change to that public static field moves
			// this default for every later check.
			var upperLimit = maximum != null ? Convert.ToUInt16 (maximum) : MaximumBCD16;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查BCD32类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeBCD32 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// This mirrors BCD16 at 32 bits: with a null maximum, 100000000 is rejected against
			// MaximumBCD32, read at call time.
			var value = Convert.ToUInt32 (constant);

			var lowerLimit = minimum != null ? Convert.ToUInt32 (minimum) : uint.MinValue;
			var upperLimit = maximum != null ? Convert.ToUInt32 (maximum) : MaximumBCD32;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查单浮点类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeSingle (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// A NaN value or bound makes both comparisons false, so the result is false.
			// float.MinValue is the most negative finite float, not the smallest positive one.
			var value = Convert.ToSingle (constant);

			var lowerLimit = minimum != null ? Convert.ToSingle (minimum) : float.MinValue;
			var upperLimit = maximum != null ? Convert.ToSingle (maximum) : float.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查字符串是否在最小值和最大值之间
		/// </summary>
		/// <param name="outMinimum">最小值</param>
		/// <param name="outMaximum">最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsRangeString (out object outMinimum, out object outMaximum)
		{
			// The constant and bounds are never examined, so any input, null included, is
			// accepted.
			outMinimum = string.Empty;
			outMaximum = string.Empty;
			return true;
		}

		/// <summary>
		/// 检查Double类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeDouble (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// This works like the float check with double limits. A float bound passed in widens
			// exactly, so 0.1f is compared as 0.100000001490116.
			var value = Convert.ToDouble (constant);

			var lowerLimit = minimum != null ? Convert.ToDouble (minimum) : double.MinValue;
			var upperLimit = maximum != null ? Convert.ToDouble (maximum) : double.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查UInt64类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeUInt64 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// Inputs follow Convert.ToUInt64 rules: -1 throws, and 1.5 rounds to 2.
			var value = Convert.ToUInt64 (constant);

			var lowerLimit = minimum != null ? Convert.ToUInt64 (minimum) : ulong.MinValue;
			var upperLimit = maximum != null ? Convert.ToUInt64 (maximum) : ulong.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}

		/// <summary>
		/// 检查Int64类型的数值参数是否在最小值和最大值之间
		/// </summary>
		/// <param name="constant">检查的静态值</param>
		/// <param name="minimum">最小值</param>
		/// <param name="maximum">最大值</param>
		/// <param name="outMinimum">输出的最小值</param>
		/// <param name="outMaximum">输出的最大值</param>
		/// <returns>如果为真，说明数值在范围内，否则不在范围内</returns>
		private static bool IsInRangeInt64 (object constant, object minimum, object maximum, out object outMinimum, out object outMaximum)
		{
			// With null bounds the limits are long.MinValue and long.MaxValue, so every value that
			// converts is in range. A ulong above long.MaxValue throws during conversion.
			var value = Convert.ToInt64 (constant);

			var lowerLimit = minimum != null ? Convert.ToInt64 (minimum) : long.MinValue;
			var upperLimit = maximum != null ? Convert.ToInt64 (maximum) : long.MaxValue;

			outMinimum = lowerLimit;
			outMaximum = upperLimit;
			return (value >= lowerLimit) && (value <= upperLimit);
		}
		#endregion

		#region 获取说明
		/// <summary>
		/// 获取配置的说明
		/// </summary>
		/// <param name="variable"></param>
		/// <param name="deviceService"><see cref="IReadonlyDeviceService"/></param>
		/// <param name="addressLabelService"><see cref="IReadonlyAddressLabelService"/></param>
		public static string GetDescription ([NotNull] this IVariable variable, [NotNull] IReadonlyDeviceService deviceService, [NotNull] IReadonlyAddressLabelService addressLabelService)
		{
			// Only variable is null-checked. The two services are passed straight to AddressHelper
			// on the Variable branch and are not used on the Constant branch.
			if (variable == null)
				throw new ArgumentNullException ("variable");

			switch (variable.VariableType) {
				case VariableType.Constant:
					// The constant is formatted by its own ToString, so the text follows the boxed
					// type and the current culture; a float 1.5 prints as "1.5" or "1,5".
					return variable.Constant.ToString ();

				case VariableType.Variable:
					// This delegates to AddressHelper.GetAbbreviation with the address and both
					// services; the last three arguments are fixed here.
					return AddressHelper.GetAbbreviation (variable.Variable, deviceService, addressLabelService, 0u, false, string.Empty);

				default:
					// An undefined VariableType throws InvalidEnumArgumentException rather than
					// returning placeholder text.
					throw new InvalidEnumArgumentException ("VariableType", (int) variable.VariableType, typeof (VariableType));
			}
		}
		#endregion
		#endregion
	}
}
