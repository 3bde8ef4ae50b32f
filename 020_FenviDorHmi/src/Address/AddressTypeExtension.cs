/*
 * Converts address kinds in both directions between the HMI's AddressType enum and the DTO
 * AddressTypeDto enum, as extension methods on either value. ToDto maps each of its 24 handled
 * members to the DTO member of the same name. FromDto reverses that, and also has two many-to-one
 * cases: Const becomes Number and RetentiveMemory becomes Memory. A value read from a DTO may
 * therefore not be written back unchanged. Both methods throw InvalidCastException for any value
 * that has no case instead of picking a fallback.
 */
using System;
using Dto = FenviDor.Models.HMI;

namespace FenviDor.Hmi.Address
{
    public static class AddressTypeExtension
    {
        /// <summary>
        /// Maps by name, one to one, so every handled AddressType has its own DTO member. This
        /// method never yields AddressTypeDto.Const or AddressTypeDto.RetentiveMemory, because no
        /// case here returns either of them.
        /// </summary>
        public static Dto.AddressTypeDto ToDto(this AddressType addressType)
        {
            switch (addressType)
            {
                case AddressType.Bit: 
                    return Dto.AddressTypeDto.Bit;
                case AddressType.Word:
                    return Dto.AddressTypeDto.Word;
                case AddressType.Number:
                    return Dto.AddressTypeDto.Number;
                case AddressType.Output:
                    return Dto.AddressTypeDto.Output;
                case AddressType.Memory:
                    return Dto.AddressTypeDto.Memory;
                case AddressType.Direct:
                    return Dto.AddressTypeDto.Direct;
                case AddressType.R:
                    return Dto.AddressTypeDto.R;
                case AddressType.AcrossDevice:
                    return Dto.AddressTypeDto.AcrossDevice;
                case AddressType.WriteOnly:
                    return Dto.AddressTypeDto.WriteOnly;
                case AddressType.Normal:
                    return Dto.AddressTypeDto.Normal;
                case AddressType.Local:
                    return Dto.AddressTypeDto.Local;
                case AddressType.Default:
                    return Dto.AddressTypeDto.Default;
                case AddressType.Real:
                    return Dto.AddressTypeDto.Real;
                case AddressType.Tag:
                    return Dto.AddressTypeDto.Tag;
                case AddressType.PlcHardwareAddress:
                    return Dto.AddressTypeDto.PlcHardwareAddress;
                case AddressType.NoticeHardwareAddress:
                    return Dto.AddressTypeDto.NoticeHardwareAddress;
                case AddressType.FromStation:
                    return Dto.AddressTypeDto.FromStation;
                case AddressType.DeviceAddress:
                    return Dto.AddressTypeDto.DeviceAddress;
                case AddressType.Angle:
                    return Dto.AddressTypeDto.Angle;
                case AddressType.Macro:
                    return Dto.AddressTypeDto.Macro;
                case AddressType.SystemVariable:
                    return Dto.AddressTypeDto.SystemVariable;
                case AddressType.IoAddress:
                    return Dto.AddressTypeDto.IoAddress;
                case AddressType.TemporaryStorageRegister:
                    return Dto.AddressTypeDto.TemporaryStorageRegister;
                case AddressType.IndirectBitAddress:
                    return Dto.AddressTypeDto.IndirectBitAddress;
                // Reached by an AddressType member with no case above, or by an undefined integer
                // cast to the enum. The message is "unknown type:" followed by the enum type's
                // name, a dot and the value. For example, (AddressType)99 produces a message
                // ending in ".99", since an undefined enum value prints as its number.
                default:
                    throw new InvalidCastException("unknown type:" + addressType.GetType() + "." + addressType);
            }
        }

        /// <summary>
        /// Accepts every DTO member that ToDto produces, plus Const and RetentiveMemory, so it
        /// takes more values than ToDto can return. FromDto(ToDto(x)) gives back x for every
        /// handled x. ToDto(FromDto(d)) changes d when d is Const or RetentiveMemory.
        /// </summary>
        public static AddressType FromDto(this Dto.AddressTypeDto addressTypeDto)
        {
            switch (addressTypeDto)
            {
                case Dto.AddressTypeDto.Bit:
                    return AddressType.Bit;
                case Dto.AddressTypeDto.Word:
                    return AddressType.Word;
                case Dto.AddressTypeDto.Number:
                    return AddressType.Number;
                case Dto.AddressTypeDto.Output:
                    return AddressType.Output;
                case Dto.AddressTypeDto.Memory:
                    return AddressType.Memory;
                case Dto.AddressTypeDto.Direct:
                    return AddressType.Direct;
                case Dto.AddressTypeDto.R:
                    return AddressType.R;
                case Dto.AddressTypeDto.AcrossDevice:
                    return AddressType.AcrossDevice;
                case Dto.AddressTypeDto.WriteOnly:
                    return AddressType.WriteOnly;
                case Dto.AddressTypeDto.Normal:
                    return AddressType.Normal;
                // A constant limit's address (017's NumericLimitInfo, RecipeSettingInfo) holds a number, kept in memory.
                case Dto.AddressTypeDto.Const:
                    return AddressType.Number;
                // Retentive memory is read as plain Memory. For example, RetentiveMemory goes to
                // Memory through FromDto, and ToDto then writes Memory, so the retentive marker is
                // lost on a round trip.
                case Dto.AddressTypeDto.RetentiveMemory:
                    return AddressType.Memory;
                case Dto.AddressTypeDto.Local:
                    return AddressType.Local;
                case Dto.AddressTypeDto.Default:
                    return AddressType.Default;
                case Dto.AddressTypeDto.Real:
                    return AddressType.Real;
                case Dto.AddressTypeDto.Tag:
                    return AddressType.Tag;
                case Dto.AddressTypeDto.PlcHardwareAddress:
                    return AddressType.PlcHardwareAddress;
                case Dto.AddressTypeDto.NoticeHardwareAddress:
                    return AddressType.NoticeHardwareAddress;
                case Dto.AddressTypeDto.FromStation:
                    return AddressType.FromStation;
                case Dto.AddressTypeDto.DeviceAddress:
                    return AddressType.DeviceAddress;
                case Dto.AddressTypeDto.Angle:
                    return AddressType.Angle;
                case Dto.AddressTypeDto.Macro:
                    return AddressType.Macro;
                case Dto.AddressTypeDto.SystemVariable:
                    return AddressType.SystemVariable;
                case Dto.AddressTypeDto.IoAddress:
                    return AddressType.IoAddress;
                case Dto.AddressTypeDto.TemporaryStorageRegister:
                    return AddressType.TemporaryStorageRegister;
                case Dto.AddressTypeDto.IndirectBitAddress:
                    return AddressType.IndirectBitAddress;
                // Same failure path as ToDto: an undefined or uncovered DTO value throws here
                // instead of mapping to AddressType.Default or any other member.
                default:
                    throw new InvalidCastException("unknown type:" + addressTypeDto.GetType() + "." + addressTypeDto);
            }
        }
    }
}
