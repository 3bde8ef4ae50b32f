namespace FenviDor.Build.Common
{
    /// <summary>
    /// State shared by every GenerateStructNode call while one binary is turned into a tree. The
    /// library node properties stay null until set, so code reading them must allow for a library
    /// not yet built.
    /// </summary>
    public class GenerateContext
    {
        public int LanguageCount { get; set; }

        /// <summary>
        /// 生成根节点
        /// </summary>
        public StructNode RootNode { get; set; }

        /// <summary>
        /// 变量寄存器库节点
        /// </summary>
        public StructNode RegisterLibNode { get; set; }

        /// <summary>
        /// 静态图库节点
        /// </summary>
        public StructNode GalleryLibNode { get; set; }

        /// <summary>
        /// 配方库节点
        /// </summary>
        public StructNode RcpLibNode { get; set; }

        /// <summary>
        /// 音频库节点
        /// </summary>
        public StructNode AudLibNode { get; set; }

        /// <summary>
        /// 字库TT字库节点
        /// </summary>
        public StructNode TtFontLibNode { get; set; }

        /// <summary>
        /// 字库点阵字库节点
        /// </summary>
        public StructNode PicFontLibNode { get; set; }

        /// <summary>
        /// 图片库节点
        /// </summary>
        public StructNode PicLibNode { get; set; }

        /// <summary>
        /// 地址库节点
        /// </summary>
        public StructNode AddressNode { get; set; }

        /// <summary>
        /// 元件库节点
        /// </summary>
        public StructNode ComNode { get; set; }

        /// <summary>
        /// 文本库节点
        /// </summary>
        public StructNode TextLibNode { get; set; }

        /// <summary>
        /// 状态组节点
        /// </summary>
        public StructNode GStateItmNode { get; set; }
    }
}
