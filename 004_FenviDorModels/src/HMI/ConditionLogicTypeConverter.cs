namespace FenviDor.Models.HMI
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// 条件逻辑类型转换类
	/// </summary>
	public class ConditionLogicTypeConverter : TypeConverter
	{
		/// <summary>
		/// Only AND maps to "AND"; every other value, including unknown ones, becomes "OR". A
		/// non-enum value throws on the cast.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if ((ConditionLogicType)value == ConditionLogicType.AND)
			{
				return "AND";
			}

			return "OR";
		}
	}
}
