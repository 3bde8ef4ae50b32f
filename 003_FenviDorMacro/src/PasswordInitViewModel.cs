/*
 * Screen for setting a first password for a MacroType. OK turns IsUse on and saves the password
 * and flag only when a project is open, but closes with true either way. Cancel closes with false
 * and saves nothing.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Macro
{
    using Caliburn.Micro;

    //宏程序初始化密码模型
    public sealed class PasswordInitViewModel : ScreenBase<MacroPasswordInfo>
    {
        private MacroType _type;
        private PasswordInitView _view;

        protected override object CreateView()
        {
            _view = new PasswordInitView();
            return _view;
        }

        public PasswordInitViewModel([NotNull]MacroPasswordInfo model, MacroType type)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            _type = type;
            // Sets the shared model to first-time setup before the view binds to it, unlike
            // PasswordUpdateViewModel, which sets this flag to true.
            Model.IsUpdatePassword = false;
            DisplayName = StringParser.Parse("${res:Fs.SetPassword}");
        }

        public void OK()
        {
            // Without a current project, both the save and the IsUse change are skipped.
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                Model.IsUse = true;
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
