/*
 * Runs a dialog that checks a typed password against a stored hash. The constructor builds the
 * view once and listens to its password box, and CreateView returns that same instance. Ok closes
 * with true on a match and otherwise shows the error. The next keystroke hides the error again,
 * and Cancel closes with false.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using FenviDor.Services;
using FenviDor.View;

namespace FenviDor.Build.Views.CloudDownLoad
{

    public class VerifyPasswordViewModel : ScreenBase<object>
    {
        /// <summary>
        /// A match in Ok requires these bytes to decode to exactly the uppercase hex text that
        /// HashPassword returns.
        /// </summary>
        private byte[] _devPassword;

        private VerifyPasswordView _view;

        /// <summary>
        /// 下载端密匙
        /// </summary>
        public byte[] DevPassword
        {
            get { return _devPassword; }
            set { _devPassword = value; }
        }

        /// <summary>
        /// 密码错误是否可见
        /// </summary>
        private string _pwdErrorVisibility;

        /// <summary>
        /// 密码错误是否可见
        /// </summary>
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

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="devPassword"></param>
        public VerifyPasswordViewModel(byte[] devPassword)
        {
            DisplayName = Fs.StringParser.Parse("${res:CloudDownload_InputDevPassword}");
            DevPassword = devPassword;
            // The enum name is stored as text, so the error starts hidden.
            PwdErrorVisibility = Visibility.Collapsed.ToString();
            // Creating the view here lets the handler attach now and lets Ok read the password box
            // later.
            _view = new VerifyPasswordView();
            _view.PwdTxb.PasswordChanged += OnPasswordChanged;
        }

        void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            PwdErrorVisibility = Visibility.Collapsed.ToString();
        }

        /// <summary>
        /// Creates a concrete view associated with this view model.
        /// </summary>
        /// <returns>The view.</returns>
        protected override object CreateView()
        {
            return _view;
        }

        /// <summary>
        /// 检查密码
        /// </summary>
        public void Ok()
        {
            var inputpwd = HashPassword(_view.PwdTxb.Password);
            // The comparison is ordinal and case-sensitive.
            if (Encoding.UTF8.GetString(DevPassword).Equals(inputpwd))
            {
                TryClose(true);
                return;
            }
            // On a mismatch the dialog stays open.
            PwdErrorVisibility = Visibility.Visible.ToString();
        }

        /// <summary>
        /// 取消关闭
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        private string HashPassword(string pwd)
        {
            // Null or empty input returns an empty string without hashing.
            if (string.IsNullOrEmpty(pwd)) return string.Empty;
            var current = string.Empty;
            // Each of the 16 MD5 bytes becomes two uppercase hex digits, for example 0x0A gives
            // "A" and then "0A", so the result has 32 characters.
            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(pwd)).Aggregate(current, (hex, t) => hex + t.ToString("X").PadLeft(2,'0'));
        }
    }
}
