/*
 * Converts macro kinds, common or sub, between MacroType and MacroTypeDto by name in both
 * directions.
 */
using FenviDor.Macro;

namespace FenviDor.Hmi.Macro
{
    public static class MacroTypeExtension
    {
        public static MacroTypeDto ToDto(this MacroType macroType)
        {
            switch (macroType)
            {
                case MacroType.CommonMacro:
                    return MacroTypeDto.CommonMacro;
                case MacroType.SubMacro:
                    return MacroTypeDto.SubMacro;
                default:
                    // Any value other than the two named kinds, such as a cast integer, is
                    // rejected here with the enum type and value in the message.
                    throw new System.ComponentModel.InvalidEnumArgumentException("Invalid enum type:" + macroType.GetType() + "." + macroType);
            }
        }

        public static MacroType FromDto(this MacroTypeDto macroTypeDto)
        {
            switch (macroTypeDto)
            {
                case MacroTypeDto.CommonMacro:
                    return MacroType.CommonMacro;
                case MacroTypeDto.SubMacro:
                    return MacroType.SubMacro;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("Invalid enum type:" + macroTypeDto.GetType() + "." + macroTypeDto);
            }
        }
    }
}
