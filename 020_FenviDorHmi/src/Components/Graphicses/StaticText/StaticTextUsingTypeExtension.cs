/*
 * Converts the static-text source enum members TextLib, Label and StringTable to the DTO enum and
 * back, matching member by name. Any other value, such as an integer cast to the enum, throws
 * InvalidCastException whose message includes the full type name and the value. The two methods
 * are inverses for the three listed members.
 */
using System;

namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
	/// <summary>
	/// 表示使用静态文本的类型的转换方法
	/// </summary>
	public static class StaticTextUsingTypeExtension
	{
		#region 方法

		/// <summary>
		/// 从静态文本转换成<see cref="FenviDor.Components.Graphicses.StaticTextUsingTypeDto"/>
		/// </summary>
		/// <param name="staticTextUsingType"></param>
		/// <returns></returns>
		public static FenviDor.Components.Graphicses.StaticTextUsingTypeDto ToDto (this StaticTextUsingType staticTextUsingType)
		{
			// Every defined member has an explicit case, so only values outside TextLib, Label and
			// StringTable reach default.
			switch (staticTextUsingType) {
				case StaticTextUsingType.TextLib:
					return FenviDor.Components.Graphicses.StaticTextUsingTypeDto.TextLib;

				case StaticTextUsingType.Label:
					return FenviDor.Components.Graphicses.StaticTextUsingTypeDto.Label;

				case StaticTextUsingType.StringTable:
					return FenviDor.Components.Graphicses.StaticTextUsingTypeDto.StringTable;

				default:
					throw new InvalidCastException ("unknown type:" + staticTextUsingType.GetType () + "." + staticTextUsingType.ToString ());
			}
		}

		/// <summary>
		/// 从<see cref="FenviDor.Components.Graphicses.StaticTextUsingTypeDto"/>转换成静态文本
		/// </summary>
		/// <param name="staticTextUsingTypeDto"></param>
		/// <returns></returns>
		public static StaticTextUsingType FromDto (this FenviDor.Components.Graphicses.StaticTextUsingTypeDto staticTextUsingTypeDto)
		{
			// This switch must list the same members as ToDto; a member added to either enum
			// without a case here throws on the way back.
			switch (staticTextUsingTypeDto) {
				case FenviDor.Components.Graphicses.StaticTextUsingTypeDto.TextLib:
					return StaticTextUsingType.TextLib;

				case FenviDor.Components.Graphicses.StaticTextUsingTypeDto.Label:
					return StaticTextUsingType.Label;

				case FenviDor.Components.Graphicses.StaticTextUsingTypeDto.StringTable:
					return StaticTextUsingType.StringTable;

				default:
					// An undefined value prints as its number, so 9 gives a message ending in
					// "StaticTextUsingTypeDto.9".
					throw new InvalidCastException ("unknown type:" + staticTextUsingTypeDto.GetType () + "." + staticTextUsingTypeDto.ToString ());
			}
		}
		#endregion
	}
}
