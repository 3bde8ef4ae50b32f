/*
 * Holds the data and outcome of a crash-recovery prompt for one project. The constructor fills the
 * name, location and save time through private setters, which raise change notifications only when
 * the value differs. The view calls Recover or DoNotRecover, which records the choice in DoRecover
 * and asks the screen to close with the matching dialog result.
 */
using System;
using Caliburn.Micro;

namespace FenviDor.Hmi.AutoRecover
{
    public class RecoveringInformationViewModel : Screen
    {
        private bool? _doRecover;
        private string _projectName;
        private string _projectLocation;
        private DateTime _savedTime;

        /// <summary>
        /// Stays null until Recover or DoNotRecover runs, so a closed dialog with no explicit
        /// choice can be told apart from a yes or a no.
        /// </summary>
        public bool? DoRecover
        {
            get { return _doRecover; }
            private set { _doRecover = value; }
        }

        public string ProjectName
        {
            get { return _projectName; }
            private set
            {
                if (value == _projectName) return;
                _projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        public string ProjectLocation
        {
            get { return _projectLocation; }
            private set
            {
                if (value == _projectLocation) return;
                _projectLocation = value;
                NotifyOfPropertyChange(() => ProjectLocation);
            }
        }

        public DateTime SavedTime
        {
            get { return _savedTime; }
            private set
            {
                if (value == _savedTime) return;
                _savedTime = value;
                NotifyOfPropertyChange(() => SavedTime);
            }
        }

        public RecoveringInformationViewModel(string projectName, string projectLocation, DateTime savedTime)
        {
            ProjectName = projectName;
            ProjectLocation = projectLocation;
            SavedTime = savedTime;
        }

        public void Recover()
        {
            // The choice is stored before TryClose so the result is already in place when the
            // screen closes.
            DoRecover = true;
            TryClose(true);
        }

        public void DoNotRecover()
        {
            DoRecover = false;
            TryClose(false);
        }

        public string HelpContextKey
        {
            get { return "CrashRecoveryDialog"; }
        }
    }
}
