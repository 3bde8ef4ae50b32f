/*
 * Holds where a pop-up keyboard appears and which number and character keyboard windows it uses,
 * filled from a KeyBoardSettingData by Load and validated by two property rules. Load copies only
 * the position fields of the chosen position mode. When the stored character id is empty and the
 * caller marks a G-code part, Load picks a default window from the project's keyboard windows.
 * Each rule looks through the parent KeyboardConfigInfo and that config's parent to see whether
 * the part takes numeric input, takes character input or is a G-code editor. A rule reports an
 * error when a required id is empty or names a window the window manager lacks, and CheckRules
 * runs both rules on demand.
 */
using System;
using System.Linq;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    public class KeyBoardSettingInfo : DataModelBase<KeyBoardSettingInfo, KeyBoardSettingData>, IKeyBoardSetting
    {
        /// <summary>
        /// Selects which position fields Load fills: KeyPopPosition for General, AssignedXPosition
        /// and AssignedYPosition for Assigned.
        /// </summary>
        public SettingKeyPosition KeyBoardPosition
        {
            get { return GetProperty(KeyBoardPositionProperty); }
            set { SetProperty(KeyBoardPositionProperty, value); }
        }

        public static readonly PropertyInfo<SettingKeyPosition> KeyBoardPositionProperty =
            RegisterProperty<SettingKeyPosition>(c => c.KeyBoardPosition);

        public KeyPopPosition KeyPopPosition
        {
            get { return GetProperty(KeyPopPositionProperty); }
            set { SetProperty(KeyPopPositionProperty, value); }
        }

        public static readonly PropertyInfo<KeyPopPosition> KeyPopPositionProperty =
            RegisterProperty<KeyPopPosition>(c => c.KeyPopPosition);

        /// <summary>
        /// Read from the data only in Assigned mode; in any other mode it keeps the default of 0.
        /// </summary>
        public int AssignedXPosition
        {
            get { return GetProperty(AssignedXPositionProperty); }
            set { SetProperty(AssignedXPositionProperty, value); }
        }

        public static readonly PropertyInfo<int> AssignedXPositionProperty =
            RegisterProperty<int>(c => c.AssignedXPosition);

        public int AssignedYPosition
        {
            get { return GetProperty(AssignedYPositionProperty); }
            set { SetProperty(AssignedYPositionProperty, value); }
        }

        public static readonly PropertyInfo<int> AssignedYPositionProperty =
            RegisterProperty<int>(c => c.AssignedYPosition);


        /// <summary>
        /// Guid.Empty means no number keyboard is chosen, and NumberKeyBoardIdRule treats it that
        /// way.
        /// </summary>
        public Guid NumberKeyBoardId
        {
            get { return GetProperty(NumberKeyBoardIdProperty); }
            set { SetProperty(NumberKeyBoardIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> NumberKeyBoardIdProperty =
            RegisterProperty<Guid>(c => c.NumberKeyBoardId);

        /// <summary>
        /// Guid.Empty means no character keyboard is chosen, and CharKeyBoardIdRule treats it that
        /// way.
        /// </summary>
        public Guid CharKeyBoardId
        {
            get { return GetProperty(CharKeyBoardIdProperty); }
            set { SetProperty(CharKeyBoardIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> CharKeyBoardIdProperty =
            RegisterProperty<Guid>(c => c.CharKeyBoardId);

        /// <summary>
        /// Only the position fields that belong to the chosen position mode are copied. For
        /// example, with General the X and Y values keep their defaults.
        /// </summary>
        public KeyBoardSettingInfo Load([NotNull] KeyBoardSettingData data, bool isGCode = false)
        {
            // Data is kept so the raw settings can be reloaded later, as KeyboardConfigInfo's
            // UsePopKeyBoardRule does from its saved setting's Data.
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Properties are set with rule and authorization checks bypassed, so loading does not
            // fire the keyboard id rules part way through.
            using (BypassPropertyChecks)
            {
                KeyBoardPosition = data.KeyBoardPosition;
                if (KeyBoardPosition == SettingKeyPosition.General)
                {
                    KeyPopPosition = data.KeyPopPosition;
                }
                else if (KeyBoardPosition == SettingKeyPosition.Assigned)
                {
                    AssignedXPosition = data.AssignedXPosition;
                    AssignedYPosition = data.AssignedYPosition;
                }

                // Keyboard windows are sorted by Settings.Id. The window with Id 6 is taken as the
                // G-code keyboard, and if no such window exists its guid stays Guid.Empty. If
                // there is no current project, windows is null and the FirstOrDefault calls after
                // this line throw.
                var windows =HmiServices.ProjectService.CurrentProject?.Services.WindowService.WindowManager.GetWindows(Window.WindowType.Keyboard).OrderBy(t => t.Settings.Id);
                var gCodeKeyBoard = windows.FirstOrDefault(p=>p.Settings.Id== 6)?.Settings;
                var firstWindows = windows.FirstOrDefault()?.Settings;
                var gCodeKeyBoardGuid = gCodeKeyBoard != null ?  gCodeKeyBoard.UniqueId : Guid.Empty;
                var firstWindowsGuid= firstWindows != null ? firstWindows.UniqueId : Guid.Empty;
                
                // A stored id always wins. An empty one is replaced only for G-code parts;
                // otherwise CharKeyBoardId stays Guid.Empty. For example, with isGCode true and a
                // keyboard window whose Settings.Id is 6, the id becomes that window's UniqueId;
                // with no such window it stays Guid.Empty.
                if (data.CharKeyBoardId == Guid.Empty)
                {
                    if(isGCode)
                    {
                        CharKeyBoardId = firstWindowsGuid;
                        CharKeyBoardId = gCodeKeyBoardGuid;
                    }
                }
                else
                {
                    CharKeyBoardId = data.CharKeyBoardId;
                }
               
                // The number keyboard id is copied as stored, with no default filled in.
                NumberKeyBoardId = data.NumberKeyBoardId;

            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Both rules are tied to their own id property and run when that property changes or
            // when CheckRules is called.
            BusinessRules.AddRule(new CharKeyBoardIdRule());
            BusinessRules.AddRule(new NumberKeyBoardIdRule());
        }

        private class NumberKeyBoardIdRule : PropertyRule
        {
            public NumberKeyBoardIdRule() : base(NumberKeyBoardIdProperty)
            {
                // The rule runs only when NumberKeyBoardId itself changes or during CheckRules,
                // not when another rule lists it as affected.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var target = (KeyBoardSettingInfo)context.Target;
                // The config is the owning KeyboardConfigInfo. The part being edited sits above
                // it, reached through NumericCharKeyBoardInfo.Data.Parent.
                var config = target.Parent as KeyboardConfigInfo;

                var numkeyboard = (config.Parent as NumericCharKeyBoardInfo)?.Data?.Parent as NumericCharInfo;

                // A numeric or character part that is not set for numeric input never uses the
                // number keyboard, so nothing is checked. A parent of another type goes on to the
                // checks below.
                if (numkeyboard != null &&
                    numkeyboard.NormalData.OperationAttrib != OperationAttrib.NumericInput)
                {
                    return;
                }

                // G-code editors are validated through their character keyboard instead, so the
                // number keyboard is not checked.
                if ((config.Parent as NumericCharKeyBoardInfo)?.Data?.Parent is FenviDor.Components.Parts.GCodeEditor.GCodeEditorInfo)
                {
                    return;
                }

                // An empty id is an error only when the pop-up keyboard is turned on. The return
                // keeps the "not exists" error from also being added.
                if (config.UsePopKeyBoard == SettingPopKey.Yes)
                {
                    if (target.NumberKeyBoardId == Guid.Empty)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectNumberKeyboard}"));
                        return;
                    }
                }

                // A non-empty id must name a window the current project's window manager knows,
                // even when the pop-up keyboard is off.
                if (target.NumberKeyBoardId != Guid.Empty &&
                    !(HmiServices.ProjectService.CurrentProject?.Services.WindowService).WindowManager.Exists(target.NumberKeyBoardId))
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"));
                }
            }
        }

        private class CharKeyBoardIdRule : PropertyRule
        {
            public CharKeyBoardIdRule() : base(CharKeyBoardIdProperty)
            {
                // This has the same run settings as NumberKeyBoardIdRule: it does not run as an
                // affected property, and it does run in CheckRules.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var target = (KeyBoardSettingInfo)context.Target;
                var config = target.Parent as KeyboardConfigInfo;

                var numkeyboard = (config.Parent as NumericCharKeyBoardInfo)?.Data?.Parent as NumericCharInfo;

                // A numeric or character part set for numeric input does not use the character
                // keyboard, so nothing is checked.
                if (numkeyboard != null &&
                    numkeyboard.NormalData.OperationAttrib != OperationAttrib.CharInput)
                {
                    return;
                }

                // G-code editors get the G-code keyboard message when no id is chosen. The checks
                // themselves match those of the else branch.
                if ((config.Parent as NumericCharKeyBoardInfo)?.Data?.Parent is FenviDor.Components.Parts.GCodeEditor.GCodeEditorInfo)
                {
                    if (config.UsePopKeyBoard == SettingPopKey.Yes)
                    {
                        if (target.CharKeyBoardId == Guid.Empty)
                        {
                            context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelect.GCodeKeyboard}"));
                            return;
                        }
                    }

                    if (target.CharKeyBoardId != Guid.Empty &&
                        !(HmiServices.ProjectService.CurrentProject?.Services
                        .WindowService).WindowManager.Exists(target.CharKeyBoardId))
                    {
                        context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"));
                    }
                }
                else
                {
                    // Other parts follow the same two checks as above: an empty id with the pop-up
                    // keyboard on, then an id naming a window that does not exist.
                    if (config.UsePopKeyBoard == SettingPopKey.Yes)
                    {
                        if (target.CharKeyBoardId == Guid.Empty)
                        {
                            context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectCharKeyboard}"));
                            return;
                        }
                    }

                    if (target.CharKeyBoardId != Guid.Empty &&
                        !(HmiServices.ProjectService.CurrentProject?.Services
                        .WindowService).WindowManager.Exists(target.CharKeyBoardId))
                    {
                        context.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"));
                    }
                }
            }
        }

        /// <summary>
        /// Runs every rule allowed in CheckRules, including both keyboard id rules, for example
        /// before the settings are accepted.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }
    }
}
