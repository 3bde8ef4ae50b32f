/*
 * Binds a Bar shape to its BarInfo model by overriding CreateViewModel of the generic project
 * binder base.
 */
using BarViewModels;
using BarViewModel = BarViewModels.BarViewModel;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace BarBinders
{
    /// <summary>
    /// 数据绑定器
    /// </summary>
    internal class BarBinder : ProjectViewBinderBase<BarInfo, Bar>
    {
        protected override object CreateViewModel(DesignItem designItem, Bar view, BarInfo model, FsProject project)
        {
            // Constructing it styles the view and sets its data context immediately.
            return new BarViewModel(view, model);
        }
    }
}
