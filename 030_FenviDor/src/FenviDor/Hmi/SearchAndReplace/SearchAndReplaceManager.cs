using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.View;
using IDependencyResolver = Torvoto.Infrastructure.IDependencyResolver;

namespace FenviDor.Hmi.SearchAndReplace
{
  /// <summary>
  /// Defines a searchandreplace manager.
  /// </summary>
  public class SearchAndReplaceManager
  {
    private readonly IDependencyResolver _resolver;
    private readonly IWindowManager _windowManager;
    private SearchAndReplaceViewModel _viewModel;

    private readonly IStringParser _stringParser;

    /// <summary>
    /// Initializes a new instance of the <see cref="SearchAndReplaceManager"/> class.
    /// </summary>
    /// <param name="resolver">The resolver.</param>
    /// <param name="windowManager">The window manager.</param>
    /// <param name="projectService">The projectService.</param>
    /// <param name="stringParser">The string parser.</param>
    public SearchAndReplaceManager(
      [NotNull] IDependencyResolver resolver, 
      [NotNull] IWindowManager windowManager,
      [NotNull] IStringParser stringParser,
      [NotNull] IHmiProjectService projectService )
    {
      if (resolver == null)
      {
        throw new ArgumentNullException("resolver");
      }

      if (windowManager == null)
      {
        throw new ArgumentNullException("windowManager");
      }

      if (stringParser == null)
      {
        throw new ArgumentNullException("stringParser");
      }

      if (projectService == null)
      {
        throw new ArgumentNullException("projectService");
      }

      _resolver = resolver;
      _windowManager = windowManager;
      _stringParser = stringParser;
      projectService.ProjectClosed +=new EventHandler<HmiProjectEventArgs>(ProjectService_ProjectClosed);
    }

    /// <summary>
    /// Handles the ProjectClosed event of the ProjectService control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">FenviDor.Hmi.Project.HmiProjectEventArgs instance containing the event data.</param>
    private void ProjectService_ProjectClosed(object sender, HmiProjectEventArgs e)
    {
      // Does nothing if the dialog was never opened or was already torn down.
      if (_viewModel != null)
      {
        try
        {
          // A NotSupportedException from TryClose is swallowed so the view model is still disposed
          // and cleared below.
          _viewModel.TryClose();
        }        
        catch(NotSupportedException)
        { }
        _viewModel.Dispose();
        // Cleared so the next ShowSearchAndReplace resolves a fresh view model.
        _viewModel = null;
      }
    }

    /// <summary>
    /// Shows the SearchAndReplace window.
    /// </summary>
    /// <param name="searchAndReplaceType">the current page type</param>
    public void ShowSearchAndReplace(SearchAndReplaceType searchAndReplaceType = SearchAndReplaceType.Search)
    {
      var viewModel = this.GetViewModel();
      // Set before the window is shown or activated, so a dialog that is already open switches to
      // the requested mode.
      viewModel.SearchAndReplaceType = searchAndReplaceType;      

      // A non-null Window means the dialog is already open, so it is brought to the front instead
      // of opening a second one.
      var view = viewModel.GetView(null) as System.Windows.Window;
      if (view != null)
      {
        view.Activate();
      }
      else
      {
        // First show only: a fixed height of 550 with no resizing.
        _windowManager.ShowWindow(viewModel, null, WindowManagerSettings.GetNoResizeFixedHeightDialogSettings(550));
      }
    }

    /// <summary>
    /// Gets the view model.
    /// </summary>
    /// <returns>The SearchAndReplaceViewModel</returns>
    private SearchAndReplaceViewModel GetViewModel()
    {
      // Resolved once and reused on every call until the project closes.
      if (_viewModel == null)
      {
        var viewModel = _resolver.Resolve<SearchAndReplaceViewModel>();
        
        viewModel.DisplayName = _stringParser.Parse("${res:查找与替换}");

        _viewModel = viewModel;
      }

      return _viewModel;
    }
  }
}
