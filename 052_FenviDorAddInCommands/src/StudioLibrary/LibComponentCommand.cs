using Caliburn.Micro;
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
            ComponentLibraryViewModel viewModel = new ComponentLibraryViewModel();
            IoC.Get<IWindowManager>().ShowDialog(viewModel);
        }
    }
}
