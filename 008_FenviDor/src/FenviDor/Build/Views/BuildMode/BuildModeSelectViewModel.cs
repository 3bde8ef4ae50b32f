/*
 * Lets the user pick a build mode on a Caliburn.Micro screen. The constructor loads the stored
 * mode id and remember flag from BuildModeTypeDAL and passes the mode id straight to
 * FsProjectService. BtnOk writes the current selection back to the service and the DAL, then
 * closes with a true result. Both properties raise change notifications so the bound view shows
 * loaded and edited values.
 */
using Caliburn.Micro;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.Project;
using FenviDor.Services;

namespace FenviDor.Build.Views.BuildMode
{
    public class BuildModeSelectViewModel : Screen
    {
        public int SelectedModeId
        {
            get
            {
                return _selectedModeId;
            }
            set
            {
                _selectedModeId = value;
                // Notifies on every set, even when the value is unchanged, unlike
                // IsSelectRemember.
                NotifyOfPropertyChange(() => SelectedModeId);
            }
        }

        private int _selectedModeId;

        public bool IsSelectRemember
        {
            get
            {
                return _isSelectRemember;
            }

            set
            {
                if (value != _isSelectRemember)
                {
                    _isSelectRemember = value;
                    NotifyOfPropertyChange(() => IsSelectRemember);
                }
            }
        }

        private bool _isSelectRemember;

        public BuildModeSelectViewModel()
        {
            DisplayName = Fs.StringParser.Parse("${res:FenviDor.Build.BuilderMode}");
            SelectedModeId = BuildModeTypeDAL.GetBuildModeTypeInfo();
            IsSelectRemember = BuildModeTypeDAL.GetBuildModeChecked();
            // The service receives the stored mode as soon as the screen is created, so it holds a
            // value even if the dialog closes without BtnOk.
            FsProjectService.ProjectBuildModeId = SelectedModeId;
        }

        public override object GetView(object context = null)
        {
            return new BuildModeSelectView();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void BtnOk()
        {
            FsProjectService.ProjectBuildModeId = SelectedModeId;
            BuildModeTypeDAL.UpdataBuildModeTypeInfo(FsProjectService.ProjectBuildModeId.ToString(),
                IsSelectRemember);
            BuildModeTypeDAL.UpdataBuildModeChecked(IsSelectRemember, 1);
            this.TryClose(true);
        }
    }
}
