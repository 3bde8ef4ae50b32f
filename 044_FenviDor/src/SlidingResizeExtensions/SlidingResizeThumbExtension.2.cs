namespace SlidingResizeExtensions
{
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Extensions;
    using global::FenviDor.GraphicsDesigner.Extensions.Resize;
    using global::FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    ///     表示项目的滑动大小改变操作柄拓展，用于处理按下滑动改变大小拇指后操作的状态。
    /// </summary>
    [ExtensionFor(typeof (Sliding), OverrideExtension = typeof (GraphicsBaseResizeThumbExtension))]
    internal class SlidingResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        ///     初始化 SlidingResizeThumbExtension 类的新实例。
        /// </summary>
        public SlidingResizeThumbExtension() : base(true, true)
        {
        }
    }
}
