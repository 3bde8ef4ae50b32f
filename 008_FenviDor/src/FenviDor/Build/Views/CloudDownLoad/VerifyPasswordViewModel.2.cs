/*
 * Checks a typed password against a stored hash for a dialog. The constructor builds the view
 * once, and CreateView hands out that same instance. Ok hashes the box's text with MD5 and
 * compares it with DevPassword, closing with true on a match or showing the error text otherwise,
 * while Cancel closes with false.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;
using FenviDor.Services;

namespace FenviDor.Build.Views.CloudDownLoad
{
    using Caliburn.Micro;
    using FenviDor.View;

    public class VerifyPasswordViewModel : ScreenBase<object>
    {
        private byte[] _devPassword;
        private string _pwdErrorVisibility;
        private VerifyPasswordView view;
        public byte[] DevPassword
        {
            get { return _devPassword; }
            set { _devPassword = value; }
        }

        public string PwdErrorVisibility
        {
            get { return _pwdErrorVisibility; }
            set
            {
                if (value == _pwdErrorVisibility) return;
                _pwdErrorVisibility = value;
                NotifyOfPropertyChange(() => PwdErrorVisibility);
            }
        }

        public VerifyPasswordViewModel(byte[] devPassword)
        {
            this.DisplayName = Fs.StringParser.Parse("${res:CloudDownload_InputDevPassword}");
            DevPassword = devPassword;
            PwdErrorVisibility = "Collapsed";
            view = new VerifyPasswordView();
            // Editing the password again hides an error message left from a failed attempt.
            view.PwdTxb.PasswordChanged += (a, b) => PwdErrorVisibility = "Collapsed";
        }

        protected override object CreateView()
        {
            return view;
        }

        public void Ok()
        {
            string pwd = CalculateMD5Hash(view.PwdTxb.Password);
            // DevPassword must hold the hex digest as UTF-8 text. The comparison is ordinal and
            // case-sensitive, so the stored digest must use uppercase hex.
            if (!Encoding.UTF8.GetString(this.DevPassword).Equals(pwd))
            {
                PwdErrorVisibility = "Visible";
            }
            else
            {
                this.TryClose(true);
            }
        }

        public void Cancel()
        {
            this.TryClose(false);
        }
        private string CalculateMD5Hash(string input)
        {
            // An empty password yields an empty string, which matches only an empty stored value.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            string str = string.Empty;

            // Each byte becomes uppercase hex padded to two digits, so 0x0A gives "0A" and the
            // result is 32 characters.
            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Aggregate(str, (current, t) => current + t.ToString("X").PadLeft(2, '0'));

        }
    }
}
