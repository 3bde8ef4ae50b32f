/*
 * Validates one HMI window and records each problem on the rule context, with the Location path of
 * the offending setting. Check builds the window's frame and runs CheckProperties first, then a
 * checker from the factory for each graphic. CheckProperties checks references to cascaded
 * windows, the security levels and, for popups with a title bar, the title settings. It then
 * delegates the background, actions, timer list and data transmission list to their own checkers.
 * The frame sequences appended here are the ones WindowLocationManager accepts, so a reported
 * error can be navigated to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// Rule checker for one window; it reports problems through the rule context and does not
    /// change the model.
    /// </summary>
    public class WindowChecker : IChecker
    {
        private readonly IHmiWindowModel _model;

        private readonly ICheckerFactory _checkerFactory;

        /// <summary>
        /// Both arguments are required; a null model or a null factory throws
        /// ArgumentNullException.
        /// </summary>
        public WindowChecker([NotNull] IHmiWindowModel model, [NotNull] ICheckerFactory checkerFactory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (checkerFactory == null)
            {
                throw new ArgumentNullException("checkerFactory");
            }

            _model = model;
            _checkerFactory = checkerFactory;
        }

        #region IChecker 成员

        /// <summary>
        /// A null ruleContext or null parentLocation throws ArgumentNullException. Results go to
        /// the context, in order: window properties first, then graphics in model order.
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

            var hmiWindowLocation =
                parentLocation.AppendNew(HmiWindowHelper.GetLocationFrame(_model));


            CheckProperties(ruleContext, hmiWindowLocation);


            var actionWindowLocation = hmiWindowLocation.AppendNew(WindowLocationTable.Graphics);
            // Component models get their own frame under Graphics; other graphics are checked at
            // the Graphics frame itself.
            foreach (var textComponent in _model.Graphics)
            {
                if (textComponent is IComponentModel)
                {
                    var component = textComponent as IComponentModel;

                    _checkerFactory.Create(textComponent).Check(ruleContext,
                                                                actionWindowLocation.AppendNew(
                                                                    component.GetLocationFrame()));
                }
                else
                {
                    _checkerFactory.Create(textComponent).Check(ruleContext, actionWindowLocation);
                }
            }
        }

        /// <summary>
        /// Each error location is the Properties frame, a tab frame and, for normal settings, a
        /// field frame. For example, a missing top window is reported at
        /// Window/Properties/Normal/TopCascadedWindow.
        /// </summary>
        private void CheckProperties(IRuleContext ruleContext, Location parentLocation)
        {
            var properityLocation = parentLocation.AppendNew(WindowLocationTable.Properites);
            var normalLocation = properityLocation.AppendNew(WindowLocationTable.ProperitesTable.Normal);
            // An empty cascaded-window reference means none is set and is not checked; a non-empty
            // one must name a window that the rule context's window service knows.
            if (_model.BottomCascadedWindow.IsEmpty() == false)
            {
                if (!ruleContext.Services.WindowService.Exists(_model.BottomCascadedWindow))
                {
                    ruleContext.AddErrorResult(GetBottomWindowNotExsistMessage(),
                                               normalLocation.AppendNew(WindowLocationTable.ProperitesTable.NormalTable.BottomCascadedWindow));
                }
            }

            if (_model.MiddleCascadedWindow.IsEmpty() == false)
            {
                if (!ruleContext.Services.WindowService.Exists(_model.MiddleCascadedWindow))
                {
                    ruleContext.AddErrorResult(GetMiddleWindowNotExsistMessage(),
                                               normalLocation.AppendNew(WindowLocationTable.ProperitesTable.NormalTable.MiddleCascadedWindow));
                }
            }

            if (_model.TopCascadedWindow.IsEmpty() == false)
            {
                if (!ruleContext.Services.WindowService.Exists(_model.TopCascadedWindow))
                {
                    ruleContext.AddErrorResult(GetTopWindowNotExsistMessage(),
                                               normalLocation.AppendNew(WindowLocationTable.ProperitesTable.NormalTable.TopCascadedWindow));
                }
            }
            // A negative level is reported as invalid without a lookup. Zero and above must exist
            // in the current project's user level service, which comes from the global HmiServices
            // and not from the rule context.
            if (_model.SecurityLevel < 0)
            {
                ruleContext.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelMessage(),
                                           normalLocation.AppendNew(WindowLocationTable.ProperitesTable.NormalTable.SecurityLevel));
            }
            else
            {
                if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(_model.SecurityLevel))
                {
                    ruleContext.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelExistsMessage(),
                                               normalLocation.AppendNew(WindowLocationTable.ProperitesTable.NormalTable.SecurityLevel));
                }
            }
            // The new level is validated only when switching is enabled, using the same two checks
            // and messages as SecurityLevel.
            if (_model.SwitchSecurityLevel)
            {
                if (_model.NewSecurityLevel < 0)
                {
                    ruleContext.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelMessage(),
                                               normalLocation.AppendNew(
                                                   WindowLocationTable.ProperitesTable.NormalTable.NewSecurityLevel));
                }
                else
                {
                    if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(_model.NewSecurityLevel))
                    {
                        ruleContext.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelExistsMessage(),
                                                   normalLocation.AppendNew(
                                                       WindowLocationTable.ProperitesTable.NormalTable.NewSecurityLevel));
                    }
                }
            }
            // Title settings are checked only for a popup window that shows a title bar, the same
            // condition under which WindowLocationManager accepts their location.
            if (_model.ShowTitleBar && _model.IsPopup)
            {
                new TitleSettingChecker(_model.TitleSettingInfo).Check(ruleContext,
                                                                       normalLocation.AppendNew(
                                                                           WindowLocationTable.ProperitesTable.NormalTable.TitleSettingInfo));
            }
            // The background is always checked, under its own tab frame.
            new HMIWindowBackgroundChecker(_model.WindowBackground).Check(ruleContext,
                                                                          properityLocation.AppendNew(
                                                                              WindowLocationTable.ProperitesTable.TabBackground));

            List<IHMIWindowActionModel> actions=_model.Actions.ToList();
            Location actionTabItemLocation = properityLocation.AppendNew(WindowLocationTable.ProperitesTable.ActionAndFunction)
                .AppendNew(WindowLocationTable.ProperitesTable.ActionTable.Action);

            // Each action is checked under an index frame for its position in the snapshot,
            // matching the index frames FindAddress builds.
            foreach (var item in actions)
            {
                new HMIWindowActionChecker(item).Check(ruleContext,
                                                       actionTabItemLocation.AppendNew(
                                                           WindowLocationTable.GetIndexLocationFrame(actions.IndexOf(item))));
            }

            // Timer and data transmission checks run for every window, under their own tab frames.
            new TimerListChecker(_model.TimerList).Check(ruleContext,
                                                         properityLocation.AppendNew(
                                                             WindowLocationTable.ProperitesTable.TimerPart));
            new DataTransmissionListChecker(_model.DataTransmissionListInfo).Check(ruleContext,
                                                                                   properityLocation.AppendNew(
                                                                                       WindowLocationTable.ProperitesTable.DataTransmission));
        }

        /// <summary>
        /// Each message getter resolves one resource key through StringParser.Parse at call time.
        /// </summary>
        public static string GetBottomWindowNotExsistMessage()
        {
            return StringParser.Parse("${res:HMIWindow.BottomWindow.NotExsist}");
        }

        public static string GetMiddleWindowNotExsistMessage()
        {
            return StringParser.Parse("${res:HMIWindow.MiddleWindow.NotExsist}");
        }

        public static string GetTopWindowNotExsistMessage()
        {
            return StringParser.Parse("${res:HMIWindow.TopWindow.NotExsist}");
        }

        #endregion
    }
}
