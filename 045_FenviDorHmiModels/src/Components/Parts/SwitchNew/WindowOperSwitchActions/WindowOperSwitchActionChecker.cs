/*
 * Validates a window-operation switch action during rule checking. Only the Popup, Close and
 * Switch function types are checked; any other type passes with no result. An unset window reports
 * an error and stops. A window the window service does not know also reports an error, but it is
 * still recorded in the build cache just like a valid one.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.DAL;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions
{
    public class WindowOperSwitchActionChecker : IChecker
    {
        private readonly IWindowOperSwitchActionData _model;

        public WindowOperSwitchActionChecker([NotNull] IWindowOperSwitchActionData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            switch (_model.FuncType)
            {
                case SwitchWindowFuncType.Popup:
                case SwitchWindowFuncType.Close:
                case SwitchWindowFuncType.Switch:
                {
                    // Guid.Empty means no window was chosen. Returning here skips the build-cache
                    // insert below, so an unchosen window is never recorded.
                    if (_model.Window == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse(
                                "${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorTabItem.PleaseChooseAWindow}"),
                            parentLocation.AppendNew(SwitchSettingsLocationTable.WindowId));
                        return;
                    }
                    else if (!ruleContext.Services.WindowService.Exists(_model.Window))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:TableDrawing_ReselectWindow}"),
                        parentLocation.AppendNew(SwitchSettingsLocationTable.WindowId));
                    }

                    // Records the current window and the target window, both as Guid strings, as a
                    // pair in the build cache.
                    BuildCacheDAL.InsertBuildCacheWindowSwitch(ruleContext.CurrentWindow.ToString(), _model.Window.ToString());

                    break;
                }
            }
        }
    }
}
