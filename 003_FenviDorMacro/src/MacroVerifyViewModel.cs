/*
 * Dialog logic that checks a typed password against the stored one for one macro type in the
 * current project. Verify encrypts the plain text and compares it with the configured value. A
 * match closes the dialog with true, and Cancel closes it with false.
 */
using System;
using System.Runtime.InteropServices;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Macro
{
    public class MacroVerifyViewModel:ScreenBase<MacroPasswordInfo>
    {
        private readonly MacroVerifyView _view;
        private MacroType _type;
        protected override object CreateView()
        {
            return _view;
        }

        public MacroVerifyViewModel(MacroType type)
        {
            _type = type;
            DisplayName = StringParser.Parse("${res:MacroPasswordVerify}");
            _view = new MacroVerifyView();
        }

        public void Verify()
        {
            string password;
            // The password is copied out of the SecurePassword through an unmanaged BSTR, which is
            // zeroed and freed in finally even if the conversion throws.
            var bstr = Marshal.SecureStringToBSTR(_view.PwdTextBox.SecurePassword);
            try
            {
                password = Marshal.PtrToStringBSTR(bstr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(bstr);
            }
            // With no project open there is nothing to compare against, so the dialog stays open
            // with no message.
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }
            var pwd = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService.Password(_type);
            // No stored password for this type: show a warning and leave the dialog open.
            if (string.IsNullOrEmpty(pwd))
            {
                MessageService.ShowWarning(StringParser.Parse("${res:SetNewMacroPassword}"));
                return;
            }
            // The stored value is kept in encrypted form, so the input is encrypted with the same
            // key before comparing.
            if(pwd.Equals(MacroEncrypt.Encrypt(password,MacroEncrypt.PublicKey)))
                TryClose(true);
            else
            {
                MessageService.ShowWarning(StringParser.Parse("${res:PasswordError}"));
            }
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
