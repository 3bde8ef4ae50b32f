/*
 * Replaces FrameworkElementSelectionHandler for Scale elements and chooses the mouse-down handling
 * from the scale's type.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FrameworkElementExtensions;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows.Input;

namespace ScaleExtensions
{
    [ExtensionFor(typeof(Scale), OverrideExtension = typeof(FrameworkElementSelectionHandler))]
    class ScaleSelectionHandler : MouseGestureExtension
    {
        public override void HandleSelectionMouseDown(ICSharpCode.WpfDesign.ObraFenPanel designPanel, MouseButtonEventArgs e, ICSharpCode.WpfDesign.DesignPanelHitTestResult hitTest)
        {
            // A scale of type PanelScale gets panel-style selection. Every other scale type gets
            // the default selection handling that other framework elements use.
            if ((ExtendedItem.View as Scale).ScaleParameter.ScaleType == ScaleType.PanelScale)
            {
                this.PanelHandleSelectionMouseDown(designPanel, e, hitTest);
            }
            else
            {
                this.DefaultHandleSelectionMouseDown(designPanel, e, hitTest);
            }
        }
    }
}
