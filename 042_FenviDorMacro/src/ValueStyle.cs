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
        Macro = 5
    }
}
