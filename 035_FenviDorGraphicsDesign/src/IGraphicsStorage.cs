using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形存储.
    /// </summary>
    public interface IGraphicsStorage
    {
        /// <summary>
        /// 添加图形.
        /// </summary>
        /// <param name="graphic">
        /// 要添加的图形.
        /// </param>
        /// <param name="designItem">
        /// 对应的设计项.
        /// </param>
        void AddGraphic(IGraphic graphic, DesignItem designItem);

        /// <summary>
        /// 移除图形.
        /// </summary>
        /// <param name="graphic">
        /// 要移除的图形.
        /// </param>
        /// <param name="designItem">
        /// 对应的设计项.
        /// </param>
        void RemoveGraphic(IGraphic graphic, DesignItem designItem);
    }
}
