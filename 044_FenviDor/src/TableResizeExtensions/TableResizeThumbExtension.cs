/*
 * Attaches resize thumbs to Table shapes in place of the generic extension. It passes true for
 * both base constructor flags and keeps the base class's resize operation.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace TableResizeExtensions
{
    [ExtensionFor(typeof(Table), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class TableResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public TableResizeThumbExtension()
            : base(true, true)
        {
        }
    }
}
