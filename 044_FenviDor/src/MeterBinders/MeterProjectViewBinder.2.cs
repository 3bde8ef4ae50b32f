/*
 * Connects the designer's Meter shapes to MeterInfo models by giving ProjectViewBinderBase a
 * MeterViewModel built from each view and model pair it passes in.
 */
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using MeterViewModels;

namespace MeterBinders
{
    class MeterProjectViewBinder : ProjectViewBinderBase<MeterInfo, Meter>
    {
        public MeterProjectViewBinder()
        {
        }

        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, Meter view, MeterInfo model, FenviDor.Project.FsProject project)
        {
            return new MeterViewModel(view, model);
        }
    }
}
