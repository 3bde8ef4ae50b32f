/*
 * Maps the switch tag's text source type to the shared TextUsingTypeDto.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.SwitchPart
{
    public static class TagTextSourceUsingTypeDtoExtention
    {
        public static TextUsingTypeDto ToTextUsingTypeDto(this TagTextSourceUsingTypeDto tagTextSourceUsingTypeDto)
        {
            // Tag, None and TextLib map one to one. Any other value, such as an undefined number
            // cast to the enum, throws InvalidCastException naming the enum type and the value.
            // TagPropertyInfoDto.ToTag calls this, so such a value stops that conversion.
            switch (tagTextSourceUsingTypeDto)
            {
                case TagTextSourceUsingTypeDto.Tag:
                    return TextUsingTypeDto.Tag;
                case TagTextSourceUsingTypeDto.None:
                    return TextUsingTypeDto.None;
                case TagTextSourceUsingTypeDto.TextLib:
                    return TextUsingTypeDto.TextLib;
                default:
                    throw new InvalidCastException("unknown type:" + tagTextSourceUsingTypeDto.GetType() + "." + tagTextSourceUsingTypeDto);
            }
        }
    }
}
