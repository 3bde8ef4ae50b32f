namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 图片源类型
    /// </summary>
    public enum ImageSourceType
    {
        /// <summary>
        /// 文件
        /// </summary>
        File,

        /// <summary>
        /// 图库
        /// </summary>
        GraphLib,

        // A textured background with no picture (001's importer sets it for legacy windows).
        Texture,
    }
}
