/*
 * Keeps at most one search-and-replace view model alive and shows it as a window.
 * ShowSearchAndReplace gets the view model from GetSearchAndReplaceViewModel, which resolves and
 * caches it on first use. It then sets the requested mode and either activates the window that is
 * already open or opens a new fixed-height dialog. When the project closes, the handler closes and
 * disposes the cached view model and clears the field, so the next show call builds a fresh one.
 */
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Commons.Services;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.Library;
using FenviDor.View;

namespace FenviDor.Hmi.SearchAndReplace
{
    public class SearchAndReplaceManager
    {
        #region Fields

        private readonly IDependencyResolver dependencyResolver;
            
        private readonly IWindowManager windowManager;

        private readonly IStringParser stringParser;
        
        /// <summary>
        /// Cached view model; null until the first show call and again after the project closes.
        /// </summary>
        private SearchAndReplaceViewModel searchAndReplaceViewModel;

        #endregion
        
        #region Constructors and Destructors

        public SearchAndReplaceManager([NotNull] IDependencyResolver resolver, [NotNull] IWindowManager windowManager, [NotNull]IStringParser stringParser, [NotNull] IHmiProjectService projectService)
        {
            #region Argument Check

            if (resolver == null)
            {
                throw new System.ArgumentNullException("resolver");
            }

            if (windowManager == null)
            {
                throw new System.ArgumentNullException("windowManager");
            }

            if (stringParser == null)
            {
                throw new System.ArgumentNullException("stringParser");
            }

            if (projectService == null)
            {
                throw new System.ArgumentNullException("projectService");
            }

            #endregion

            this.dependencyResolver = resolver;
            this.windowManager = windowManager;
            this.stringParser = stringParser;

            // This subscription is what lets the cached view model be torn down when a project
            // closes.
            projectService.ProjectClosed += ProjectService_ProjectClosed;
        }

        private void ProjectService_ProjectClosed(object sender, HmiProjectEventArgs e)
        {
            if (searchAndReplaceViewModel != null)
            {                
                try
                {
                    // A NotSupportedException from TryClose is swallowed so that disposal and
                    // clearing the field still run.
                    this.searchAndReplaceViewModel.TryClose();
                }
                catch (System.NotSupportedException)
                {
                }

                this.searchAndReplaceViewModel.Dispose();
                this.searchAndReplaceViewModel = null;
            }
        }

        #endregion
        #region Public Methods and Operators

        public void ShowSearchAndReplace(SearchAndReplaceType searchAndReplaceType = SearchAndReplaceType.Search)
        {
            var viewModel = this.GetSearchAndReplaceViewModel();
            // The mode is set on every call, so an open dialog switches to the requested mode
            // before it is activated.
            viewModel.SearchAndReplaceType = searchAndReplaceType;

            // GetView yields a Window only while a view is attached; in that case the dialog is
            // already open and is brought forward instead of opening a second one.
            var window = viewModel.GetView() as Window;
            if (window != null)
            {
                window.Activate();
            }
            else
            {
                this.windowManager.ShowWindow(viewModel, settings: WindowManagerSettings.GetNoResizeFixedHeightDialogSettings(550));
            }
        }

        #endregion

        #region Methods

        private SearchAndReplaceViewModel GetSearchAndReplaceViewModel()
        {
            SearchAndReplaceViewModel viewModel;

            // Returning the cached instance keeps a single dialog, and its state, across repeated
            // show calls.
            if (this.searchAndReplaceViewModel != null)
            {
                return this.searchAndReplaceViewModel;
            }
            
            viewModel = this.dependencyResolver.Resolve<SearchAndReplaceViewModel>();
            // The title comes from the string parser's resource syntax rather than a literal.
            viewModel.DisplayName = this.stringParser.Parse("${res:查找与替换}");
            this.searchAndReplaceViewModel = viewModel;

            return viewModel;
        }

        #endregion

    }
}
