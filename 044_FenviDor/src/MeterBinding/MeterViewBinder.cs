/*
 * Provides the designer binder for Meter shapes; its overridden hook pairs the Meter view with its
 * MeterInfo part in a new MeterViewModel.
 */
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using MeterViewModels;
using MeterViewModel = MeterViewModels.MeterViewModel;

namespace MeterBinding
{
    internal class MeterViewBinder : ProjectViewBinderBase<MeterInfo, Meter>
    {
        /// <summary>
        /// Each call builds a fresh view model from the view and part alone.
        /// </summary>
        protected override object CreateViewModel(DesignItem item, Meter view, MeterInfo part,
            FsProject project)
        {
            return new MeterViewModel(view, part);
        }
    }
}
