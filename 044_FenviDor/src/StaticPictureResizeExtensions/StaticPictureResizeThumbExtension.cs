/*
 * Attaches resize thumbs to StaticPicture shapes in place of the generic extension, keeping the
 * base constructor's default settings.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using ResizeOperations;

namespace StaticPictureResizeExtensions
{
    [ExtensionFor(typeof(StaticPicture), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class StaticPictureResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            // Resizing goes through PictureAspectResizeOperation instead of the base class's
            // operation.
            return new PictureAspectResizeOperation(ExtendedItem);
        }
    }
}
