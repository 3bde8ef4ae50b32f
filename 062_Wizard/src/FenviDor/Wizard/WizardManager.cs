/*
 * Runs the project-creation flow. It shows the main wizard dialog, then hands the chosen name and
 * location to the selected child wizard. When the child wizard's check fails or its own step is
 * unsuccessful, the flow starts again recursively with a fresh dialog. That new dialog is
 * pre-filled from the last accepted one, which the manager keeps between calls. Cancelling returns
 * a result with default values, and any exception is logged and also yields a default result.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;
using System.Xaml;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace FenviDor.Wizard
{
    public class WizardManager
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// This is the last dialog the user accepted; it is kept so that later dialogs from this
        /// manager start with the same choices.
        /// </summary>
        private MainWizardViewModel _preMainWizardViewModel;

        public WizardManager([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");
            _resolver = resolver;
        }

        public IProjectCreateResult CreateProject()
        {
            try
            {
                var mainWizardViewModel = _resolver.Resolve<MainWizardViewModel>();
                if (_preMainWizardViewModel != null)
                {
                    // Caliburn.Micro raises Activated after OnInitialize, so these copied values
                    // replace the defaults the new view model loaded during initialization.
                    mainWizardViewModel.Activated += (sender, e) =>
                    {
                        mainWizardViewModel.Model.ChildWizard =
                            mainWizardViewModel.ChildWizardCollection[_preMainWizardViewModel.ChildWizardIndex];
                        mainWizardViewModel.Model.Name = _preMainWizardViewModel.Model.Name;
                        mainWizardViewModel.Model.Location = _preMainWizardViewModel.Model.Location;
                    };
                }

                var windowManager = GetWindowManager();
                var createResult = new ProjectCreateResult();
                // ShowDialog returns a nullable bool; only an explicit true counts as acceptance,
                // while false or null falls through to the empty result.
                var result = windowManager.ShowDialog(mainWizardViewModel);

                if (result != null && result == true)
                {
                    _preMainWizardViewModel = mainWizardViewModel;

                    var childWizard = mainWizardViewModel.Model.ChildWizard;
                    var projectName = mainWizardViewModel.Model.Name;
                    var projectLocation = mainWizardViewModel.Model.Location;

                    if (!childWizard.Check(projectName, projectLocation))
                    {
                        // The main dialog reopens with the values just entered, because they were
                        // stored in _preMainWizardViewModel first.
                        return CreateProject();
                    }

                    var childResult = childWizard.Show(projectName, projectLocation);
                    if (childResult.Success)
                    {
                        createResult.ProjectFileName = childResult.ProjectFileName;
                        createResult.Name = projectName;
                        createResult.Location = projectLocation;
                        createResult.Success = true;
                    }
                    else
                    {
                        // An unsuccessful child step also loops back to the main dialog instead of
                        // returning a failed result.
                        return CreateProject();
                    }
                }
                return createResult;
            }
            catch (Exception ex)
            {
                LoggingService.Error("create project failed.", ex);
                return new ProjectCreateResult();
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply a different window manager than the one from
        /// Caliburn.Micro's IoC.
        /// </summary>
        protected virtual IWindowManager GetWindowManager()
        {
            return Caliburn.Micro.IoC.Get<IWindowManager>();
        }
    }
}
