/*
 * Maps DataMode to DataModeDto and back for Cycle and Trigger, pairing members by name, so FromDto
 * undoes ToDto. Any other value throws InvalidCastException in either direction.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class DataModeExtension
    {
        public static DataModeDto ToDto(this DataMode dataMode)
        {
            switch (dataMode)
            {
                case DataMode.Cycle: return DataModeDto.Cycle;
                case DataMode.Trigger: return DataModeDto.Trigger;
                // Both switches must list the same members. A member added to only one enum makes
                // a round trip throw here or in FromDto.
                default: throw new System.InvalidCastException("unknown type:" + dataMode.GetType()?.ToString() + "." + dataMode.ToString());
            }
        }

        public static DataMode FromDto(this DataModeDto dataModeDto)
        {
            switch (dataModeDto)
            {
                case DataModeDto.Cycle: return DataMode.Cycle;
                case DataModeDto.Trigger: return DataMode.Trigger;
                default: throw new System.InvalidCastException("unknown type:" + dataModeDto.GetType()?.ToString() + "." + dataModeDto.ToString());
            }
        }
    }
}
