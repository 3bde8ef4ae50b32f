/*
 * Creates a BarViewModel for each Bar shape that the base binder hands over, pairing the view with
 * its BarInfo model.
 */
using System.Windows;
using BarViewModels;
using BarViewModel = BarViewModels.BarViewModel;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace BarBinding
{
    class BarProjectViewBinder : ProjectViewBinderBase<BarInfo, Bar>
    {
        /// <summary>
        /// The design item and related project are ignored here.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, Bar view, BarInfo model, FsProject relatedProject)
        {
            return new BarViewModel(view, model);
        }
    }
}
