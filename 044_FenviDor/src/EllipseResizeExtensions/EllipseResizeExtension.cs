/*
 * Supplies the resize thumbs for Ellipse shapes, replacing the generic graphics resize extension
 * and handing each resize to an EllipseResizeOperation.
 */
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using EllipseResizeOperations;

namespace EllipseResizeExtensions
{
    [ExtensionForAttribute(typeof(Ellipse), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class EllipseResizeExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        /// Because no constructor is declared, the base's parameterless constructor runs here.
        /// </summary>
        protected override IResizeOperation CreateResizeOperation()
        {
            return new EllipseResizeOperation(ExtendedItem);
        }
    }
}
