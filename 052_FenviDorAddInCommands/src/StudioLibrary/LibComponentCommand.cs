/*
 * Shows the component library browser as a modal dialog. It holds one category tab per category of
 * the current project's component library, with the first tab selected when any exist.
 */
using Caliburn.Micro;
using FenviDor.CombinationBrowser;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class LibComponentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            CombinationBrowserViewModel viewModel = new CombinationBrowserViewModel();
            // The library and its category tabs, as the component library pad's InitProject gives them.
            viewModel.Model = FenviDor.Project.FsProjectService.CurrentProject.ComponentLib;
            foreach (var category in viewModel.Model.Category)
            {
                viewModel.Items.Add(new ComponentLibCategoryViewModel(category));
            }
            // An empty library leaves no tab selected.
            if (viewModel.Items.Count > 0)
            {
                viewModel.SelectedItem = viewModel.Items[0];
            }
            IoC.Get<IWindowManager>().ShowDialog(viewModel);
        }
    }
}
