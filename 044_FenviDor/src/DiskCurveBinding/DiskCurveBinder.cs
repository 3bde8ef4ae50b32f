/*
 * Supplies disk curves to the project binder base. CreateViewModel wraps each view and its info
 * model in a new DiskCurveViewModel and ignores the design item and project.
 */
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace DiskCurveBinding
{    
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    ///功能：圆盘曲线绑定类。
    class DiskCurveBinder : ProjectViewBinderBase<DiskCurveInfo, DiskCurve>
    {
        protected override object CreateViewModel(DesignItem designItem, DiskCurve view, DiskCurveInfo model, FsProject project)
        {
            return new DiskCurveViewModel(view, model);
        }
    }
}
