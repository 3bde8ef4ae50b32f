using FenviDor.Models.HMI;

namespace FenviDor.Hmi.FormulaLibrary
{
    /// <summary>
    /// Maps the register type of a recipe address to its stored form by name. Any other value throws
    /// InvalidCastException.
    /// </summary>
    public static class FormulaRegisterTypeExtension
    {
        public static FormulaRegisterTypeDto ToDto(this FormulaRegisterType formulaRegisterType)
        {
            switch (formulaRegisterType)
            {
                case FormulaRegisterType.Word:
                    return FormulaRegisterTypeDto.Word;
                case FormulaRegisterType.Bit:
                    return FormulaRegisterTypeDto.Bit;
                case FormulaRegisterType.Index:
                    return FormulaRegisterTypeDto.Index;
                case FormulaRegisterType.WordIndex:
                    return FormulaRegisterTypeDto.WordIndex;
                case FormulaRegisterType.BitIndex:
                    return FormulaRegisterTypeDto.BitIndex;
                case FormulaRegisterType.FormulaData:
                    return FormulaRegisterTypeDto.FormulaData;
                case FormulaRegisterType.System:
                    return FormulaRegisterTypeDto.System;
                case FormulaRegisterType.AdditionalSystem:
                    return FormulaRegisterTypeDto.AdditionalSystem;
                default:
                    throw new System.InvalidCastException("unknown type:" + formulaRegisterType.GetType() + "." + formulaRegisterType);
            }
        }

        public static FormulaRegisterType FromDto(this FormulaRegisterTypeDto formulaRegisterTypeDto)
        {
            switch (formulaRegisterTypeDto)
            {
                case FormulaRegisterTypeDto.Word:
                    return FormulaRegisterType.Word;
                case FormulaRegisterTypeDto.Bit:
                    return FormulaRegisterType.Bit;
                case FormulaRegisterTypeDto.Index:
                    return FormulaRegisterType.Index;
                case FormulaRegisterTypeDto.WordIndex:
                    return FormulaRegisterType.WordIndex;
                case FormulaRegisterTypeDto.BitIndex:
                    return FormulaRegisterType.BitIndex;
                case FormulaRegisterTypeDto.FormulaData:
                    return FormulaRegisterType.FormulaData;
                case FormulaRegisterTypeDto.System:
                    return FormulaRegisterType.System;
                case FormulaRegisterTypeDto.AdditionalSystem:
                    return FormulaRegisterType.AdditionalSystem;
                default:
                    throw new System.InvalidCastException("unknown type:" + formulaRegisterTypeDto.GetType() + "." + formulaRegisterTypeDto);
            }
        }
    }
}
