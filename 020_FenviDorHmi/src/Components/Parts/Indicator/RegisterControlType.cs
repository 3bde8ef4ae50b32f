using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.Indicator {
    /// <summary>
    /// RecipeIndex has no matching sub-model in IIndicatorRegisterControl. Its key also comes from
    /// a different resource group than the other members.
    /// </summary>
    public enum RegisterControlType {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.RegisterControlType.BitRegister")]
        BitRegister,
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.RegisterControlType.WordRegister")]
        WordRegister,
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.RegisterControlType.MultiBitCombine")]
        MultiBitCombine,
        [ResourceKey("FenviDor.Models.HMI.DataTypeItem_Use_Recipe_Index")]
        RecipeIndex,
        // Read by 018's indicator states (NoUse keeps a state in bit mode; BitString names a bit of a register).
        NoUse,
        BitString
    }
}
