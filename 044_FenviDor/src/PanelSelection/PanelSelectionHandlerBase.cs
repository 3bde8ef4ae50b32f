/*
 * Abstract base class that sends every selection mouse-down to PanelHandleSelectionMouseDown
 * instead of the default handling. Derived classes get this routing without overriding
 * HandleSelectionMouseDown.
 */
using System.Windows;
using System.Windows.Input;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Extensions;

namespace PanelSelection
{
    internal abstract class PanelSelectionHandlerBase : MouseGestureExtension
    {
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e,
            DesignPanelHitTestResult defaultHitTest)
        {
            this.PanelHandleSelectionMouseDown(designPanel, e, defaultHitTest);
        }
    }
}
