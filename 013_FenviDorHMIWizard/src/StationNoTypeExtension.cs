/*
 * Converts StationNoType to and from StationNoTypeDto by pairing Constant with Constant and
 * Variable with Variable. Any other value, such as an undefined number cast to either enum, throws
 * InvalidCastException naming its type and value.
 */
using System;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// StationNoTypeExtension
    /// </summary>
    public static class StationNoTypeExtension
    {
        public static StationNoTypeDto ToDto(this StationNoType stationNoType)
        {
            switch (stationNoType)
            {
                case StationNoType.Constant: return StationNoTypeDto.Constant;
                case StationNoType.Variable: return StationNoTypeDto.Variable;
                default:
                    throw new InvalidCastException("unknown type:" + stationNoType.GetType() + "." + stationNoType);
            }
        }


        /// <summary>
        /// Inverse of ToDto; a round trip returns the starting value for both mapped members.
        /// </summary>
        public static StationNoType FromDto(this StationNoTypeDto stationNoTypeDto)
        {
            switch (stationNoTypeDto)
            {
                case StationNoTypeDto.Constant: return StationNoType.Constant;
                case StationNoTypeDto.Variable: return StationNoType.Variable;
                default:
                    throw new InvalidCastException("unknown type:" + stationNoTypeDto.GetType() + "." + stationNoTypeDto);
            }
        }
    }
}
