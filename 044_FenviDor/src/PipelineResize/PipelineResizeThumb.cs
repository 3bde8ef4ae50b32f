/*
 * Gives Pipeline items a resize thumb that hands its resizing to a ResizeSession built on the
 * extended item.
 */
namespace PipelineResize
{
    using ICSharpCode.WpfDesign.Extensions;

    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// OverrideExtension puts this class in place of the base GraphicsBaseResizeThumbExtension for
    /// Pipeline items.
    /// </summary>
    [ExtensionFor(typeof(Pipeline), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class PipelineResizeThumb : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new DesignerResizing.ResizeSession(this.ExtendedItem);
        }
    }
}
