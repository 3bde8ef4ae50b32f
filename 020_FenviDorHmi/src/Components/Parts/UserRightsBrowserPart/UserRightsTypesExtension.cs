/*
 * Converts UserRightsTypes to UserRightsTypesDto and back for eight members: RightsNo, UserName,
 * Permissions, Logout, UserDefined, Low, Middle and High. Each maps to the member of the same
 * name, so ToDto followed by FromDto returns the original value. No member is merged with another;
 * for example, Middle never becomes Low or High.
 */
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
			// Pairing is by name alone, so the mapping does not depend on the numbers either enum
			// gives its members.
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
				case UserRightsTypes.UserDefined:
					return UserRightsTypesDto.UserDefined;
				case UserRightsTypes.Low:
					return UserRightsTypesDto.Low;
				case UserRightsTypes.Middle:
					return UserRightsTypesDto.Middle;
				case UserRightsTypes.High:
					return UserRightsTypesDto.High;
				default:
					// Unknown values throw InvalidCastException on either side rather than falling
					// back to a default entry such as RightsNo.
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
				case UserRightsTypesDto.UserDefined:
					return UserRightsTypes.UserDefined;
				case UserRightsTypesDto.Low:
					return UserRightsTypes.Low;
				case UserRightsTypesDto.Middle:
					return UserRightsTypes.Middle;
				case UserRightsTypesDto.High:
					return UserRightsTypes.High;
				default:
					throw new InvalidCastException(
						"unknown type:" + userRightsTypesDto.GetType() + "." + userRightsTypesDto);
			}
		}
	}
}
