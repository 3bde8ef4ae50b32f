/*
 * Menu command that adds a web camera part to the active design, unless that design's graphics
 * already hold as many camera info objects as the limit allows, in which case it shows a warning
 * instead.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {
    /// <summary>
    /// 相机部件命令响应器
    /// </summary>
    public class WebCameraCommand : AbstractMenuCommand {
        /// <summary>
        /// Per-window limit on camera parts, fixed at one.
        /// </summary>
        private int cameraNumber = 1;
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            int cameraCount = 0;
            var designContext = ActiveGraphicsViewHelper.GetActiveDesignContext();
            // Without an active design context the command does nothing, not even the warning.
            if (designContext != null) {
                var graphicsProvider = designContext.Services.GetGraphicsProvider();
                foreach (var obj in graphicsProvider.Graphics) {
                    if(obj is WebCameraPart.WebCameraInfo){
                        cameraCount++;
                    }
                }
                // With one camera already present, 1 >= 1 holds, so the warning replaces drawing.
                if(cameraCount >= cameraNumber){
                    FenviDor.Services.Fs.MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Camera.Attention.The.maximum.number.of.camera.components.used.in.the.current.window.is}"));
                    return;
                }
                GraphDrawingService.DrawWebCamera();
            }
        }
    }
}
