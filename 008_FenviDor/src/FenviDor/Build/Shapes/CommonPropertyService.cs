/*
 * Publishes a service that turns fill, dash, shadow, radius and rotate settings into a DrawPrm.
 */
using Torvoto.Core;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace FenviDor.Build.Shapes {
    public class CommonPropertyService {
        [Service("HMI.GetDrawPrm")]
        public static DrawPrm GetDrawPrm(GraphicsFill fill, GraphicsDashStyle dash, GraphicsShadow shadow, GraphicsRadius radius, GraphicsRotate rotate) {
            // Arrow and state are null and both apply flags are false, so no state reaches the pen
            // or brush.
            return GalleryService.CreateDrawPrm(fill, dash, shadow, radius, rotate, null, null, false, false);
        }
    }
}
