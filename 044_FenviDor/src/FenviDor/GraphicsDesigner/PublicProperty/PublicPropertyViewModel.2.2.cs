/*
 * Validates a property-editing dialog's model and keeps the OK button state, an inline error
 * message and some enabled flags in step with it. Changes in the model or its children raise a
 * change notice for IsOkEnabled, whose getter reruns the validation and republishes ErrorMessage
 * and ErrorVisible as a side effect. Model property changes also clamp typed position and size
 * text to ranges and mirror two model switches into FontIsEnabled and DisCondEnabled. The
 * validation checks the font style first, then checks the display condition only when it is in use
 * and combined by Or.
 */
#pragma warning disable 1591

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using Csla.Core;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using FenviDor.View;
    using FenviDor.Hmi.ConditionControl;
    using ContinuousLinq;
    using ICSharpCode.SharpDevelop;

    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Child edits can change whether the dialog is valid, so only the OK state is re-queried.
        /// </summary>
        private void OnChildChanged(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Does the same as OnChildChanged; the two handlers differ only in name.
        /// </summary>
        private void OnChildChangedRefresh(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Holds resource text set by ComputeIsOkEnabled; the setter raises no notice, so callers
        /// raise it themselves.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessageText; }
            set { errorMessageText = value; }
        }

        /// <summary>
        /// Holds a Visibility name as text, "Collapsed" or "Visible", rather than the enum value.
        /// </summary>
        public string ErrorVisible
        {
            get { return errorVisibilityText; }
            set { errorVisibilityText = value; }
        }

        /// <summary>
        /// Each read reruns the full validation, including its error-message side effects.
        /// </summary>
        public bool IsOkEnabled
        {
            get { return ComputeIsOkEnabled(); }
        }

        private bool ComputeIsOkEnabled()
        {
            // Clears the error first so a passing check leaves no stale message; the notices let a
            // bound view hide it before any failure shows it again.
            ErrorMessage = "";
            ErrorVisible = Visibility.Collapsed.ToString();
            NotifyOfPropertyChange(() => ErrorMessage);
            NotifyOfPropertyChange(() => ErrorVisible);
            // The font style is checked only when both font switches are on; an empty name and a
            // name missing from the current project's font style library each fail with their own
            // message.
            if ((Model.UseModifyFont) && (Model.UseFontStyle))
            {
                if (string.IsNullOrEmpty(Model.FontStyleName))
                {
                    ErrorMessage = SD.StringParser.Parse("${res:FontStyle_FontStyleEmpty}");
                    ErrorVisible = Visibility.Visible.ToString();
                    NotifyOfPropertyChange(() => ErrorMessage);
                    NotifyOfPropertyChange(() => ErrorVisible);
                    return false;
                }
                if (!SD.ProjectService.CurrentProject.Services.FontStyleLibraryService.IsFontStyleExists(Model.FontStyleName))
                {
                    ErrorMessage = SD.StringParser.Parse("${res:FontStyleLib_FontStyleNameNotExsit}");
                    ErrorVisible = Visibility.Visible.ToString();
                    NotifyOfPropertyChange(() => ErrorMessage);
                    NotifyOfPropertyChange(() => ErrorVisible);
                    return false;
                }
            }
            // Display-condition failures below return false without setting any error message.
            if (!(Model.UseDisplayCondition))
            {
                return true;
            }
            var conditionControl = Model.Settings.ConditionControl;
            // Only an Or combination is inspected; any other effective type passes without further
            // checks.
            if (conditionControl.EffectiveType != EffectiveType.Or)
            {
                return true;
            }
            var condition = conditionControl.EffectiveCondition;
            if (condition == null)
            {
                return false;
            }
            // At least one of the three condition kinds must be selected, and every selected kind
            // must then have its data.
            if (!condition.IsUserLevel && !condition.IsUserPermission && !condition.IsLogicControl)
            {
                return false;
            }
            if (condition.IsUserLevel)
            {
                if (condition.UserLevelConditionData == null)
                {
                    return false;
                }
                int? permissionLevel = ((FenviDor.Hmi.Models.Components.Common.ConditionControl.UserLevelConditionData)condition.UserLevelConditionData).MinLevel;
                int minPermissionLevel = 0;
                // A null MinLevel compares false here and passes; only a negative level fails,
                // e.g. -1 returns false and 0 returns true.
                if (permissionLevel < minPermissionLevel)
                {
                    return false;
                }
            }
            if (condition.IsUserPermission)
            {
                if (condition.UserPermissionConditionData == null)
                {
                    return false;
                }
                int? permissionId = ((FenviDor.Hmi.Models.Components.Common.ConditionControl.UserPermissionConditionData)condition.UserPermissionConditionData).PermissionId;
                // The same lifted comparison applies: a null PermissionId passes and a negative
                // one fails.
                if ((permissionId < 0))
                {
                    return false;
                }
            }
            if (condition.IsLogicControl)
            {
                if (condition.LogicControlCondition == null)
                {
                    return false;
                }
                // A logic-control condition needs at least one item to be valid.
                if (condition.LogicControlCondition.Items.Count <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every model change re-evaluates the OK state before any property-specific handling.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (e.PropertyName == "UseDisplayCondition")
            {
                DisCondEnabled = Model.UseDisplayCondition;
            }
            else if (e.PropertyName == "PositionX")
            {
                // Empty text is left as typed so the user can clear the field.
                if (Model.PositionX.IsNullOrEmpty())
                {
                    return;
                }
                var x = 0d;
                // Text that is not a number is wiped, e.g. "12a" becomes "", while "3000" becomes
                // "2048" and "-10" becomes "-7". If the model raises a change for the rewritten
                // value, this handler runs again and the new text passes the checks.
                if (!Double.TryParse((string)Model.PositionX, out x))
                {
                    Model.PositionX = "";
                    return;

                }
                if (x > 2048)
                {
                    Model.PositionX = "2048";
                    return;
                }

                if (x < -7)
                {

                    Model.PositionX = "-7";
                    return;
                }
            }
            else if (e.PropertyName == "PositionY")
            {
                // Y uses the same rules and bounds as X.
                if (Model.PositionY.IsNullOrEmpty())
                {
                    return;
                }
                var y = 0d;
                if (!Double.TryParse((string)Model.PositionY, out y))
                {
                    Model.PositionY = "";
                    return;

                }
                if (y > 2048)
                {
                    Model.PositionY = "2048";
                    return;
                }

                if (y < -7)
                {
                    Model.PositionY = "-7";
                    return;
                }
            }
            else if (e.PropertyName == "PositionWidth")
            {
                if (Model.PositionWidth.IsNullOrEmpty())
                {
                    return;
                }
                var ww = 0d;
                if (!Double.TryParse((string)Model.PositionWidth, out ww))
                {
                    Model.PositionWidth = "";
                    return;

                }
                // Width and height are clamped to the DmodelMin and DmodelMax bounds rather than
                // fixed numbers, and the bound is written back as its ToString text.
                if (ww > DmodelMaxWidth)
                {
                    Model.PositionWidth = DmodelMaxWidth.ToString();
                    return;
                }

                if (ww < DmodelMinWidth)
                {
                    Model.PositionWidth = DmodelMinWidth.ToString();
                    return;
                }
            }
            else if (e.PropertyName == "PositionHeight")
            {
                if (Model.PositionHeight.IsNullOrEmpty())
                {
                    return;
                }        
                var hh = 0d;
                if (!Double.TryParse((string)Model.PositionHeight, out hh))
                {
                    Model.PositionHeight = "";
                    return;

                }
                if (hh > DmodelMaxHeight)
                {
                    Model.PositionHeight = DmodelMaxHeight.ToString();
                    return;
                }

                if (hh < DmodelMinHeight)
                {
                    Model.PositionHeight = DmodelMinHeight.ToString();
                    return;
                }

            }
            else if (e.PropertyName == "UseModifyFont")
            {
                // Mirrors the model switch so the bound font controls enable or disable with it.
                FontIsEnabled = Model.UseModifyFont;
            }
        }

        public bool FontIsEnabled
        {
            get { return fontEnabledFlag; }
            set
            {
                // Notifies only on a real change, so setting the same value raises nothing.
                if (value != fontEnabledFlag)
                {
                    fontEnabledFlag = value;
                    NotifyOfPropertyChange(() => FontIsEnabled);
                }
            }
        }

        public bool DisCondEnabled
        {
            get { return disCondEnabledFlag; }
            set
            {
                if (value != disCondEnabledFlag)
                {
                    disCondEnabledFlag = value;
                    NotifyOfPropertyChange(() => DisCondEnabled);
                }
            }
        }

        public ReadOnlyContinuousCollection<string> FontStyleNames
        {
            get { return fontNames; }
            set
            {
                // Assigning the same collection instance does nothing; a different instance
                // replaces the bound list and notifies.
                if (ReferenceEquals(value, fontNames))
                {
                    return;
                }

                fontNames = value;
                NotifyOfPropertyChange(() => FontStyleNames);
            }
        }
    }
}
#pragma warning restore 1591
