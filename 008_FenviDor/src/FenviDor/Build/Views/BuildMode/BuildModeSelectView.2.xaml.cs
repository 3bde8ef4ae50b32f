/*
 * View model for a build-mode selection dialog. Construction reads the stored mode id and
 * "remember" flag through BuildModeTypeDAL and copies the mode id straight into
 * Project.FsProjectService. The bound view edits SelectedModeId and IsSelectRemember. BtnOk copies
 * the choice into the project service, writes it back through the DAL and closes the screen.
 */
using FenviDor.DAL;
using System.Linq.Expressions;

namespace FenviDor.Build.Views.BuildMode
{
    public class BuildModeSelectViewModel : Caliburn.Micro.Screen
    {
        #region Fields

        private int _selectedModeId;
        private bool _isSelectRemember;

        #endregion Fields

        #region Properties

        public int SelectedModeId
        {
            get { return _selectedModeId; }
            // Raises a change notification on every assignment, even when the value is unchanged.
            set { _selectedModeId = value; NotifyOfPropertyChange(() => SelectedModeId); }
        }

        /// <summary>
        /// 是否记住选择
        /// </summary>
        public bool IsSelectRemember
        {
            get { return _isSelectRemember; }
            set
            {
                // Unlike SelectedModeId, the notification is skipped when the value does not
                // change.
                if (value != _isSelectRemember)
                {
                    _isSelectRemember = value;
                    NotifyOfPropertyChange(() => IsSelectRemember);
                }
            }
        }

        #endregion Properties

        #region Constructors

        public BuildModeSelectViewModel()
        {
            DisplayName = Services.Fs.StringParser.Parse("${res:FenviDor.Build.BuilderMode}");
            SelectedModeId = BuildModeTypeDAL.GetBuildModeTypeInfo();
            IsSelectRemember = BuildModeTypeDAL.GetBuildModeChecked();

            // The project picks up the stored mode at construction, so it holds that mode even if
            // the dialog is closed without BtnOk.
            Project.FsProjectService.ProjectBuildModeId = SelectedModeId;
        }

        #endregion Constructors

        #region Override methods

        public override object GetView(object context = null)
        {
            // A fresh view instance is returned on every call rather than a cached one.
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

        #endregion Override methods

        #region Methods

        public void BtnOk()
        {
            Project.FsProjectService.ProjectBuildModeId = SelectedModeId;

            // The project service value is written first so the persisted value matches what the
            // project now uses.
            BuildModeTypeDAL.UpdataBuildModeTypeInfo(Project.FsProjectService.ProjectBuildModeId.ToString(), IsSelectRemember);

            BuildModeTypeDAL.UpdataBuildModeChecked(IsSelectRemember, 1);


            // Passing true closes the screen with a positive dialog result.
            TryClose(true);
        }

        #endregion Methods
    }
}
