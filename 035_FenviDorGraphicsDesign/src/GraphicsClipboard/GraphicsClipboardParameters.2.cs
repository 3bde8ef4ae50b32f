namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// 通过GraphicsClipboard获取图形元素的参数。
    /// </summary>
    public class GraphicsClipboardParameters
    {
        /// <summary>
        /// 画幅长度，应该从画幅属性中获取。
        /// </summary>
        public double DesignerWidth { get; private set; }

        /// <summary>
        /// 画幅高度，应该从画幅属性中获取。
        /// </summary>
        public double DesignerHeight { get; private set; }

        /// <summary>
        /// 画幅类型，用来判断粘贴的图形是否合适。
        /// </summary>
        public DesignerType DesignerType { get; private set; }

        /// <summary>
        /// 构造GraphicsClipboardParameters实例。
        /// </summary>
        /// <param name="designerWidth">画幅长度。</param>
        /// <param name="designerHeight">画幅高度。</param>
        /// <param name="designerType">画幅类型。</param>
        public GraphicsClipboardParameters(double designerWidth, double designerHeight, DesignerType designerType)
        {
            // Width, height and kind are stored exactly as given, with no range check, so zero or
            // negative sizes reach the clipboard lookup unchanged; the caller must read them from
            // the target canvas's properties.
            DesignerWidth = designerWidth;
            DesignerHeight = designerHeight;
            // The canvas kind is what the clipboard uses to decide whether a pasted element suits
            // this canvas.
            DesignerType = designerType;
        }
    }
}
