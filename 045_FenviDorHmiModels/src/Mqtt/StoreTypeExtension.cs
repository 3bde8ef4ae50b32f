/*
 * Converts the storage-target enum (None, Sd or Usb) to its DTO form and back, pairing members by
 * name.
 */
using System;
using FenviDor.Mqtt;

namespace FenviDor.Hmi.Models.Mqtt
{
    public static class StoreTypeExtension
    {
        public static StoreTypeDto ToDto(this StoreType storeType)
        {
            switch (storeType)
            {
                case StoreType.None:
                    return StoreTypeDto.None;
                case StoreType.Sd:
                    return StoreTypeDto.Sd;
                case StoreType.Usb:
                    return StoreTypeDto.Usb;

                // Reached only by a value that names none of the three members. It throws instead
                // of mapping to None, so an unknown target is never recorded as no storage.
                default:
                    throw new InvalidCastException("unknown type:" + storeType.GetType() + "." + storeType);
            }
        }

        /// <summary>
        /// Inverse of ToDto, with the same rule of throwing on an unknown value.
        /// </summary>
        public static StoreType FromDto(this StoreTypeDto storeTypeDto)
        {
            switch (storeTypeDto)
            {
                case StoreTypeDto.None:
                    return StoreType.None;
                case StoreTypeDto.Sd:
                    return StoreType.Sd;
                case StoreTypeDto.Usb:
                    return StoreType.Usb;
                default:
                    throw new InvalidCastException("unknown type:" + storeTypeDto.GetType() + "." + storeTypeDto);
            }
        }
    }
}
