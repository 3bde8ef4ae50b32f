/*
 * Drives a dialog that changes the macro password. OK reads the stored cipher from the current
 * project's macro config service, decrypts it with MacroEncrypt.PublicKey and compares it with the
 * old password in Model.Password. On a match it saves Model.ConfirmPassword as the new password,
 * keeps the stored IsUse value and closes with true. Otherwise a warning or message is shown and
 * the dialog stays open.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Macro;
using FenviDor.Services;
using FenviDor.View;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Macro
{
    public class MacroUpdatePasswordViewModel : ScreenBase<MacroPasswordInfo>
    {
        public MacroUpdatePasswordViewModel([NotNull] MacroPasswordInfo model)
        {
            if (model == null) throw new ArgumentNullException("model");
            Model = model;
            DisplayName = StringParser.Parse("${res:UpdateMacroPassword}");
        }

        protected override object CreateView()
        {
            return new MacroUpdatePasswordView();
        }

        public void OK()
        {
            var project = HmiServices.ProjectService.CurrentProject;

            // With no open project, OK does nothing and the dialog stays open.
            if (project == null)
                return;

            IMacroPasswordConfigService macroConfigService = project.Services.MacroConfigService;
            string cipherPassword = macroConfigService.Password;
            try
            {
                // An empty stored cipher leaves no old password to check, so the user is warned
                // and nothing is saved.
                if (string.IsNullOrEmpty(cipherPassword))
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:SetNewMacroPassword}"));
                    return;
                }

                if (MacroEncrypt.Decrypt(cipherPassword, MacroEncrypt.PublicKey).Equals(Model.Password))
                {
                    MacroPasswordInfo.Save(new MacroPasswordInfoDto
                    {
                        Password = Model.ConfirmPassword,
                        IsUse = macroConfigService.IsUse
                    });
                    TryClose(true);
                }
                else
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:OldPasswordError}"));
                }
            }
            catch (Exception)
            {
                // Decryption and save failures both land here, and the dialog stays open.
                MessageService.ShowMessage(StringParser.Parse("${res:DecryptFailed}"), null);
            }
        }
    }
}
