/*
 * Dialog that checks a typed password against the one stored in a project directory. It accepts
 * either a SHA-256 hash or an older encrypted form, and records which one matched in
 * FsProjectService.isOldEncryptVersion. WindowResult tells the caller whether the check passed.
 * Cancelling can also mark the password as in use when the dialog was opened with that flag.
 */
using System.Runtime.InteropServices;
using System.Windows;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public partial class VerifyPasswordView
    {
        private readonly string _dir;
        private readonly bool _callByIsUse;

        public VerifyPasswordView(string dir, bool callByIsUse = false)
        {
            InitializeComponent();
            _dir = dir;
            _callByIsUse = callByIsUse;
        }

        public string InputPassword { get; protected set; }

        public bool WindowResult { get; private set; }

        private void VerifyButton_OnClick(object sender, RoutedEventArgs e)
        {
            // 如果直接使用 PwdTextBox.Password 获取密码，会存在内存泄漏的风险
            var ptr = Marshal.SecureStringToBSTR(PwdTextBox.SecurePassword);
            try
            {
                // The BSTR is copied into a managed string before the unmanaged buffer is
                // released.
                InputPassword = Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                // ZeroFreeBSTR clears the unmanaged copy before freeing it, and being in finally
                // it runs even if the copy throws.
                Marshal.ZeroFreeBSTR(ptr);
            }

            // An empty password is rejected before the stored file is read, and the dialog stays
            // open.
            if (string.IsNullOrEmpty(InputPassword))
            {
                MessageService.ShowWarning(StringParser.Parse("${res:Project_InputPassword}"));
                return;
            }

            // The SHA-256 form is tried first. PasswordInfo is loaded from the file in each
            // branch, so a failed first match reads the file a second time.
            if (PasswordInfo.LoadFromFile(_dir).Password.Equals(Md5EncryptDecryptHelper.SHA256Encrypt(InputPassword)))
            {
                FsProjectService.isOldEncryptVersion = false;
                WindowResult = true;
                Close();
            }
            else if (Md5EncryptDecryptHelper.Encrypt(InputPassword, Md5EncryptDecryptHelper.PublicKey).Equals(PasswordInfo.LoadFromFile(_dir).Password))
            {
                FsProjectService.isOldEncryptVersion = true;
                WindowResult = true;
                Close();
            }
            else
            {
                // A wrong password leaves the dialog open and WindowResult unchanged.
                MessageService.ShowWarning(StringParser.Parse("${res:PasswordError}"));
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // When opened with callByIsUse, cancelling sets PasswordInfo.Instance.IsUse to true
            // before closing.
            if (_callByIsUse)
            {
                PasswordInfo.Instance.IsUse = true;
            }
            WindowResult = false;
            Close();
        }
    }
}
