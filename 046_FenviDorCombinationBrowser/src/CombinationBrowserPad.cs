/*
 * Hosts the combination browser as a SharpDevelop pad. It builds the view model and its view once
 * and binds them with Caliburn.Micro. It refills the category tabs from the current project's
 * component library each time the pad's control is read or a project loads. When a project closes,
 * the model is cleared and the view hidden.
 */
using System.Windows;

using ICSharpCode.SharpDevelop;
using System.Windows.Controls;
using FenviDor.Project;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.Core;
using FenviDor.View;
using Torvoto.Presentation;
using Torvoto.Obdetor.Commons;
using Microsoft.Win32;
using Caliburn.Micro;
using FenviDor.ComponentLibrary;


namespace FenviDor.CombinationBrowser
{
    public class CombinationBrowserPad:AbstractPadContent
    {        
        private CombinationBrowserViewModel _viewModel;
        private CombinationBrowserView _view;
        public override object Control
        {
            get
            {
                // Runs on every read, so the tabs match the current project even if the pad was
                // created after the load event fired.
                InitProject();
                return _view;
            }
        }
        
        public CombinationBrowserPad()
		{
			_viewModel=new CombinationBrowserViewModel();
			_view=_viewModel.GetView() as CombinationBrowserView;
			Caliburn.Micro.ViewModelBinder.Bind(_viewModel,_view,null);
			FsProjectService.ProjectLoaded+=OnProjectLoaded;
			FsProjectService.ProjectClosed+=OnProjectClosed;
		}
		
		private void OnProjectClosed (object sender,FsProjectEventArgs e)
		{
			_viewModel.Model=null;
			_view.Visibility=Visibility.Hidden;
		}		
		private void OnProjectLoaded(object sender,FsProjectEventArgs e)
		{
			InitProject();
		}		
		void InitProject()
		{
			// With no open project the view is only hidden, and the model and tabs are left as
			// they were.
			if(FsProjectService.CurrentProject==null)
			{
				_view.Visibility=Visibility.Hidden;
				return;
			}
			_view.Visibility=Visibility.Visible;
			_viewModel.Model=FsProjectService.CurrentProject.ComponentLib;
			// Clearing first keeps repeated calls from duplicating tabs, and each category gets a
			// fresh tab view model.
			_viewModel.Items.Clear();
			foreach(var category in _viewModel.Model.Category)
			{
				_viewModel.Items.Add(new ComponentLibCategoryViewModel(category));
			}
			if(_viewModel.Items!=null&&_viewModel.Items.Count>0)
			{
				_viewModel.SelectedItem=_viewModel.Items[0];
			}
		}
		public override void Dispose ()
		{
			base.Dispose ();
			// Unhooks the static project events so they no longer reference this disposed pad.
			FsProjectService.ProjectLoaded-=OnProjectLoaded;
			FsProjectService.ProjectClosed-=OnProjectClosed;
		}
    }
}
