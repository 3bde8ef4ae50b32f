using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 层管理服务.
    /// </summary>
    public interface IGraphicsLayerService
    {
        /// <summary>
        /// 设置层.
        /// </summary>
        void SetZIndex(DesignItem designItem);

        /// <summary>
        /// 获取最大层数.
        /// </summary>
        /// <returns>
        /// 返回最大层数.
        /// </returns>
        int GetMaxZIndex();

        /// <summary>
        /// 获取最小层数.
        /// </summary>
        /// <returns>
        /// 返回最小层数.
        /// </returns>
        int GetMinZIndex();

        /// <summary>
        /// 获取上一层.
        /// </summary>
        /// <param name="item">
        /// 要获取的项.
        /// </param>
        /// <returns>
        /// 返回上一层.
        /// </returns>
        DesignItem GetItemAbove(DesignItem item);

        /// <summary>
        /// 获取下一层.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <returns>
        /// 返回下一层.
        /// </returns>
        DesignItem GetItemBelow(DesignItem item);
    }
}
