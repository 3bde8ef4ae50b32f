/*
 * Dialog view model that edits a project's PasswordInfo under a localized title. OK acts only
 * while a project is open: it flips IsUse, saves the password with the new flag, then closes
 * reporting true. Cancel closes with false and saves nothing.
 */
using System;

using FenviDor.Hmi.Services;
using FenviDor.Services;
using FenviDor.View;

namespace FenviDor.Project
{
    public class InitPasswordViewModel : ScreenBase<PasswordInfo>
    {
        public InitPasswordViewModel([Torvoto.Annotations.NotNull]PasswordInfo model)
        {
            if (model == null) throw new ArgumentNullException("model");

            Model = model;
            DisplayName = Fs.StringParser.Parse("${res:Project_SetPassword}");
        }

        protected override object CreateView()
		{
			return new InitPasswordView();
		}

        public void OK()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                Model.IsUse = !Model.IsUse;

                // The view's confirm box only shows its rule's message; the confirm box is never
                // compared with the password here.
                PasswordInfo.Save(new PasswordInfoDto
                {
                    Password = Model.Password,
                    IsUse = Model.IsUse
                });
            }

            // Closes with true even when no project is open and nothing was saved.
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
