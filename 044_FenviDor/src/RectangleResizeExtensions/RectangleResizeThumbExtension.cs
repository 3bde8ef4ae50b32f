/*
 * Attaches the shared resize-thumb behaviour to Rectangle shapes in place of the generic
 * extension. It also supplies a RectangleResizeOperation bound to the extended item, so drags on
 * these shapes go through that operation.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace RectangleResizeExtensions
{
    [ExtensionFor(typeof(Rectangle), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class RectangleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new RectangleResizeOperation(ExtendedItem);
        }
    }
}
