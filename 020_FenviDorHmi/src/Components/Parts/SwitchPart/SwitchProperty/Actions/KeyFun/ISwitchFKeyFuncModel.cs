/*
 * Function-key action settings: the function type, the keyboard function, a Key string and a macro
 * Guid.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun
{
    public interface ISwitchFKeyFuncModel
    {
        SwitchFunctionType Function { get; }

        SwitchKeyboardFuncType KeyboardFuncType { get; }

        string Key { get; }

        Guid MacroSetting { get; }
    }
}
