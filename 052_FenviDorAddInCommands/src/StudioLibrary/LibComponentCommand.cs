using Caliburn.Micro;
using FenviDor.CombinationBrowser;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    /// <summary>
    /// Shows the component library as a modal dialog with a new view model each time.
    /// </summary>
    public class LibComponentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            CombinationBrowserViewModel viewModel = new CombinationBrowserViewModel();
            IoC.Get<IWindowManager>().ShowDialog(viewModel);
        }
    }
}
