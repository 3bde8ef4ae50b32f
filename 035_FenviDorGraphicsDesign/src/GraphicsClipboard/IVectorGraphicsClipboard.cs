namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// 图形数据剪贴板.
    /// </summary>
    public interface IVectorGraphicsClipboard : IGraphicsClipboard
    {
        /// <summary>
        /// 获取当前剪贴板中是否有图形库图形.
        /// </summary>
        bool HasVectorGraphics
        {
            // Narrower than HasGraphics: true only for graphics from the symbol library.
            get;
        }
    }
}
