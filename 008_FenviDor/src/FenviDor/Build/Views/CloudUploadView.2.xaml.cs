/*
 * Pairs a plain code-behind view with a screen for a cloud upload dialog. The view model sets a
 * fixed title and a bindable list of three update strategies: immediate, scheduled and on restart.
 * It closes with true on Ok.
 */
namespace FenviDor.Build.Views
{
    using Caliburn.Micro;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// CloudUploadView.xaml 的交互逻辑
    /// </summary>
    public partial class CloudUploadView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CloudUploadView"/> class.
        /// </summary>
        public CloudUploadView()
        {
            this.InitializeComponent();
        }
    }

    public class CloudUploadViewModel : Screen
    {
        private ObservableCollection<string> strages;

        public CloudUploadViewModel()
        {
            DisplayName = "云上传";
            Strages = new ObservableCollection<string>()
            {
                "立即更新",
                "定时更新",
                "重启更新"
            };
        }

        public ObservableCollection<string> Strages
        {
            get { return this.strages; }
            set
            {
                // This is a reference check, so assigning the same collection raises no
                // notification.
                if (value == this.strages)
                {
                    return;
                }

                this.strages = value;
                this.NotifyOfPropertyChange(() => this.Strages);
            }
        }

        public override object GetView(object context = null)
        {
            // Each call returns a new view instance.
            return new CloudUploadView();
        }

        public void Ok()
        {
            // No strategy is read or stored here; the dialog only closes with true.
            this.TryClose(true);
        }
    }
}
