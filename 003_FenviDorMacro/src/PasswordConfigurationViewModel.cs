/*
 * Screen for a macro password that has already been set for a MacroType. OK opens
 * PasswordUpdateViewModel on the same model as a modal dialog, and this screen closes with true
 * only when that dialog returns true. Cancel first asks for verification through
 * MacroVerifyViewModel. When verification returns true, it turns IsUse off, saves the password and
 * flag if a project is open, and closes with true.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Macro
{
    public sealed class PasswordConfigurationViewModel : ScreenBase<MacroPasswordInfo>
    {
        /// <summary>
        /// Keeps the view created by CreateView.
        /// </summary>
        private PasswordConfigurationView _view;
        private readonly MacroType _type;

        protected override object CreateView()
        {
            _view = new PasswordConfigurationView();
            return _view;
        }

        public PasswordConfigurationViewModel([NotNull]MacroPasswordInfo model, MacroType type)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            _type = type;
            DisplayName = StringParser.Parse("${res:Fs.SetPassword}");
        }


        public void OK()
        {
            IWindowManager windowManager = IoC.Resolve<IWindowManager>();
            var viewModel=new PasswordUpdateViewModel(Model,_type);
            // ShowDialog returns a nullable bool, so both false and null leave this screen open.
            var result = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                TryClose(true);
            }
        }


        public void Cancel()
        {
            IWindowManager windowManager = IoC.Resolve<IWindowManager>();
            var viewModel = new MacroVerifyViewModel(_type);
            var result = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                // IsUse changes on the shared model even when no project is open and nothing gets
                // saved.
                Model.IsUse = false;
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    MacroPasswordInfo.SaveDto(new MacroPasswordInfoDto
                    {
                        Password = Model.Password,
                        IsUse = Model.IsUse
                    }, _type);
                }
                // Closes with true whether or not the save ran.
                TryClose(true);
            }
        }
    }
}
