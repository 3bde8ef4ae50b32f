/*
 * Whether a value is a constant or a variable, each with a display resource key.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Macro
{
    public enum ConstOrVariable
    {
        [ResourceKey("ConstOrVariable.Const")]
        Const,

        [ResourceKey("ConstOrVariable.Variable")]
        Variable
    }
}
