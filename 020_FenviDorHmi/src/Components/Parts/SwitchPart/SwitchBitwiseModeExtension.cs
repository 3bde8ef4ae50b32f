/*
 * Maps SwitchBitwiseMode to SwitchBitwiseModeDto and back with one switch per direction, pairing
 * Add with Add and Subtract with Subtract by name. No state is shared, so the two methods can be
 * called in any order.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchBitwiseModeExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto ToDto(this SwitchBitwiseMode switchBitwiseMode)
        {
            switch (switchBitwiseMode)
            {
            case SwitchBitwiseMode.Add:
                return FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto.Add;
            case SwitchBitwiseMode.Subtract:
                return FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto.Subtract;
            }
            // Any value other than Add or Subtract lands here and throws InvalidCastException;
            // there is no fallback mode.
            throw new System.InvalidCastException("unknown type:" + switchBitwiseMode.GetType()?.ToString() + "." + switchBitwiseMode.ToString());
        }
        static public SwitchBitwiseMode FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto switchBitwiseModeDto)
        {
            switch (switchBitwiseModeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto.Add:
                return SwitchBitwiseMode.Add;
            case FenviDor.Components.Parts.SwitchPart.SwitchBitwiseModeDto.Subtract:
                return SwitchBitwiseMode.Subtract;
            }
            // Mirrors ToDto: a Dto value other than the two named ones throws rather than
            // defaulting.
            throw new System.InvalidCastException("unknown type:" + switchBitwiseModeDto.GetType()?.ToString() + "." + switchBitwiseModeDto.ToString());
        }
    }
}
