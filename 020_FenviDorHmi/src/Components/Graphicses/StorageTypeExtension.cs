/*
 * Converts the storage location choice, HMI, SD, USB1 or USB2, between StorageType and
 * StorageTypeDto in both directions, member for member by name; values outside those four throw
 * InvalidCastException.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     存储类型到指定值的扩展
    /// </summary>
    public static class StorageTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static StorageTypeDto ToDto(this StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.HMI:
                    return StorageTypeDto.HMI;
                case StorageType.SD:
                    return StorageTypeDto.SD;
                // USB1 and USB2 stay distinct cases and neither collapses into the other, so each
                // keeps its own identity through the conversion.
                case StorageType.USB1:
                    return StorageTypeDto.USB1;
                case StorageType.USB2:
                    return StorageTypeDto.USB2;
                default:
                    throw new InvalidCastException("unknown type:" + storageType.GetType() + "." + storageType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static StorageType FromDto(this StorageTypeDto storageTypeDto)
        {
            // Reverse mapping with the same four cases; a location added to either enum needs
            // cases here and in ToDto.
            switch (storageTypeDto)
            {
                case StorageTypeDto.HMI:
                    return StorageType.HMI;
                case StorageTypeDto.SD:
                    return StorageType.SD;
                case StorageTypeDto.USB1:
                    return StorageType.USB1;
                case StorageTypeDto.USB2:
                    return StorageType.USB2;
                default:
                    throw new InvalidCastException("unknown type:" + storageTypeDto.GetType() + "." + storageTypeDto);
            }
        }
    }
}
