/*
 * Kinds of value a macro argument can take, each with a resource key for its display text. The
 * numbers are explicit and start at 1, so stored values keep their meaning even if members are
 * reordered. ConstOrVariable has an empty key, while Variable uses the ConstOrVariable key.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Macro
{
    public enum ValueStyle
    {
        [ResourceKey("FenviDor.Macro.ValueStyle.Address")]
        Address = 1,

        [ResourceKey("")]
        ConstOrVariable = 2,

        [ResourceKey("FenviDor.Macro.ValueStyle.ConstOrVariable")]
        Variable = 3,

        [ResourceKey("FenviDor.Macro.ValueStyle.Const")]
        Const = 4,

        [ResourceKey("FenviDor.Macro.ValueStyle.Macro")]
        Macro = 5,

        [ResourceKey("FenviDor.Macro.ValueStyle.MacroAddress")]
        MacroAddress = 6,

        [ResourceKey("FenviDor.Macro.ValueStyle.ConstAndMacroAddress")]
        ConstAndMacroAddress = 7,

        [ResourceKey("FenviDor.Macro.ValueStyle.List")]
        List = 8,

        [ResourceKey("FenviDor.Macro.ValueStyle.Code")]
        Code = 9,

        [ResourceKey("FenviDor.Macro.ValueStyle.DecimalConst")]
        DecimalConst = 10,

        [ResourceKey("FenviDor.Macro.ValueStyle.MacroName")]
        MacroName = 11
    }
}
