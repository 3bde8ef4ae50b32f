/*
 * Pairs an OperateLog shape with its OperateLogInfo through ViewModelBase. The only type-specific
 * part is the style key that GetComponentResourceKey returns.
 */
namespace OperateLogBinders
{
    using System.Windows;
    using global::FenviDor.GraphicsDesigner.Binders;
    using global::FenviDor.GraphicsDesigner.Binders.Components;
    using global::FenviDor.Components.Parts.OperateLogPart;

    /// <summary>
    ///     操作日志视图模型，定义了操作日志视图绑定的基本行为。
    /// </summary>
    internal class OperateLogViewModel : ViewModelBase <global::FenviDor.GraphicsDesigner.Presentation.Shapes.OperateLog, OperateLogInfo>
    {
        /// <summary>
        /// The view comes first and the model second, in the same order as ViewModelBase's type
        /// arguments.
        /// </summary>
        public OperateLogViewModel(global::FenviDor.GraphicsDesigner.Presentation.Shapes.OperateLog view, OperateLogInfo model)
            : base(view, model)
        {
            // Bind runs only after the base constructor has received the view and the model.
            Bind();
        }

        /// <summary>
        ///     获取概念的样式键。
        /// </summary>
        /// <returns>
        ///     概念的样式键。
        /// </returns>
        protected override ComponentResourceKey GetComponentResourceKey()
        {
            // This is the operate-log entry from the shared BinderResources keys.
            return BinderResources.OperateLogStyleKey;
        }
    }
}
