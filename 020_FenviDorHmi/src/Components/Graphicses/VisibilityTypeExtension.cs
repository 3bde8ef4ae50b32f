/*
 * Converts the visibility enum members Always and Condition to the DTO enum and back, matching
 * member by name. Any other value throws InvalidCastException with the full type name and value in
 * its message. A round trip returns the starting member for both defined values.
 */
using System;

namespace FenviDor.Hmi.Components.Graphicses
{
	/// <summary>
	/// 表示可见性类型的转换方法
	/// </summary>
	public static class VisibilityTypeExtension
	{
		#region 方法

		/// <summary>
		/// 从可见性类型转换成<see cref="FenviDor.Components.Graphicses.VisibilityTypeDto"/>
		/// </summary>
		/// <param name="visibilityType"></param>
		/// <returns></returns>
		public static FenviDor.Components.Graphicses.VisibilityTypeDto ToDto (this VisibilityType visibilityType)
		{
			// Only two members are handled, so an integer cast such as (VisibilityType)2 ends in
			// the exception.
			switch (visibilityType) {
				case VisibilityType.Always:
					return FenviDor.Components.Graphicses.VisibilityTypeDto.Always;

				case VisibilityType.Condition:
					return FenviDor.Components.Graphicses.VisibilityTypeDto.Condition;

				default:
					throw new InvalidCastException ("unknown type:" + visibilityType.GetType () + "." + visibilityType.ToString ());
			}
		}

		/// <summary>
		/// 从<see cref="FenviDor.Components.Graphicses.VisibilityTypeDto"/>转换成可见性类型
		/// </summary>
		/// <param name="visibilityTypeDto"></param>
		/// <returns></returns>
		public static VisibilityType FromDto (this FenviDor.Components.Graphicses.VisibilityTypeDto visibilityTypeDto)
		{
			// The reverse mapping mirrors ToDto case for case; keep both switches in step when
			// either enum changes.
			switch (visibilityTypeDto) {
				case FenviDor.Components.Graphicses.VisibilityTypeDto.Always:
					return VisibilityType.Always;

				case FenviDor.Components.Graphicses.VisibilityTypeDto.Condition:
					return VisibilityType.Condition;

				default:
					throw new InvalidCastException ("unknown type:" + visibilityTypeDto.GetType () + "." + visibilityTypeDto.ToString ());
			}
		}
		#endregion
	}
}
