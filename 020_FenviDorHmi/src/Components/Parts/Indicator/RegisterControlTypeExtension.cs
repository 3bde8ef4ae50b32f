/*
 * Converts register control kinds between the HMI enum and the DTO enum in
 * FenviDor.Components.Parts.SwitchPart. ToDto and FromDto each hold one switch over the same six
 * names: BitRegister, WordRegister, MultiBitCombine, RecipeIndex, NoUse and BitString. Each name
 * is paired with its namesake, so a round trip returns the starting value. Mapping by name keeps
 * the conversion correct even if the two enums number their members differently.
 */
namespace FenviDor.Hmi.Components.Parts.Indicator
{
    using System;

    /// <summary>
    /// 类型 RegisterControlTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class RegisterControlTypeExtension
    {
        /// <summary>
        /// 将 <see cref="RegisterControlType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto ToDto(this RegisterControlType registerControlType)
        {
            // NoUse is a real member with its own case, so it converts like any other value. Only
            // values outside the six names reach default.
            switch (registerControlType)
            {
                case RegisterControlType.BitRegister:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.BitRegister;
                case RegisterControlType.WordRegister:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.WordRegister;
                case RegisterControlType.MultiBitCombine:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.MultiBitCombine;
                case RegisterControlType.RecipeIndex:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.RecipeIndex;
                case RegisterControlType.NoUse:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.NoUse;
                case RegisterControlType.BitString:
                    return FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.BitString;
                // This throws InvalidCastException instead of returning a fallback, so callers see
                // an unmapped value at conversion time. The message carries the enum's full type
                // name and the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + registerControlType.GetType() + "." + registerControlType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType FromDto(this FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto registerControlTypeDto)
        {
            // This is the reverse of ToDto with the same six cases. When a member is added to
            // either enum, both switches need the new case, because the compiler does not check
            // that an enum switch is complete.
            switch (registerControlTypeDto)
            {
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.BitRegister:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.BitRegister;
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.WordRegister:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.WordRegister;
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.MultiBitCombine:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.MultiBitCombine;
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.RecipeIndex:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.RecipeIndex;
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.NoUse:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.NoUse;
                case FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.BitString:
                    return FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.BitString;
                default:
                    throw new System.InvalidCastException("unknown type:" + registerControlTypeDto.GetType() + "." + registerControlTypeDto.ToString());
            }
        }
    }
}
