/*
 * Hosts the address browser in a SharpDevelop pad and ties it to the project lifecycle. The
 * constructor builds the view model and takes its view. If a project is already open, it binds
 * them and loads the model from the project directory; otherwise it collapses the view's content.
 * ProjectLoaded shows the content, binds and loads again. ProjectClosed hides the content and
 * calls SaveModel, which also clears the view model's state. Both handlers stay subscribed to
 * FsProjectService until Dispose.
 */
using Caliburn.Micro;
using ICSharpCode.SharpDevelop.Gui;
using System.Windows;
using FenviDor.Project;

namespace FenviDor.AddressBrowser
{
    public class AddressBrowserPad : AbstractPadContent
    {
        private readonly AddressBrowserView _view = null;
        private readonly AddressBrowserViewModel _viewModel = null;
        public override object Control { get { return _view; } }

        public AddressBrowserPad()
        {
            _viewModel = new AddressBrowserViewModel();
            // CreateView in the view model returns an AddressBrowserView, so this cast yields the
            // cached instance.
            _view = _viewModel.GetView() as AddressBrowserView;

            if (FsProjectService.CurrentProject != null)
            {
                // Binding happens before LoadModel so the view is attached when the model's
                // properties first raise change notices.
                ViewModelBinder.Bind(_viewModel, _view, null);
                _viewModel.LoadModel(FsProjectService.CurrentProject.ProjectDirectory);
            }
            else
            {
                var element = _view.Content as FrameworkElement;
                if (element != null)
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }

            // These are static events, so the pad stays reachable from them until Dispose removes
            // the handlers.
            FsProjectService.ProjectLoaded += FS1ProjectService_ProjectLoaded;
            FsProjectService.ProjectClosed += FS1ProjectService_ProjectClosed;
        }

        void FS1ProjectService_ProjectClosed(object sender, System.EventArgs e)
        {
            var framework = _view.Content as FrameworkElement;
            if (framework != null)
            {
                framework.Visibility = Visibility.Collapsed;
            }

            // SaveModel both writes the config and resets the view model, so a later ProjectLoaded
            // must call LoadModel again.
            _viewModel.SaveModel();
        }

        void FS1ProjectService_ProjectLoaded(object sender, FsProjectEventArgs e)
        {
            var framework = _view.Content as FrameworkElement;
            if (framework != null)
            {
                framework.Visibility = Visibility.Visible;
            }

            // Bind runs again on every load because SaveModel emptied the model on the previous
            // close.
            ViewModelBinder.Bind(_viewModel, _view, null);
            _viewModel.LoadModel(e.Project.ProjectDirectory);
        }

        public override void Dispose()
        {
            base.Dispose();

            FsProjectService.ProjectLoaded -= FS1ProjectService_ProjectLoaded;
            FsProjectService.ProjectClosed -= FS1ProjectService_ProjectClosed;
        }
    }
}
