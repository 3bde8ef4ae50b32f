/*
 * Pairs a meter shape with its MeterInfo model: when the base binder asks for a view model, it
 * wraps the two in a new MeterViewModel.
 */
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using MeterViewModels;
using MeterViewModel = MeterViewModels.MeterViewModel;

namespace MeterBinders
{
    internal class MeterProjectViewBinder : ProjectViewBinderBase<MeterInfo, Meter>
    {
        protected override object CreateViewModel(DesignItem designItem, Meter view, MeterInfo model, FsProject fsProject)
        {
            return new MeterViewModel(view, model);
        }
    }
}
