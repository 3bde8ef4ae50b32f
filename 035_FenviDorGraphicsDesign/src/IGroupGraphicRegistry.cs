using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 组图形注册服务.
    /// </summary>
    public interface IGroupGraphicRegistry
    {
        /// <summary>
        /// 注册集合图形.
        /// </summary>
        /// <param name="groupInfo">
        /// 集合图形.
        /// </param>
        /// <param name="graphic">
        /// 要注册的图形.
        /// </param>
        /// <param name="designItem">
        /// 设计项.
        /// </param>
        void RegisterGroupGraphic(IGraphicContainer groupInfo, IGraphic graphic, DesignItem designItem);

        /// <summary>
        /// 注销集合图形.
        /// </summary>
        /// <param name="groupInfo">
        /// 组图形.
        /// </param>
        /// <param name="graphic">
        /// 图形.
        /// </param>
        void UnregisterGroupGraphic(IGraphicContainer groupInfo, IGraphic graphic);

        /// <summary>
        /// 注销集合图形.
        /// </summary>
        /// <param name="groupInfo">
        /// 组图形.
        /// </param>
        /// <param name="designItem">
        /// 设计项.
        /// </param>
        void UnregisterGroupGraphic(IGraphicContainer groupInfo, DesignItem designItem);
    }
}
