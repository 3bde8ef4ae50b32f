/*
 * Connects the OperateLog view to its OperateLogInfo model: the binder builds a view model for
 * each view, which binds at once and names its component style key.
 */
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using OperateLogViewModels;

namespace OperateLogBinders
{
    class OperateLogBinder : ProjectViewBinderBase<OperateLogInfo, OperateLog> 
    {
        /// <summary>
        /// Ignores designItem and project; only the view and its model reach the view model.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, OperateLog view, OperateLogInfo model, FsProject project)
        {
            return new OperateLogViewModel(view, model);
        }
    }
}

namespace OperateLogViewModels
{
    class OperateLogViewModel : ViewModelBase<OperateLog, OperateLogInfo>
    {
        public OperateLogViewModel(OperateLog view, OperateLogInfo model) : base(view, model)
        {
            Bind();
        }

        /// <summary>
        /// Overrides the base lookup to return the operate-log style key.
        /// </summary>
        protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.OperateLogStyleKey;
        }
    }
}
