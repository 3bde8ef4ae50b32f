/*
 * A dialog view model with a fixed title and a fixed list of three strategy labels for binding. Ok
 * just closes with a true result and stores nothing.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;

namespace FenviDor.Build.Views
{
    public class CloudUploadViewModel:Screen
    {
        public CloudUploadViewModel()
        {
            DisplayName = "云上传";
            Strages = new ObservableCollection<string> { "立即更新", "定时更新", "重启更新" };
        }

        public override object GetView(object context=null)
        {
            return new CloudUploadView();
        }

        

        private ObservableCollection<string> _strages;

        public ObservableCollection<string> Strages
        {
            get { return _strages; }
            set
            {
                // ObservableCollection uses reference equality, so assigning the same instance
                // raises no notification.
                if (Equals(value, _strages)) return;
                _strages = value;
                NotifyOfPropertyChange(()=>Strages);
            }
        }

        public void Ok()
        {
            TryClose(true);
        }
    }
}
