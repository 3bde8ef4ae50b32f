using System;

namespace FenviDor.Hmi.Configurations.GlobalConfig
{
    /// <summary>
    /// Converts the project's font library between the editor enum and its stored form; Default and HBATANG in both
    /// directions.
    /// </summary>
    public static class FontLibTypeExtension
    {
        public static FontLibTypeDto ToDto(this FontLibType fontLibType)
        {
            switch (fontLibType)
            {
                case FontLibType.Default:
                    return FontLibTypeDto.Default;
                case FontLibType.HBATANG:
                    return FontLibTypeDto.HBATANG;
                default:
                    throw new InvalidCastException("unknown type:" + fontLibType.GetType() + "." + fontLibType);
            }
        }

        public static FontLibType FromDto(this FontLibTypeDto fontLibTypeDto)
        {
            switch (fontLibTypeDto)
            {
                case FontLibTypeDto.Default:
                    return FontLibType.Default;
                case FontLibTypeDto.HBATANG:
                    return FontLibType.HBATANG;
                default:
                    throw new InvalidCastException("unknown type:" + fontLibTypeDto.GetType() + "." + fontLibTypeDto);
            }
        }
    }
}
