/*
 * Holds the Guid of the macro set on a function-key switch action.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions
{
    public interface IMacroFunActionData
    {
        Guid Macro { get; }
    }
}
