/*
 * Function-key switch action: extends ISwitchAction with a keyboard function and a macro function,
 * each held in its own data object.
 */
using FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IFunctionKeySwitchActionData : ISwitchAction
    {
        #region Properties
        IKeyboardFuncActionData KeyboardFunc { get; }
        IMacroFunActionData MacroFunc { get; }
        #endregion
    }
}
