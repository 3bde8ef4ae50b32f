/*
 * Supplies the resize thumbs for Bar shapes, replacing the generic graphics resize extension and
 * handing each resize to a BarResizeOperation built for the item being extended.
 */
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using BarResizeOperations;

namespace BarResizeExtensions
{
    [ExtensionFor(typeof(Bar), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class BarResizeExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        /// Unlike the Ellipse and QR code extensions, which implicitly use the parameterless base
        /// constructor, this one passes two true flags.
        /// </summary>
        public BarResizeExtension()
            : base(true, true)
        {
        }

        protected override IResizeOperation CreateResizeOperation()
        {
            return new BarResizeOperation(ExtendedItem);
        }
    }
}
