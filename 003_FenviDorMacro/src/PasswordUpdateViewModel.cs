/*
 * Screen for changing a macro password, opened from PasswordConfigurationViewModel.OK. OK saves
 * the model's Password together with its current IsUse, unchanged, when a project is open. It then
 * closes with true, which lets the calling screen close too. Cancel closes with false.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Macro
{
    public sealed class PasswordUpdateViewModel : ScreenBase<MacroPasswordInfo>
    {
        private readonly MacroType _type;
        private PasswordUpdateView _view;

        protected override object CreateView()
        {
            _view = new PasswordUpdateView();
            return _view;
        }

        public PasswordUpdateViewModel([NotNull]MacroPasswordInfo model, MacroType type)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            _type = type;
            // Nothing here resets this flag, so it stays true on the shared model after the dialog
            // closes.
            Model.IsUpdatePassword = true;
            DisplayName = StringParser.Parse("${res:Fs.SetPassword}");
        }

        public void OK()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                MacroPasswordInfo.SaveDto(new MacroPasswordInfoDto
                {
                    Password = Model.Password,
                    IsUse = Model.IsUse
                }, _type);
            }
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
