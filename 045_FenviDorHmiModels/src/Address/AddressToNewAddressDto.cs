/*
 * Converts any IAddress into the AddressDto shape, which moves device-side fields into a nested
 * AddressRawDto. Nested station, index and sub-index bindings are converted recursively through
 * the same public method. The index reference becomes IndexAddress on the outer DTO rather than a
 * field inside Raw.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Models.Address
{
	public class AddressToNewAddressDto
	{
		public static AddressDto AddressInfoToAddressDto(IAddress addressInfo)
		{
			var template = GetRawAddressDto(addressInfo);
			template.Raw.NewSubAddressIndexType = addressInfo.NewSubAddressIndexType.ToDto();
			if (addressInfo.StationAddress != null)
			{
				template.Raw.StationAddress = AddressInfoToAddressDto(addressInfo.StationAddress);
			}

			if (addressInfo.AddressReference != null)
			{
				template.IndexAddress = AddressInfoToAddressDto(addressInfo.AddressReference);
			}

			if (addressInfo.NewSubAddressIndex != null)
			{
				template.Raw.NewSubAddressIndex = AddressInfoToAddressDto(addressInfo.NewSubAddressIndex);
			}
			// After recursion, the nested sub-index DTO gets the parent's NewSubAddressIndexType,
			// replacing the type it was built with from its own binding.
			if (template.Raw.NewSubAddressIndex != null)
			{
				template.Raw.NewSubAddressIndex.Raw.NewSubAddressIndexType = addressInfo.NewSubAddressIndexType.ToDto();
			}

			return template;
		}

		private static AddressDto GetRawAddressDto(IAddress addressInfo)
		{
			// RegisterId passes through two AddressHelper calls whose results fill RegisterId and
			// AddressWidth. OccupiedWord counts bits for Bit bindings and words for all others,
			// with 0 treated as 1. Examples: BitCount 0 gives 1, BitCount 4 gives 4, and WordCount
			// 0 on a word binding gives 1.
			return new AddressDto
			{
				AddressType = addressInfo.AddressType.ToDto(),
				IsLabelAddress = addressInfo.IsLabelAddress,
				AddressLabelId = addressInfo.AddressLabelId,
				Speed = addressInfo.Speed.ToDto(),
				UseIndex = addressInfo.UseAddressReference,
				DataType = addressInfo.DataType.ToDto(),
				Raw = new AddressRawDto
				{
					DeviceId = addressInfo.DeviceId,
					StationNo = addressInfo.StationNo,
					UseStationAddress = addressInfo.UseStationReference,
					UseWordRegisterAsBit = addressInfo.UseByteReference,
					RegisterId = AddressHelper.GetRealRegisterId(addressInfo.RegisterId),
					AddressWidth = AddressHelper.GetAddressWidthType(addressInfo.RegisterId).ToDto(),
					FomulaId = addressInfo.FormulaRegisterId.Id,
					FormulaRegisterType = addressInfo.FormulaRegisterId.RegisterType.ToDto(),
					SubAddressIndex = addressInfo.SubAddressIndex,
					MainAddress = addressInfo.MainAddress,
					SubAddress = addressInfo.SubAddress,
					TagName = addressInfo.TagName,
					NewSubAddressIndexType = addressInfo.NewSubAddressIndexType.ToDto()
				},
				UseOffset = addressInfo.UseOffset,
				Offset = addressInfo.Offset,
				OccupiedWord =
					addressInfo.AddressType == AddressType.Bit
						?
						(addressInfo.BitCount == 0 ? 1 : addressInfo.BitCount)
						:
						(addressInfo.WordCount == 0 ? 1 : addressInfo.WordCount),

				Version = 4,
			};
		}
	}
}
