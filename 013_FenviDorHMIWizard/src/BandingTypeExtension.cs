using System;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// Converts BandingType to and from its DTO by name (FlexLINKInfo saves and loads its banding this way).
    /// </summary>
    public static class BandingTypeExtension
    {
        public static BandingTypeDto ToDto(this BandingType bandingType)
        {
            switch (bandingType)
            {
                case BandingType.Change:
                    return BandingTypeDto.Change;
                case BandingType.Bind:
                    return BandingTypeDto.Bind;
                default:
                    throw new InvalidCastException("unknown type:" + bandingType.GetType() + "." + bandingType);
            }
        }

        public static BandingType FromDto(this BandingTypeDto bandingTypeDto)
        {
            switch (bandingTypeDto)
            {
                case BandingTypeDto.Change:
                    return BandingType.Change;
                case BandingTypeDto.Bind:
                    return BandingType.Bind;
                default:
                    throw new InvalidCastException("unknown type:" + bandingTypeDto.GetType() + "." + bandingTypeDto);
            }
        }
    }
}
