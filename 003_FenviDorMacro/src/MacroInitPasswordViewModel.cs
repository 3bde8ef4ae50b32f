/*
 * Drives a dialog that sets the macro password for the first time. OK saves the model's password
 * with IsUse true, both in a DTO and on the shared MacroPasswordInfo.Instance, but only when a
 * project is open. It then closes with a true result either way, while Cancel closes with false.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Services;
using FenviDor.View;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Macro
{
    public class MacroInitPasswordViewModel : ScreenBase<MacroPasswordInfo>
    {
        /// <summary>
        /// When true, Cancel resets the shared IsUse flag to false.
        /// </summary>
        private readonly bool _callByIsUse;

        protected override object CreateView()
        {
            return new MacroInitPasswordView();
        }

        public MacroInitPasswordViewModel([NotNull] MacroPasswordInfo model, bool callByIsUse = false)
        {
            if (model == null) throw new ArgumentNullException("model");
            Model = model;
            _callByIsUse = callByIsUse;
            DisplayName = StringParser.Parse("${res:SetMacroPassword}");
        }

        public void OK()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                MacroPasswordInfoDto macroPasswordInfo = new MacroPasswordInfoDto
                {
                    Password = Model.Password,
                    IsUse = true
                };
                MacroPasswordInfo.Instance.IsUse = true;
                MacroPasswordInfo.Save(macroPasswordInfo);
            }

            // This line is reached even with no open project, so the caller gets true although
            // nothing was saved.
            TryClose(true);
        }

        public void Cancel()
        {
            if (_callByIsUse)
            {
                MacroPasswordInfo.Instance.IsUse = false;
            }
            TryClose(false);
        }
    }
}
