/*
 * Supplies the resize thumbs for QRCode shapes, replacing the generic graphics resize extension
 * and handing each resize to a QRCodeResizeOperation.
 */
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using QRCodeResizeOperations;

namespace QRCodeResizeExtensions
{
    /// <summary>
    /// Declaring this override means QRCode items get this extension in place of the generic one.
    /// </summary>
    [ExtensionFor(typeof(QRCode), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class QRCodeResizeExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            return new QRCodeResizeOperation(ExtendedItem);
        }
    }
}
