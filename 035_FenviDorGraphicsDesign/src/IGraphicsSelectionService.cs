namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形选择服务.
    /// </summary>
    public interface IGraphicsSelectionService
    {
        /// <summary>
        /// 选择图形.
        /// </summary>
        /// <param name="graphic">
        /// 要选择的图形.
        /// </param>
        /// <param name="showSetting">
        /// 是否显示设置页面.
        /// </param>
        /// <param name="bringIntoView">
        /// 是否移动到图形上.
        /// </param>
        void SelectGraphics(IGraphic graphic, bool showSetting, bool bringIntoView);
    }
}
