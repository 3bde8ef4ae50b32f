/*
 * Checks the macro and window references of an alert-and-event action model and adds each problem
 * to the rule context as an error under the given parent location. Three independent checks run in
 * order: macro, popup window and email attachment window. Each check runs only when its flags are
 * on. For each reference, an empty Guid gives the "cannot be empty" message; otherwise existence
 * is looked up through the context's services. So one call reports at most one error per reference
 * and at most three in all.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventActionChecker : Rule.IChecker
    {
        private readonly IAlertAndEventActionModel _model;

        public AlertAndEventActionChecker([NotNull] IAlertAndEventActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are required, and a null throws before anything is checked or reported.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The macro is checked only when IsMacro is set. The location manager accepts the
            // MacroID frame under the same condition, so the error location stays resolvable.
            if (_model.IsMacro)
            {
                if (_model.MacroID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(MacroCannotBeEmpty, parentLocation.AppendNew(AlertAndEventConfigLocationTable.MacroID));
                }
                else
                {
                    // The existence lookup is skipped for an empty Guid, so an unset macro gives
                    // only the empty-value error and never both.
                    if (!ruleContext.Services.MacroService.Exists(_model.MacroID))
                    {
                        ruleContext.AddErrorResult(MacroNotExsit, parentLocation.AppendNew(AlertAndEventConfigLocationTable.MacroID));
                    }
                }
            }

            if (_model.IsPopupWindow)
            {
                if (_model.WindowId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(WindowCannotBeEmpty, parentLocation.AppendNew(AlertAndEventConfigLocationTable.WindowId));
                }
                else
                {
                    // Only public windows are searched, so a Guid of a window of any other type is
                    // reported as not existing.
                    if (!ruleContext.Services.WindowService.Exists(WindowType.Public, _model.WindowId))
                    {
                        ruleContext.AddErrorResult(WindowNotExsit, parentLocation.AppendNew(AlertAndEventConfigLocationTable.WindowId));
                    }
                }
            }

            // Both email and window-as-attachment must be on; this is the same condition the
            // location manager uses for the AttachWindowId frame.
            if (_model.IsTriggerEmail && _model.UseWindowAsAttachment)
            {
                if (_model.AttachWindowId == Guid.Empty)
                {
                    // The popup-window messages are reused here. The two window errors differ only
                    // in the frame appended to the location.
                    ruleContext.AddErrorResult(WindowCannotBeEmpty, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AttachWindowId));
                }
                else
                {
                    if (!ruleContext.Services.WindowService.Exists(WindowType.Public, _model.AttachWindowId))
                    {
                        ruleContext.AddErrorResult(WindowNotExsit, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AttachWindowId));
                    }
                }
            }
        }

        /// <summary>
        /// Each message property calls StringParser.Parse on a ${res:...} key every time it is
        /// read, so the text reflects the resources loaded at that moment.
        /// </summary>
        public static string MacroCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.AlertAndEventAction_MacroWarning}");
            }
        }

        public static string MacroNotExsit
        {
            get
            {
                return StringParser.Parse("${res:引用的宏不存在。}");
            }
        }

        public static string WindowCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.WindowIDNull}");
            }
        }

        public static string WindowNotExsit
        {
            get
            {
                return StringParser.Parse("${res:引用的窗口不存在}");
            }
        }
    }
}
