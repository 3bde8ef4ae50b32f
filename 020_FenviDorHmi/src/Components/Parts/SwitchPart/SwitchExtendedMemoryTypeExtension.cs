/*
 * Converts SwitchExtendedMemoryType to SwitchExtendedMemoryTypeDto and back for USB1, USB2, SD and
 * None, choosing each result by member name. The two switches list the same four members, so each
 * one converted there and back comes out unchanged, and neither method depends on the other or on
 * any stored state.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchExtendedMemoryTypeExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto ToDto(this SwitchExtendedMemoryType switchExtendedMemoryType)
        {
            switch (switchExtendedMemoryType)
            {
            case SwitchExtendedMemoryType.USB1:
                return FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.USB1;
            case SwitchExtendedMemoryType.USB2:
                return FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.USB2;
            case SwitchExtendedMemoryType.SD:
                return FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.SD;
            // None is handled as an ordinary member, not as a fallback: values missing from these
            // four cases throw instead of becoming None.
            case SwitchExtendedMemoryType.None:
                return FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.None;
            }
            throw new System.InvalidCastException("unknown type:" + switchExtendedMemoryType.GetType()?.ToString() + "." + switchExtendedMemoryType.ToString());
        }
        static public SwitchExtendedMemoryType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto switchExtendedMemoryTypeDto)
        {
            switch (switchExtendedMemoryTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.USB1:
                return SwitchExtendedMemoryType.USB1;
            case FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.USB2:
                return SwitchExtendedMemoryType.USB2;
            case FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.SD:
                return SwitchExtendedMemoryType.SD;
            case FenviDor.Components.Parts.SwitchPart.SwitchExtendedMemoryTypeDto.None:
                return SwitchExtendedMemoryType.None;
            }
            // FromDto follows the same rule, so a Dto value outside USB1, USB2, SD and None raises
            // InvalidCastException rather than mapping to None.
            throw new System.InvalidCastException("unknown type:" + switchExtendedMemoryTypeDto.GetType()?.ToString() + "." + switchExtendedMemoryTypeDto.ToString());
        }
    }
}
