/*
 * Gives DiskCurve items a resize thumb that hands its resizing to a thumb resize operation built
 * on the extended item.
 */
namespace DiskCurveResize
{
    using ICSharpCode.WpfDesign.Extensions;

    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// OverrideExtension puts this class in place of the base GraphicsBaseResizeThumbExtension for
    /// DiskCurve items.
    /// </summary>
    [ExtensionFor(typeof(DiskCurve), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class DiskCurveResizeThumb : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new ShapeResizeOperations.ThumbResizeOperation(this.ExtendedItem);
        }
    }
}
