/*
 * Validates the public property dialog and keeps its input within limits. IsOkEnabled has no
 * stored value: each read runs ValidateOkEnabled, which clears the error text and hides it, then
 * sets both again if a font check fails. Child-change and model-change handlers announce
 * IsOkEnabled so bindings read it again and validation reruns. OnModelPropertyChanged also copies
 * UseModifyFont and UseDisplayCondition into FontIsEnabled and DisCondEnabled. It also clamps the
 * position and size strings, writing the clamped text back into Model.
 */
using System;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Hmi;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.View;
using System.Windows;
using System.Linq;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Any child change can affect validity, so IsOkEnabled is raised and the binding rereads
        /// it, which reruns the whole validation.
        /// </summary>
        private void OnItemChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        private void OnItemChildChangedNotify(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }

        /// <summary>
        /// Holds the name of a Visibility value ("Visible" or "Collapsed") as a string in
        /// captionText. Like ErrorMessage, its setter raises no notification, so whoever sets it
        /// must call NotifyOfPropertyChange, as ValidateOkEnabled does.
        /// </summary>
        public string ErrorVisible
        {
            get
            {
                return captionText;
            }
            set
            {
                captionText = value;
            }
        }

        /// <summary>
        /// Each get reruns validation with its side effects: error fields are cleared or set and
        /// notifications are raised on every read.
        /// </summary>
        public bool IsOkEnabled
        {
            get
            {
                return ValidateOkEnabled();
            }
        }

        private bool ValidateOkEnabled()
        {
            // Resetting first stops an earlier message from staying after the input becomes valid.
            // Only the font checks set a message; the display-condition failures below return
            // false with the error hidden.
            ErrorMessage = "";
            ErrorVisible = Visibility.Collapsed.ToString();
            NotifyOfPropertyChange(() => ErrorMessage);
            NotifyOfPropertyChange(() => ErrorVisible);

            // The font style name is checked only when both flags are set. It must be non-empty
            // and must exist in the current project's font style library, and the empty check
            // comes first.
            if (Model.UseModifyFont && Model.UseFontStyle)
            {
                if (string.IsNullOrEmpty(Model.FontStyleName))
                {
                    ErrorMessage = ICSharpCode.SharpDevelop.SD.StringParser.Parse("${res:FontStyle_FontStyleEmpty}");
                    ErrorVisible = Visibility.Visible.ToString();
                    NotifyOfPropertyChange(() => ErrorMessage);
                    NotifyOfPropertyChange(() => ErrorVisible);
                    return false;
                }
                if (!FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.IsFontStyleExsist(Model.FontStyleName))
                {
                    ErrorMessage = ICSharpCode.SharpDevelop.SD.StringParser.Parse("${res:FontStyleLib_FontStyleNameNotExsit}");
                    ErrorVisible = Visibility.Visible.ToString();
                    NotifyOfPropertyChange(() => ErrorMessage);
                    NotifyOfPropertyChange(() => ErrorVisible);
                    return false;
                }
            }

            // Validity depends on the display condition only when it is in use and its effective
            // type is Condition; in every other case the dialog is valid.
            if (!Model.UseDisplayCondition)
            {
                return true;
            }

            var conditionControl = Model.Settings.ConditionControl;
            if (conditionControl.EffectiveType != EffectiveType.Condition)
            {
                return true;
            }

            var condition = conditionControl.EffectiveCondition;
            if (condition == null)
            {
                return false;
            }
            // At least one condition kind must be chosen, and each chosen kind is then checked on
            // its own.
            if (!condition.IsUserLevel && !condition.IsUserPermission && !condition.IsLogicControl)
            {
                return false;
            }

            // For user level, the sub-condition must exist and MinLevel must not be negative; zero
            // passes, -1 fails.
            if (condition.IsUserLevel)
            {
                if (condition.UserLevelCondition == null)
                {
                    return false;
                }
                if (condition.UserLevelCondition.MinLevel < 0)
                {
                    return false;
                }
            }

            // The same rule applies to PermissionId: a negative value fails and zero passes.
            if (condition.IsUserPermission)
            {
                if (condition.UserPermissionCondition == null)
                {
                    return false;
                }
                if (condition.UserPermissionCondition.PermissionId < 0)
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
                // A logic control condition needs at least one item; an empty list fails.
                if (condition.LogicControlCondition.LogicConditionItems.Count <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raised before the switch, so every property change reruns validation, whatever its
            // name.
            NotifyOfPropertyChange(() => IsOkEnabled);
            switch (e.PropertyName)
            {
                case nameof(Model.UseModifyFont):
                    FontIsEnabled = Model.UseModifyFont;
                    break;
                case nameof(Model.UseDisplayCondition):
                    DisCondEnabled = Model.UseDisplayCondition;
                    break;
                case nameof(Model.PositionX):
                    // Empty text is left untouched and only non-empty text is clamped. For
                    // example, "3000" becomes "2048", "-10" becomes "-7", "12.5" stays, and
                    // unparsable text such as "abc" becomes "". Parsing uses double.TryParse with
                    // the current culture.
                    if (string.IsNullOrEmpty(Model.PositionX))
                    {
                        break;
                    }
                    if (double.TryParse(Model.PositionX, out double i))
                    {
                        if (i < -7)
                        {
                            // If the model raises PropertyChanged for this write, the handler runs
                            // again with "-7", which is inside the range, so the recursion stops.
                            Model.PositionX = "-7";
                        }
                        else if (i > 2048)
                        {
                            Model.PositionX = "2048";
                        }
                    }
                    else
                    {
                        Model.PositionX = "";
                    }
                    break;
                case nameof(Model.PositionY):
                    // PositionY follows the same rules as PositionX, with the range -7 to 2048.
                    if (string.IsNullOrEmpty(Model.PositionY))
                    {
                        break;
                    }
                    if (double.TryParse(Model.PositionY, out double d))
                    {
                        if (d < -7)
                        {
                            Model.PositionY = "-7";
                        }
                        else if (d > 2048)
                        {
                            Model.PositionY = "2048";
                        }
                    }
                    else
                    {
                        Model.PositionY = "";
                    }
                    break;
                case nameof(Model.PositionWidth):
                    if (string.IsNullOrEmpty(Model.PositionWidth))
                    {
                        break;
                    }
                    if (double.TryParse(Model.PositionWidth, out double w))
                    {
                        // Width is clamped to DmodelMinWidth..DmodelMaxWidth. The written text
                        // comes from ToString, so it takes the current culture's number format.
                        if (w < DmodelMinWidth)
                        {
                            Model.PositionWidth = DmodelMinWidth.ToString();
                        }
                        else if (w > DmodelMaxWidth)
                        {
                            Model.PositionWidth = DmodelMaxWidth.ToString();
                        }
                    }
                    else
                    {
                        Model.PositionWidth = "";
                    }
                    break;
                case nameof(Model.PositionHeight):
                    if (string.IsNullOrEmpty(Model.PositionHeight))
                    {
                        break;
                    }
                    if (double.TryParse(Model.PositionHeight, out double c))
                    {
                        // Height follows the same pattern with DmodelMinHeight and
                        // DmodelMaxHeight, and unparsable text is cleared.
                        if (c < DmodelMinHeight)
                        {
                            Model.PositionHeight = DmodelMinHeight.ToString();
                        }
                        else if (c > DmodelMaxHeight)
                        {
                            Model.PositionHeight = DmodelMaxHeight.ToString();
                        }
                    }
                    else
                    {
                        Model.PositionHeight = "";
                    }
                    break;
            }
        }

        public bool FontIsEnabled
        {
            get
            {
                return fontIsEnabled;
            }
            set
            {
                // The equality guard raises a notification only on a real change.
                if (fontIsEnabled.Equals(value))
                    return;
                fontIsEnabled = value;
                NotifyOfPropertyChange(() => FontIsEnabled);
            }
        }

        public bool DisCondEnabled
        {
            get { return disCondEnabled; }
            set
            {
                // Same guard as FontIsEnabled, so repeated model notifications with an unchanged
                // flag raise nothing.
                if (value.Equals(disCondEnabled))
                    return;
                disCondEnabled = value;
                NotifyOfPropertyChange(() => DisCondEnabled);
            }
        }

        public ReadOnlyContinuousCollection<string> FontStyleNames
        {
            get { return availableFontNames; }
            set
            {
                // The comparison is by reference. The same instance is ignored, but a new
                // collection with identical contents still raises a notification.
                if (ReferenceEquals(value, availableFontNames)) return;
                availableFontNames = value;
                NotifyOfPropertyChange(() => FontStyleNames);
            }
        }
    }
}
