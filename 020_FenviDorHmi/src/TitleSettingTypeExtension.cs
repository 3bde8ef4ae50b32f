/*
 * Converts the title setting kind, TextLib or Label, between the model enum and its DTO, in both
 * directions and by matching member names.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class TitleSettingTypeExtension
    {
        public static TitleSettingTypeDto ToDto(this TitleSettingType titleSettingType)
        {
            switch (titleSettingType)
            {
                case TitleSettingType.TextLib:
                    {
                        return TitleSettingTypeDto.TextLib;
                    }

                case TitleSettingType.Label:
                    {
                        return TitleSettingTypeDto.Label;
                    }

                // Any value outside the two listed members, for example an integer cast to the
                // enum, throws InvalidCastException whose message includes the enum type name and
                // the value.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + titleSettingType.GetType() + "." + titleSettingType);
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto, so ToDto followed by FromDto returns the original TextLib or Label
        /// value.
        /// </summary>
        public static TitleSettingType FromDto(this TitleSettingTypeDto titleSettingTypeDto)
        {
            switch (titleSettingTypeDto)
            {
                case TitleSettingTypeDto.TextLib:
                    {
                        return TitleSettingType.TextLib;
                    }

                case TitleSettingTypeDto.Label:
                    {
                        return TitleSettingType.Label;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + titleSettingTypeDto.GetType() + "." + titleSettingTypeDto);
                    }
            }
        }
    }
}
