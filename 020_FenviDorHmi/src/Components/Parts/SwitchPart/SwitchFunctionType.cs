/*
 * Function performed by a switch action. ISwitchAction, ISwitchActionListItemBaseModel and
 * ISwitchFKeyFuncModel each expose it. Bit is 0, the default value.
 */
using System;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchFunctionType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Bit")]
        Bit,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Word")]
        Word,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Window")]
        Window,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Keyboard")]
        Keyboard,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.DataTransfer")]
        DataTransfer,

        /// <summary>
        /// This ResourceKey uses a converter namespace prefix, unlike the other keyed members here.
        /// </summary>
        [ResourceKey("FenviDor.Components.Converter.SwitchFunctionTypeConverter.FormulaTransfer")]
        FormulaTransfer,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Macro")]
        Macro,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.System")]
        System,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Print")]
        Print,
        /// <summary>
        /// SystemKey, UserKey and LanguageKey carry no ResourceKey. Numbering continues from Print
        /// at 8, so SystemKey is 9 and LanguageKey is 11.
        /// </summary>
        SystemKey,
        UserKey,
        LanguageKey
    }
}
