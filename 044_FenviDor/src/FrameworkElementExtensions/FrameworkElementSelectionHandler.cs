/*
 * Registers for every FrameworkElement in the designer and sends selection mouse-downs to
 * DefaultHandleSelectionMouseDown. Other extensions can replace it for particular types through
 * OverrideExtension.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;

namespace FrameworkElementExtensions
{
    [ExtensionFor(typeof(FrameworkElement))]
    internal class FrameworkElementSelectionHandler : MouseGestureExtension
    {
        public override void HandleSelectionMouseDown(ICSharpCode.WpfDesign.ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, ICSharpCode.WpfDesign.DesignPanelHitTestResult hitTest)
        {
            this.DefaultHandleSelectionMouseDown(designPanel, e, hitTest);
        }
    }
}
