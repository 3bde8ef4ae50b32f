/*
 * Dialog screen that holds one password, notifies bindings when it changes, and closes with true
 * from Ok or false from Cancel.
 */
#region Using Directives

using System.Windows;

using Caliburn.Micro;

using Torvoto.Services;


#endregion Namespaces

namespace FenviDor.Build.Views.CloudDownLoad
{
    public class SetPasswordViewModel : Screen
    {
        public SetPasswordViewModel()
        {
            // 汉化
            this.DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_InputUnifiedPassword}");
        }

        public void Ok()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        private string _dBPassword;

        public string Password
        {
            get { return _dBPassword; }
            set
            {
                // Returning early on an equal value avoids raising a change notification when
                // nothing changed.
                if (_dBPassword == value)
                    return;

                _dBPassword = value;
                NotifyOfPropertyChange(() => Password);
            }
        }

        /// <summary>
        /// Builds a new SetPasswordView on every call rather than returning a cached one.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new SetPasswordView();
        }
    }
}
