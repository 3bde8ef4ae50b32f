/*
 * Screen model for an auto-recover prompt that holds a project's name, location and saved time,
 * and records the user's choice. The constructor fills the three display properties. Recover or
 * DoNotRecover then sets DoRecover and asks the hosting conductor to close the screen with the
 * matching dialog result, so callers read DoRecover once the dialog has closed.
 */
namespace FenviDor.Hmi.AutoRecover {
    using System;
    using Caliburn.Micro;
    
    
    public class RecoveringInformationViewModel : Caliburn.Micro.Screen {
        
        /// <summary>
        /// Stays null until Recover or DoNotRecover runs, so null means neither of them was called.
        /// </summary>
        private System.Nullable<bool> _doRecover;
        
        private string _projectName;
        
        private string _projectLocation;
        
        private System.DateTime _savedTime;
        
        public System.Nullable<bool> DoRecover {
            get {
                return this._doRecover;
            }
            private set {
                this._doRecover = value;
            }
        }
        
        public string ProjectName {
            get {
                return this._projectName;
            }
            private set {
                if ((value == this._projectName)) {
                    return;
                }
                this._projectName = value;
                this.NotifyOfPropertyChange(() => this.ProjectName);
            }
        }
        
        public string ProjectLocation {
            get {
                return this._projectLocation;
            }
            private set {
                if ((value == this._projectLocation)) {
                    return;
                }
                this._projectLocation = value;
                this.NotifyOfPropertyChange(() => this.ProjectLocation);
            }
        }
        
        public System.DateTime SavedTime {
            get {
                return this._savedTime;
            }
            private set {
                // If the constructor gets default(DateTime), this returns early and no change
                // notification is raised, because the field already holds that value.
                if ((value == this._savedTime)) {
                    return;
                }
                this._savedTime = value;
                this.NotifyOfPropertyChange(() => this.SavedTime);
            }
        }
        
        public RecoveringInformationViewModel(string projectName, string projectLocation, System.DateTime savedTime) {
            this.ProjectName = projectName;
            this.ProjectLocation = projectLocation;
            this.SavedTime = savedTime;
        }
        
        public void Recover() {
            this.DoRecover = true;
            // The true argument becomes the dialog result seen by whatever window manager shows
            // this screen.
            this.TryClose(true);
        }
        
        public void DoNotRecover() {
            this.DoRecover = false;
            this.TryClose(false);
        }
        
        public string HelpContextKey {
            get {
                return "CrashRecoveryDialog";
            }
        }
    }
}
