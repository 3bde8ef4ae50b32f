using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun
{
    /// <summary>
    /// A switch's window action: switching to or popping up a window that is unset or that the
    /// project no longer has is an error at the window number; the other actions use no window.
    /// </summary>
    public class SwitchWindowFunChecker : IChecker
    {
        private readonly ISwitchWindowFuncModel _model;

        public SwitchWindowFunChecker([NotNull] ISwitchWindowFuncModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            if (_model.FuncType != SwitchWindowFuncType.Switch && _model.FuncType != SwitchWindowFuncType.Popup)
                return;

            if (_model.Window == Guid.Empty || !ruleContext.Services.WindowService.Exists(_model.Window))
            {
                ruleContext.AddErrorResult(
                    FenviDor.Services.Fs.StringParser.Parse(_model.FuncType == SwitchWindowFuncType.Switch
                        ? "${res:Switch.Window.SwitchWindowNotExist}"
                        : "${res:Switch.Window.PopupWindowNotExist}"),
                    parentLocation.AppendNew(SwitchWindowFunLocationTable.WindowNo));
            }
        }
    }
}
