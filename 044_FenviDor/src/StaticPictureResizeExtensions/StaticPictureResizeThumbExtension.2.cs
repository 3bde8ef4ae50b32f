/*
 * Replaces the generic resize-thumb extension for StaticPicture items and supplies a
 * ProportionalResizeOperation, built over the extended item, as the operation the base extension
 * uses.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using ShapeResizeOperations;

namespace StaticPictureResizeExtensions
{
    [ExtensionFor(typeof(StaticPicture), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class StaticPictureResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new ProportionalResizeOperation(this.ExtendedItem);
        }
    }
}
