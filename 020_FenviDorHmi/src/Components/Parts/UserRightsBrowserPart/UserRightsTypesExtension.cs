using System;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart
{
	/// <summary>
	/// ユーザ権限部品拡張クラス
	/// </summary>
	public static class UserRightsTypesExtension
	{
		/// <summary>
		/// Dtoへ変換
		/// </summary>
		public static UserRightsTypesDto ToDto(this UserRightsTypes userRightsTypes)
		{
			// All four display items map to members of the same name, so the mapping does not
			// depend on their numbers or order.
			switch (userRightsTypes)
			{
				case UserRightsTypes.RightsNo:
					return UserRightsTypesDto.RightsNo;
				case UserRightsTypes.UserName:
					return UserRightsTypesDto.UserName;
				case UserRightsTypes.Permissions:
					return UserRightsTypesDto.Permissions;
				case UserRightsTypes.Logout:
					return UserRightsTypesDto.Logout;
				default:
					// An item with no case here, such as a newly added member, throws instead of
					// being dropped.
					throw new InvalidCastException(
						"unknown type:" + userRightsTypes.GetType() + "." +
								userRightsTypes.ToString());
			}
		}

		/// <summary>
		/// Dtoから変換
		/// </summary>
		public static UserRightsTypes FromDto(this UserRightsTypesDto userRightsTypesDto)
		{
			// This reverse mapping must cover the same four members as ToDto, or a project that
			// saves cleanly will fail to load.
			switch (userRightsTypesDto)
			{
				case UserRightsTypesDto.RightsNo:
					return UserRightsTypes.RightsNo;
				case UserRightsTypesDto.UserName:
					return UserRightsTypes.UserName;
				case UserRightsTypesDto.Permissions:
					return UserRightsTypes.Permissions;
				case UserRightsTypesDto.Logout:
					return UserRightsTypes.Logout;
				default:
					throw new InvalidCastException(
						"unknown type:" + userRightsTypesDto.GetType() + "." + userRightsTypesDto);
			}
		}
	}
}
