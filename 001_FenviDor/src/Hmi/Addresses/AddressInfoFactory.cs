/*
 * Builds a default internal-type address record: abbreviation texts empty, every visibility flag
 * and the system-register enable flag set to true, and a fresh identifier.
 */
using FenviDor.Models.HMI;

namespace Hmi.Addresses
{
	/// <summary>
	///     工程类生成辅助方法静态类。
	/// </summary>
	internal static class AddressInfoFactory
	{
		/// <summary>
		///     创建一个地址对象。
		/// </summary>
		/// <returns>返回一个地址对象。</returns>
		public static AddressInfoDto CreateDefaultAddressInfo()
		{
			// Guid.NewGuid runs on each call, so every default record gets its own Id.
			return new AddressInfoDto
			{
				Abbreviation = string.Empty,
				AddressLabelIsVisible = true,
				AddressType = AddressTypeDto.Internal,
				DataTypeIsVisible = true,
				DeviceAndAbbreviation = string.Empty,
				Id = System.Guid.NewGuid(),
				SpeedIsVisible = true,
				SysRegIsVisible = true,
				SysRegIsEnabled = true,
				UseAddressReferenceIsVisible = true,
				UseStationReferenceIsVisible = true,
				WordCountIsVisible = true,
			};
		}
	}
}
