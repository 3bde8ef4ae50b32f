/*
 * Supplies the designer binder that pairs an OperateLog view with its OperateLogInfo part and
 * creates the view model that the base binder attaches to the design item.
 */
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using OperateLogModels;

namespace OperateLogBinding
{
    class OperateLogBinder : ProjectViewBinderBase<OperateLogInfo, OperateLog>
    {
        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, OperateLog view, OperateLogInfo part, FsProject project = null)
        {
            return new OperateLogViewModel(view, part);
        }
    }
}
