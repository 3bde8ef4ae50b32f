namespace TableResizeExtensions
{
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Extensions;
    using global::FenviDor.GraphicsDesigner.Extensions.Resize;
    using global::FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    ///     表示项目的表格大小改变操作柄拓展，用于处理按下表格改变大小拇指后操作的状态。
    /// </summary>
    [ExtensionFor(typeof (Table), OverrideExtension = typeof (GraphicsBaseResizeThumbExtension))]
    internal class TableResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        ///     初始化<see cref="TableResizeThumbExtension"/> 类的新实例。
        /// </summary>
        public TableResizeThumbExtension() : base(true, true)
        {
        }
    }
}
