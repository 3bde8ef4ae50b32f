/*
 * Read-only keyboard function of a function-key switch action: a SwitchKeyboardFuncType plus a Key
 * string.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions
{
    public interface IKeyboardFuncActionData
    {
        #region Properties

        SwitchKeyboardFuncType KeyboardFuncType { get; }

        string Key { get; }

        #endregion
    }
}
