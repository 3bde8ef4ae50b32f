/*
 * Marks a static check, under the service key "HMI.IsGhostRectangle", that tells whether a UI
 * element is the ghost rectangle by delegating to the factory's tag test.
 */
using Torvoto.Core;
using GhostRectangles;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace FenviDor.GraphicsDesigner.Services {
    public static class GhostRectangleAppService {
        [ServiceAttribute("HMI.IsGhostRectangle")]
        public static bool IsGhostRectangle(System.Windows.UIElement element) {
            return GhostRectangleFactory.IsGhostElement(element);
        }
    }
}
