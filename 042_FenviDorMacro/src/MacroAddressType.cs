/*
 * Address kinds a macro value may use: bit, word, or either one, each with a display resource key.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Macro
{
    public enum MacroAddressType
    {
        [ResourceKey("MacroAddressType.Bit")]
        Bit,

        [ResourceKey("MacroAddressType.Word")]
        Word,

        [ResourceKey("MacroAddressType.Any")]
        Any
    }
}
