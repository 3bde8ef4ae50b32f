/*
 * Converts SwitchDataTransferRegisterCountType to its Dto enum and back for the two members
 * Variable and Const, matched by name in one switch per direction. Converting either member there
 * and back returns it unchanged, and the methods share nothing, so they can be used separately.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchDataTransferRegisterCountTypeExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto ToDto(this SwitchDataTransferRegisterCountType switchDataTransferRegisterCountType)
        {
            switch (switchDataTransferRegisterCountType)
            {
            case SwitchDataTransferRegisterCountType.Variable:
                return FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto.Variable;
            case SwitchDataTransferRegisterCountType.Const:
                return FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto.Const;
            }
            // Reached only when the value equals neither Variable nor Const; the thrown message
            // carries the enum type name and the value's text.
            throw new System.InvalidCastException("unknown type:" + switchDataTransferRegisterCountType.GetType()?.ToString() + "." + switchDataTransferRegisterCountType.ToString());
        }
        static public SwitchDataTransferRegisterCountType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto switchDataTransferRegisterCountTypeDto)
        {
            switch (switchDataTransferRegisterCountTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto.Variable:
                return SwitchDataTransferRegisterCountType.Variable;
            case FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountTypeDto.Const:
                return SwitchDataTransferRegisterCountType.Const;
            }
            // FromDto has no default case either, so an unlisted Dto value throws here instead of
            // picking a count type.
            throw new System.InvalidCastException("unknown type:" + switchDataTransferRegisterCountTypeDto.GetType()?.ToString() + "." + switchDataTransferRegisterCountTypeDto.ToString());
        }
    }
}
