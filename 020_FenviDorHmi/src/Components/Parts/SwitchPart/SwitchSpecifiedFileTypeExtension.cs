/*
 * Translates SwitchSpecifiedFileType into SwitchSpecifiedFileTypeDto and back for USB1, USB2, SD
 * and HMI, returning the same-named member in each direction. The numeric values of the two enums
 * play no part, and the methods are stateless, so they may be called in any order; converting a
 * listed member there and back yields the original.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchSpecifiedFileTypeExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto ToDto(this SwitchSpecifiedFileType switchSpecifiedFileType)
        {
            switch (switchSpecifiedFileType)
            {
            case SwitchSpecifiedFileType.USB1:
                return FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.USB1;
            case SwitchSpecifiedFileType.USB2:
                return FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.USB2;
            case SwitchSpecifiedFileType.SD:
                return FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.SD;
            // The switch has no case for an absent location; only USB1, USB2, SD and HMI convert,
            // and anything else throws.
            case SwitchSpecifiedFileType.HMI:
                return FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.HMI;
            }
            // Thrown for any value outside the four cases, with "unknown type:", the enum's
            // runtime type name, a dot and the value's text in the message.
            throw new System.InvalidCastException("unknown type:" + switchSpecifiedFileType.GetType()?.ToString() + "." + switchSpecifiedFileType.ToString());
        }
        static public SwitchSpecifiedFileType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto switchSpecifiedFileTypeDto)
        {
            switch (switchSpecifiedFileTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.USB1:
                return SwitchSpecifiedFileType.USB1;
            case FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.USB2:
                return SwitchSpecifiedFileType.USB2;
            case FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.SD:
                return SwitchSpecifiedFileType.SD;
            case FenviDor.Components.Parts.SwitchPart.SwitchSpecifiedFileTypeDto.HMI:
                return SwitchSpecifiedFileType.HMI;
            }
            throw new System.InvalidCastException("unknown type:" + switchSpecifiedFileTypeDto.GetType()?.ToString() + "." + switchSpecifiedFileTypeDto.ToString());
        }
    }
}
