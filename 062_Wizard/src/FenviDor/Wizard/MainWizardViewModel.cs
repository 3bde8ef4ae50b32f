/*
 * Drives the new-project dialog as a Caliburn.Micro screen. On initialization it creates the
 * model, loads the available child wizards and the saved location history, and preselects the
 * first entry of each. Every relevant model property change recomputes CanFinish from the model's
 * own validation and records the chosen child wizard's index. Finish runs further checks on the
 * target directory, adds the location to the history and closes the dialog with true. Cancel
 * closes it with false, and SelectLocation fills the location from a folder picker.
 */
using System;
using System.ComponentModel;
using System.IO;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Services;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;
using ICSharpCode.Core;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Window = System.Windows.Window;
using ResizeMode = System.Windows.ResizeMode;
using UserControl = System.Windows.Controls.UserControl;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace FenviDor.Wizard
{
    public class MainWizardViewModel : Screen
    {
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IFileSystem _fileSystem;
        private bool _canFinish;

        private string _selectedLocation;

        public MainWizardModel Model { get; private set; }

        public ChildWizardCollection ChildWizardCollection { get; private set; }

        public HistoryLocationCollection HistoryLocationCollection { get; private set; }

        #region Command

        public MainWizardViewModel([NotNull] IFileSystem fileSystem, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser)
        {
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            _fileSystem = fileSystem;
            _messageService = messageService;
            _stringParser = stringParser;

            // The title is resolved from a resource string once, at construction, rather than
            // through the injected parser.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Wizard.MainWizardTitle}");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            Model = MainWizardModel.NewProjectCreateResult();
            Model.PropertyChanged += Model_PropertyChanged;

            // With an empty collection no child wizard is preselected, so the model stays without
            // one until the user picks one.
            ChildWizardCollection = ChildWizardCollection.Load();
            if (ChildWizardCollection.Count > 0)
                Model.ChildWizard = ChildWizardCollection[0];
            HistoryLocationCollection = HistoryLocationCollection.LoadFromConfigFile();
            // With no history the location keeps the model's default and SelectedLocation stays
            // null.
            if (HistoryLocationCollection.Count > 0)
            {
                Model.Location = HistoryLocationCollection[0];
                SelectedLocation = Model.Location;
            }
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // Makes the hosting dialog fixed-size and keeps it off the taskbar.
            Window window = (view as MainWizardView).Parent as Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            (view as MainWizardView).txtName.Focus();
        }

        public override object GetView(object context = null)
        {
            // The base call returns a view already attached for this context; a new view is
            // created only when none exists.
            var view = base.GetView(context);
            if (view == null)
                view = new MainWizardView();
            return view;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these three properties affect whether the dialog can finish, so other changes
            // skip the revalidation.
            if (e.PropertyName == MainWizardModel.NameProperty.Name ||
                e.PropertyName == MainWizardModel.LocationProperty.Name ||
                e.PropertyName == MainWizardModel.ChildWizardProperty.Name)
            {
                SetCanFinish();
            }

            if (e.PropertyName == MainWizardModel.ChildWizardProperty.Name)
            {
                // WizardManager reads this index to reselect the same child wizard when it reopens
                // the dialog.
                ChildWizardIndex = ChildWizardCollection.IndexOf(Model.ChildWizard);
            }
        }

        public string SelectedLocation
        {
            get { return _selectedLocation; }
            set
            {
                _selectedLocation = value;
                NotifyOfPropertyChange(() => SelectedLocation);
            }
        }

        /// <summary>
        /// Caliburn.Micro's naming convention pairs this property with Finish, so the Finish action
        /// is enabled only while it is true.
        /// </summary>
        public bool CanFinish
        {
            get { return _canFinish; }
            set
            {
                _canFinish = value;
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        #endregion

        #region Operate

        public void Finish()
        {
            // On failure an error has already been shown and the dialog stays open.
            if (!CheckLocation())
                return;

            var newLocation = Model.Location;
            HistoryLocationCollection.AddLocation(newLocation);
            Model.Location = newLocation;

            // Passing true makes the window manager's ShowDialog return true, which WizardManager
            // treats as acceptance.
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        public void SelectLocation()
        {
            var dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The same 90-character limit is enforced in CheckLocation. A longer pick is
                // rejected, and the previous location is left unchanged.
                if (dialog.SelectedPath.Length > 90)
                {
                    _messageService.ShowError(_stringParser.Parse("${res:Wizard_ProjectDirectory_MoreLength}"));
                    return;
                }
                Model.Location = dialog.SelectedPath;
            }
        }

        #endregion

        #region private

        private bool CheckLocation()
        {
            // Path.Combine joins the parent folder and project name; for example "C:\Projects" and
            // "Demo" give "C:\Projects\Demo", and finishing is refused if that folder already
            // exists.
            var projectPath = new DirectoryName(Path.Combine(Model.Location, Model.Name));
            if (_fileSystem.DirectoryExists(projectPath))
            {
                _messageService.ShowError(_stringParser.Parse("${res:Wizard_ProjectDirectoryExists}"));
                return false;
            }

            // Only the parent location is length-checked here, not the combined project path.
            if (Model.Location.Length > 90)
            {
                _messageService.ShowError(_stringParser.Parse("${res:Wizard_ProjectDirectory_MoreLength}"));
                return false;
            }

            return true;
        }

        private void SetCanFinish()
        {
            // This tracks the model's own validity; the directory-existence and length checks run
            // only when Finish is invoked.
            CanFinish = Model.IsValid;
        }

        public int ChildWizardIndex { get; private set; }

        #endregion
    }
}
