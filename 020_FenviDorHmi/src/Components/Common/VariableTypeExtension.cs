/*
 * Maps the two VariableType members, Constant and Variable, one-to-one onto the DTO enum in both
 * directions and onto NumberType. Any other value throws. The DTO conversions raise
 * InvalidEnumArgumentException, while ToNumberType raises InvalidCastException, so a caller
 * catching one exception type will not catch the other.
 */
using System;
using System.ComponentModel;

namespace FenviDor.Hmi.Components.Common
{
	/// <summary>
	/// 表示常数和变量选择的类型的转换方法
	/// </summary>
	public static class VariableTypeExtension
	{
		#region 方法

		/// <summary>
		/// 将常数或者变量转换成<see cref="FenviDor.Components.Common.VariableTypeDto"/>
		/// </summary>
		/// <param name="type">常数或者变量</param>
		/// <returns><see cref="FenviDor.Components.Common.VariableTypeDto"/></returns>
		public static FenviDor.Components.Common.VariableTypeDto ToDto (this VariableType type)
		{
			// Paired with FromDto, a round trip returns the starting value for both defined
			// members.
			switch (type) {
				case VariableType.Constant:
					return FenviDor.Components.Common.VariableTypeDto.Constant;

				case VariableType.Variable:
					return FenviDor.Components.Common.VariableTypeDto.Variable;

				default:
					throw new InvalidEnumArgumentException ("type", (int) type, typeof (VariableType));
			}
		}

		/// <summary>
		/// 将<see cref="FenviDor.Components.Common.VariableTypeDto"/>转换成常数或者变量
		/// </summary>
		/// <param name="type">dto的常数或者变量表示</param>
		/// <returns>常数或者变量</returns>
		public static VariableType FromDto (this FenviDor.Components.Common.VariableTypeDto type)
		{
			// An if/else chain replaces the switch but keeps the same mapping and exception as
			// ToDto.
			if (type == FenviDor.Components.Common.VariableTypeDto.Constant)
				return VariableType.Constant;

			else if (type == FenviDor.Components.Common.VariableTypeDto.Variable)
				return VariableType.Variable;

			else
				throw new InvalidEnumArgumentException ("type", (int) type, typeof (FenviDor.Components.Common.VariableTypeDto));
		}

		/// <summary>
		/// 将常数或变量类型转换成数值类型
		/// </summary>
		/// <param name="variableType">常数或变量的类型</param>
		/// <returns>转换后的数值类型</returns>
		public static NumberType ToNumberType (this VariableType variableType)
		{
			switch (variableType) {
				case VariableType.Constant:
					return NumberType.Constant;

				case VariableType.Variable:
					return NumberType.Variable;

				default:
					// The message joins the full enum type name and the value's ToString; an
					// undefined value 5 ends the message with ".5".
					throw new InvalidCastException ("unknown type:" + variableType.GetType () + "." + variableType.ToString ());
			}
		}
		#endregion
	}
}
