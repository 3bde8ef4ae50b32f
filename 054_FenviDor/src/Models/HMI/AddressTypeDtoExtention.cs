/*
 * Maps an address kind to its width kind: Bit and Word map one to one, and any other value ends in
 * an exception.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    public static class AddressTypeDtoExtention
    {
        public static AddressWidthTypeDto ToAddressWidthTypeDto(this AddressTypeDto addressType)
        {
            switch (addressType)
            {
                case AddressTypeDto.Bit:
                    return AddressWidthTypeDto.Bit;

                case AddressTypeDto.Word:
                    return AddressWidthTypeDto.Word;
            }

            // Reached for any value other than Bit or Word. The message holds the enum's full type
            // name and then the value, which prints as its number when that value has no name.
            throw new System.InvalidCastException("unknown type:" + addressType.GetType()?.ToString() + "." + addressType.ToString());
        }
    }
}
