/*
 * Menu command that adds a web camera only if the active design's graphics hold none yet;
 * otherwise it shows a localized warning and draws nothing.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Services;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class WebCameraCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            int cameraCount = 0;
            // Scans every graphic in the active view's graphics provider and counts the
            // WebCameraInfo items.
            foreach (var item in ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider().Graphics)
            {
                if (item is WebCameraInfo)
                {
                    cameraCount++;
                }
            }
            // With one camera already present the count is 1, so a second one is refused before
            // anything is drawn.
            if (cameraCount >= 1)
            {
                Fs.MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Camera.Attention.The.maximum.number.of.camera.components.used.in.the.current.window.is}"));
                return;
            }
            GraphDrawingService.DrawWebCamera();
        }
    }

}
