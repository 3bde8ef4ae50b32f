/*
 * Hosts the components browser as a pad. The view model and its view are created and bound once.
 * The view model is given a new ComponentsBrowserModel when a project loads and null when it
 * closes. Replacing the model through the view model's setter disposes the previous one, so each
 * swap detaches the old model's window-manager handlers.
 */
using Caliburn.Micro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using ICSharpCode.SharpDevelop.Gui;
using System.Windows;

namespace FenviDor.Components
{
    /// <summary>
    /// 组件浏览器的视图(显示对象)。
    /// </summary>
    public class ComponentsBrowserPad : AbstractPadContent
    {
        readonly ComponentsBrowserViewModel _viewModel;
        readonly ComponentsBrowserView _view;

        public override object Control
        {
            get
            {
                // Each read of Control with a project open builds a fresh model. The setter
                // disposes the one it replaces, so repeated reads rebuild the tree.
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    _viewModel.Model = new ComponentsBrowserModel(HmiServices.ProjectService.CurrentProject.Services.WindowService);
                }
                return _view;
            }
        }

        /// <summary>
        /// 组件浏览器视图的构造方法。
        /// </summary>
        public ComponentsBrowserPad()
        {
            _viewModel = new ComponentsBrowserViewModel();
            // GetView falls back to a new ComponentsBrowserView, so there is a view here to bind
            // the view model to.
            _view = _viewModel.GetView() as ComponentsBrowserView;
            ViewModelBinder.Bind(_viewModel, _view, null);
            HmiServices.ProjectService.ProjectLoaded += ProjectServiceOnProjectLoaded;
            HmiServices.ProjectService.ProjectClosed += ProjectServiceOnProjectClosed;
        }

        private void ProjectServiceOnProjectClosed(object sender, HmiProjectEventArgs e)
        {
            // Setting null disposes the current model and leaves the tree empty until the next
            // project loads.
            _viewModel.Model = null;
        }

        private void ProjectServiceOnProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            _viewModel.Model = new ComponentsBrowserModel(e.Project.Services.WindowService);
        }

        /// <summary>
        /// 析构函数。
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // Disposes the current model so its handlers on the window manager are removed.
            _viewModel.Dispose();

            HmiServices.ProjectService.ProjectLoaded -=ProjectServiceOnProjectLoaded;
            HmiServices.ProjectService.ProjectClosed -= ProjectServiceOnProjectClosed;
        }
    }
}
