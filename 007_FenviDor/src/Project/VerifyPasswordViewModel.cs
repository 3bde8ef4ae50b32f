/*
 * A Caliburn.Micro screen that asks for a password and checks it against the one stored for a
 * directory. GetView builds the view and keeps it, and Verify reads the typed password from that
 * view, so GetView must run first. Verify closes the screen with true on a match. Cancel closes it
 * with false, first setting the shared PasswordInfo IsUse flag to true when the screen was created
 * with callByIsUse.
 */
using System;
using System.Windows;
using Caliburn.Micro;

namespace FenviDor.Project
{
    /// <summary>
    /// VerifyPasswordViewModel
    /// </summary>
    public class VerifyPasswordViewModel : Screen
    {
        private VerifyPasswordView _view;

        private readonly string _dir;

        private readonly bool _callByIsUse;

        /// <summary>
        /// 输入的密码
        /// </summary>
        public string InputPassword { get; protected set; }

        public override object GetView(object context = null)
        {
            // Verify reads the password box through this field.
            _view = new VerifyPasswordView(_dir, _callByIsUse);

            return _view;
        }

        /// <summary>
        /// ctor
        /// </summary>
        public VerifyPasswordViewModel(string dir, bool callByIsUse = false)
        {
            DisplayName = Services.Fs.StringParser.Parse("${res:Project_VerifyPassword}");
            _dir = dir;
            _callByIsUse = callByIsUse;
        }

        /// <summary>
        /// 验证
        /// </summary>
        public void Verify()
        {
            // The SecureString is copied out through a BSTR, which is zeroed and freed as soon as
            // it has been converted.
            IntPtr intPtr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(_view.PwdTextBox.SecurePassword);
            InputPassword = System.Runtime.InteropServices.Marshal.PtrToStringBSTR(intPtr);
            System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(intPtr);
            if (string.IsNullOrEmpty(InputPassword))
            {
                Services.Fs.MessageService.ShowWarning(Services.Fs.StringParser.Parse("${res:Project_InputPassword}"));
                return;
            }
            var storedPassword = PasswordInfo.LoadFromFile(_dir).Password;
            // Either stored form is accepted: the helper's SHA256 value of the input, or the input
            // encrypted with the helper's public key.
            if (storedPassword.Equals(Md5EncryptDecryptHelper.SHA256Encrypt(InputPassword)) || Md5EncryptDecryptHelper.Encrypt(InputPassword, Md5EncryptDecryptHelper.PublicKey).Equals(storedPassword))
            {
                // A dialog result of true tells the caller the password matched.
                TryClose(true);
                return;
            }
            Services.Fs.MessageService.ShowWarning(Services.Fs.StringParser.Parse("${res:PasswordError}"));
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            if (_callByIsUse)
            {
                // Only when opened with callByIsUse does cancelling set IsUse back to true.
                PasswordInfo.Instance.IsUse = true;
            }
            TryClose(false);
        }
    }
}
