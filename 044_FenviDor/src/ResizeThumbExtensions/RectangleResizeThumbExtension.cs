/*
 * Registers a resize-thumb extension for Rectangle items that replaces the generic
 * GraphicsBaseResizeThumbExtension, so resizing runs a RectangleResizeOperation built on the
 * extended design item.
 */
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace ResizeThumbExtensions
{
    [ExtensionFor(typeof(Rectangle), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class RectangleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IResizeOperation CreateResizeOperation()
        {
            return new RectangleResizeOperation(ExtendedItem);
        }
    }
}
