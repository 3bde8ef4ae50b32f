/*
 * Registers resize-thumb extensions for Sliding and Scale shapes in place of the generic
 * extension. Each one passes true for both base constructor flags. Sliding keeps the base class's
 * resize operation, while Scale supplies its own.
 */
using FenviDor.GraphicsDesigner.Extensions.Resize;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ScaleResize;

namespace SlidingResizeExtensions
{
    [ExtensionFor(typeof(Sliding), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class SlidingResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public SlidingResizeThumbExtension()
            : base(true, true)
        {
        }
    }
}

namespace ScaleResizeExtensions
{
    [ExtensionFor(typeof(Scale), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class ScaleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public ScaleResizeThumbExtension()
            : base(true, true)
        {
        }

        protected override IResizeOperation CreateResizeOperation()
        {
            // Each call returns a new ScaleResizeOperation that wraps the extended item.
            return new ScaleResizeOperation(ExtendedItem);
        }
    }
}
