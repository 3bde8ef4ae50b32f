/*
 * Menu command that draws a QR code by delegating to GraphDrawingService.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class QRCodeCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            GraphDrawingService.DrawQRCode();
        }
    }
}
