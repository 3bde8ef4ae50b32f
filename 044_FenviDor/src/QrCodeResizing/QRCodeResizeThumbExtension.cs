/*
 * Makes QR code elements use a graphics resize operation on the extended item in place of the
 * general resize-thumb extension.
 */
namespace QrCodeResizing {
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// QrCode的拉伸
    /// </summary>
    [ExtensionFor(typeof(QRCode), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class QrCodeResizeThumbExtension : GraphicsBaseResizeThumbExtension {
        /// <summary>
        /// 生产图元的拉伸操作
        /// </summary>
        /// <returns></returns>
        protected override IResizeOperation CreateResizeOperation()
        {
            // Each call returns a new operation bound to the QR code item this extension is
            // attached to.
            return new GraphicsResizeOperation(this.ExtendedItem);
        }
    }
}
