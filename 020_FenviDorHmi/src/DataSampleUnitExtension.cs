/*
 * Maps DataSampleUnit between its HMI and DTO enums for Second and Millisecond, pairing members by
 * name so numeric values need not agree. FromDto inverts ToDto, and any value outside these two
 * members throws InvalidCastException.
 */
using System;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Configurations;

namespace FenviDor.Hmi
{
    public static class DataSampleUnitExtension
    {
        public static DataSampleUnitDto ToDto(this DataSampleUnit dataSampleUnit)
        {
            switch (dataSampleUnit)
            {
                case DataSampleUnit.Second: return DataSampleUnitDto.Second;
                case DataSampleUnit.Millisecond: return DataSampleUnitDto.Millisecond;
                // The message names the enum type and the offending value, so a failure shows
                // which enum and which value had no mapping.
                default: throw new System.InvalidCastException("unknown type:" + dataSampleUnit.GetType()?.ToString() + "." + dataSampleUnit.ToString());
            }
        }

        public static DataSampleUnit FromDto(this DataSampleUnitDto dataSampleUnitDto)
        {
            switch (dataSampleUnitDto)
            {
                case DataSampleUnitDto.Second: return DataSampleUnit.Second;
                case DataSampleUnitDto.Millisecond: return DataSampleUnit.Millisecond;
                default: throw new System.InvalidCastException("unknown type:" + dataSampleUnitDto.GetType()?.ToString() + "." + dataSampleUnitDto.ToString());
            }
        }
    }
}
