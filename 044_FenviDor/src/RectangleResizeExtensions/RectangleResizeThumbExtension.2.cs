/*
 * Replaces the generic resize-thumb extension for Rectangle items and supplies a
 * RectangleResizeOperation, built over the extended item, as its resize operation.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace RectangleResizeExtensions
{
    [ExtensionFor(typeof(Rectangle), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class RectangleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new RectangleResizeOperation(this.ExtendedItem);
        }
    }
}
