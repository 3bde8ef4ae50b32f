/*
 * Translates MouseActionTypes to MouseActionTypesDto and back for Click and DoubleClick, each
 * paired with its same-named member; the two methods are inverses for these two values.
 */
using System;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart
{
	/// <summary>
	/// マウスアクション拡張クラス
	/// </summary>
	public static class MouseActionTypesExtension
	{
		/// <summary>
		/// Dtoへ変換
		/// </summary>
		public static MouseActionTypesDto ToDto(this MouseActionTypes mouseActionTypes)
		{
			// A value other than Click or DoubleClick has no mapping, so ToDto throws instead of
			// returning Click.
			switch (mouseActionTypes)
			{
				case MouseActionTypes.Click:
					return MouseActionTypesDto.Click;
				case MouseActionTypes.DoubleClick:
					return MouseActionTypesDto.DoubleClick;
				default:
					throw new InvalidCastException(
						"unknown type:" + mouseActionTypes.GetType() + "." +
								mouseActionTypes.ToString());
			}
		}

		/// <summary>
		/// Dtoから変換
		/// </summary>
		public static MouseActionTypes FromDto(this MouseActionTypesDto mouseActionTypesDto)
		{
			switch (mouseActionTypesDto)
			{
				case MouseActionTypesDto.Click:
					return MouseActionTypes.Click;
				case MouseActionTypesDto.DoubleClick:
					return MouseActionTypes.DoubleClick;
				default:
					// FromDto fails the same way for an unknown MouseActionTypesDto value.
					throw new InvalidCastException(
						"unknown type:" + mouseActionTypesDto.GetType() + "." + mouseActionTypesDto);
			}
		}
	}
}
