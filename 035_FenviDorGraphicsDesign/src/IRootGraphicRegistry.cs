using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 根图形注册服务.
    /// </summary>
    public interface IRootGraphicRegistry
    {
        /// <summary>
        /// 注册图形.
        /// </summary>
        /// <param name="graphic">
        /// 要注册的图形.
        /// </param>
        /// <param name="designItem">
        /// 设计项.
        /// </param>
        void RegisterRootGraphic(IGraphic graphic, DesignItem designItem);

        /// <summary>
        /// 注册图形.
        /// </summary>
        /// <param name="graphic">
        /// 要注册的图形.
        /// </param>
        /// <param name="designItem">
        /// 设计项.
        /// </param>
        /// <param name="zindex">
        /// 图形的层.
        /// </param>
        void RegisterRootGraphic(IGraphic graphic, DesignItem designItem, int zindex);

        /// <summary>
        /// 注销图形.
        /// </summary>
        /// <param name="graphic">
        /// 要注销的图形.
        /// </param>
        void UnregisterRootGraphic(IGraphic graphic);

        /// <summary>
        /// 注销图形.
        /// </summary>
        /// <param name="designItem">
        /// 设计项.
        /// </param>
        void UnregisterRootGraphic(DesignItem designItem);
    }
}
