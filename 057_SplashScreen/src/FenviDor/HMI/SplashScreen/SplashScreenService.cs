/*
 * Opens the splash screen configuration as a workbench document, reusing an existing one. Each
 * call builds a new view model and binds it to its view. If a SplashScreenViewContent is already
 * open, that window is brought forward and the new view model is not shown.
 */
using System.Linq;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Project;
using FenviDor.UndoRedo;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.SplashScreen
{
    public class SplashScreenService
    {
        #region 打开

        [Torvoto.Core.Service("OpenConfigSplashScreen")]
        public static void OpenConfigSplashScreen()
        {
            var viewModel = new SplashScreenConfigViewModel();
            var view = viewModel.GetView(null) as SplashScreenConfigView;
            ViewModelBinder.Bind(viewModel, view, null);
            IViewContent windowContent = WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault(t => t is SplashScreenViewContent);
            if (windowContent == null)
            {
                var splashScreenViewContent = new SplashScreenViewContent(viewModel);
                WorkbenchSingleton.Workbench.ShowView(splashScreenViewContent);
            }
            else
            {
                windowContent.WorkbenchWindow.SelectWindow();
            }
        }

        #endregion
    }
}
