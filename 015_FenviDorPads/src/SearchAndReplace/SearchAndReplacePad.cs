/*
 * Hosts the search-and-replace view model and its view as a workbench pad, and keeps them in step
 * with the project service. On project load the view is shown and the model re-initialised; on
 * close the view is collapsed and the model's results are cleared. The constructor applies the
 * current project state once and then subscribes to both events, which Dispose detaches again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// IDE窗口中的查找与替换窗口。
    /// </summary>
    public class SearchAndReplacePad : AbstractPadContent
    {
        private readonly SearchAndReplaceViewModel _viewModel;
        private readonly SearchAndReplaceView _view;

        /// <summary>
        /// 在窗口显示时首次获得焦点的控件。
        /// </summary>
        public override object InitiallyFocusedControl
        {
            // Both properties return the same view instance, so initial focus goes to the whole
            // control.
            get { return _view; }
        }

        /// <summary>
        /// 在窗口显示的内容。
        /// </summary>
        public override object Control
        {
            get { return _view; }
        }

        /// <summary>
        /// IDE窗口中的查找与替换窗口。
        /// </summary>
        public SearchAndReplacePad()
        {
            // The view model creates its own view, and _view holds that instance cast to
            // SearchAndReplaceView.
            _viewModel = new SearchAndReplaceViewModel(IoC.Resolve<IAddressReplacementContextFactory>());
            _view = _viewModel.GetView() as SearchAndReplaceView;

            // A pad created while a project is already open never receives ProjectLoaded for it,
            // so the current state is applied here.
            if (FsProjectService.CurrentProject != null)
            {
                RefreshView(FsProjectService.CurrentProject);
            }
            else
            {
                HideView();
            }

            FsProjectService.ProjectLoaded += Fs1ProjectServiceProjectLoaded;
            FsProjectService.ProjectClosed += Fs1ProjectServiceProjectClosed;
        }


        //判断项目是否加载。如果未加载，不显示内容。
        private void Fs1ProjectServiceProjectClosed(object sender, FsProjectEventArgs e)
        {
            HideView();
        }

        private void Fs1ProjectServiceProjectLoaded(object sender, FsProjectEventArgs e)
        {
            RefreshView(e.Project);
        }

        private void RefreshView(FsProject project)
        {
            if (_view.Content is FrameworkElement element)
            {
                element.Visibility = Visibility.Visible;
            }

            // Binding is redone on every load, before ReInit hands the model its project.
            ViewModelBinder.Bind(_viewModel, _view, null);
            _viewModel.ReInit(project);
        }

        private void HideView()
        {
            // The as-cast in the constructor leaves _view null when GetView returns another type.
            if (_view == null) return;

            var fe = _view.Content as FrameworkElement;
            if (fe != null)
            {
                fe.Visibility = Visibility.Collapsed;
            }
            _viewModel?.OnProjectClosed();
        }

        public override void Dispose()
        {
            base.Dispose();
            FsProjectService.ProjectLoaded -= Fs1ProjectServiceProjectLoaded;
            FsProjectService.ProjectClosed -= Fs1ProjectServiceProjectClosed;
        }

        public static void Show()
        {
            // Finds the registered pad descriptor by this class's full name and throws
            // ArgumentNullException if the workbench has none.
            var pad = WorkbenchSingleton.Workbench.PadContentCollection.FirstOrDefault(t => t.Class == typeof(SearchAndReplacePad).FullName);
            if (pad == null)
                throw new ArgumentNullException(nameof(pad));
            WorkbenchSingleton.Workbench.WorkbenchLayout.ActivatePad(pad);
        }
    }
}
