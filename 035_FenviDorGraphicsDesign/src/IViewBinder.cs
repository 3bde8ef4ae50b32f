using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 对象和视图的绑定器.
    /// </summary>
    public interface IViewBinder
    {
        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">
        /// 图形的视图.
        /// </param>
        /// <param name="model">
        /// 图形模型.
        /// </param>
        void Bind([NotNull] System.Windows.UIElement view, [NotNull] IGraphic model);

        /// <summary>
        /// 解除视图绑定.
        /// </summary>
        /// <param name="view">
        /// 图形的视图.
        /// </param>
        /// <param name="model">
        /// 图形模型.
        /// </param>
        void UnBind([NotNull] System.Windows.UIElement view, [NotNull] IGraphic model);
    }
}
