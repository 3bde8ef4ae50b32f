using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 获取IVisual的服务.
    /// </summary>
    public interface IVisualFactory
    {
        /// <summary>
        /// 获取IVisual实例.
        /// </summary>
        /// <param name="graphic">
        /// 没有与视图连接的图形实例,当前服务处理了一份复制图形然后生成IVisual.
        /// </param>
        /// <returns>
        /// 返回IVisual.
        /// </returns>
        [NotNull]
        IVisual GetVisual([NotNull] IGraphic graphic);

        /// <summary>
        /// 尝试获取IVisual.
        /// </summary>
        /// <param name="graphic">
        /// 要获取的图形.
        /// </param>
        /// <returns>
        /// 如果图形可以获取IVisual,则返回,如果不能,则返回null.
        /// </returns>
        [CanBeNull]
        IVisual TryGetVisual([NotNull] IGraphic graphic);
    }
}
