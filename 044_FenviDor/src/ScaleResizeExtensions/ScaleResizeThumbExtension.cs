/*
 * Replaces the generic resize-thumb extension for Scale items. It passes true for both base
 * constructor flags and supplies a ScaleResizeOperation, built over the extended item, whenever
 * the base asks for one.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Resize;
using Presentation = FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace ScaleResizeExtensions
{
    [ExtensionFor(typeof(Presentation.Shapes.Scale), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class ScaleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public ScaleResizeThumbExtension()
            : base(
                true,
                true)
        { }

        protected override IResizeOperation CreateResizeOperation()
        {
            return new ScaleResizeOperation(this.ExtendedItem);
        }
    }
}
