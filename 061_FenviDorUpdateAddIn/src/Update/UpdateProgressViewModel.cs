using Caliburn.Micro;

namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    /// The progress window of a download or extraction: the step's name and its progress in percent.
    /// </summary>
    public class UpdateProgressViewModel : Screen
    {
        private string _taskName;

        private int _progress;

        public string TaskName
        {
            get { return _taskName; }
            set
            {
                _taskName = value;
                NotifyOfPropertyChange(() => TaskName);
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                NotifyOfPropertyChange(() => Progress);
            }
        }
    }
}
