/*
 * Provides the designer binder for Bar shapes; its overridden hook pairs the Bar view with its
 * BarInfo part in a new BarViewModel.
 */
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using BarViewModels;
using BarViewModel = BarViewModels.BarViewModel;

namespace BarBinding
{
    internal class BarViewBinder : ProjectViewBinderBase<BarInfo, Bar>
    {
        /// <summary>
        /// Each call builds a fresh view model from the view and part alone.
        /// </summary>
        protected override object CreateViewModel(DesignItem item, Bar view, BarInfo part,
            FsProject project)
        {
            return new BarViewModel(view, part);
        }
    }
}
