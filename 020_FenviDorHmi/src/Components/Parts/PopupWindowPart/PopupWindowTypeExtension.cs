/*
 * Converts PopupWindowType to PopupWindowTypeDto and back for BitTrigger and WordSetting, matching
 * each by name so that each method reverses the other.
 */
using System;
using FenviDor.Components.Parts.PopupWindowPart;

namespace FenviDor.Hmi.Components.Parts.PopupWindowPart
{
    public static class PopupWindowTypeExtension
    {
        public static PopupWindowTypeDto ToDto(this PopupWindowType popupWindowType)
        {
            switch (popupWindowType)
            {
                case PopupWindowType.BitTrigger:
                    return PopupWindowTypeDto.BitTrigger;

                case PopupWindowType.WordSetting:
                    return PopupWindowTypeDto.WordSetting;
                default:
                    // A value other than the two listed throws InvalidCastException rather than
                    // choosing either popup kind. A new member needs cases in both ToDto and
                    // FromDto.
                    throw new InvalidCastException("unknown type:" + popupWindowType.GetType()
                        + "." + popupWindowType);
            }
        }

        public static PopupWindowType FromDto(this PopupWindowTypeDto popupWindowTypeDto)
        {
            switch (popupWindowTypeDto)
            {

                case PopupWindowTypeDto.BitTrigger:
                    return PopupWindowType.BitTrigger;

                case PopupWindowTypeDto.WordSetting:
                    return PopupWindowType.WordSetting;
                default:
                    // The same rule holds for DTO values: nothing outside the two cases converts.
                    throw new InvalidCastException("unknown type:" + popupWindowTypeDto.GetType()
                        + "." + popupWindowTypeDto);
            }
        }
    }
}
