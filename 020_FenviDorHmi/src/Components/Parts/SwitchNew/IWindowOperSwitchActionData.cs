/*
 * Window switch action: extends ISwitchAction with a SwitchWindowFuncType and the Guid of a
 * window.
 */
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IWindowOperSwitchActionData : ISwitchAction
    {
        SwitchWindowFuncType FuncType { get; }

        Guid Window { get; }
    }
}
