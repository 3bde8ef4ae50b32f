/*
 * Registers a resize-thumb extension for Scale shapes. Through OverrideExtension it takes the
 * place of GraphicsBaseResizeThumbExtension for those shapes. The constructor passes true, true to
 * the base class. CreateResizeOperation returns a ResizeOperation built over the design item the
 * extension is attached to.
 */
namespace ScaleResizeExtensions
{
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Extensions;
    using global::FenviDor.GraphicsDesigner.Extensions.Resize;
    using global::FenviDor.GraphicsDesigner.Operations.Resize;
    using global::FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    ///     表示项目的大小改变操作柄拓展，用于处理按下改变大小拇指后操作的状态。
    /// </summary>
    [ExtensionFor(typeof (Scale), OverrideExtension = typeof (GraphicsBaseResizeThumbExtension))]
    internal class ScaleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        ///     初始化 ScaleResizeThumbExtension 类的新实例。
        /// </summary>
        public ScaleResizeThumbExtension() : base(true, true)
        {
        }

        /// <summary>
        ///     创建一个新的大小改变操作。
        /// </summary>
        /// <returns> 大小改变操作<see cref="ResizeOperation"/> </returns>
        protected override IResizeOperation CreateResizeOperation()
        {
            // A new operation is created on every call, bound to ExtendedItem.
            return new ResizeOperation(ExtendedItem);
        }
    }
}
