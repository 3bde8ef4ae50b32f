/*
 * Chooses how a mouse-down that selects a Bar on the design panel is handled, picking one of two
 * inherited handlers by the bar's shape; it is registered for Bar in place of
 * FrameworkElementSelectionHandler.
 */
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using DesignerHandlers;
using FrameworkElementBehaviors;

namespace BarSelectionExtensions
{
    [ExtensionFor(typeof(Bar), OverrideExtension = typeof(FrameworkElementSelectionHandler))]
    internal class BarSelectionExtension : SelectionBehaviorBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Only Horizontal bars go to HandleSelectionClick; every other BarShape value falls to
            // HandleMouseDownHit.
            if ((this.ExtendedItem.View as Bar).BarShape == BarShape.Horizontal)
            {
                HandleSelectionClick(designPanel, e, result);
            }
            else
            {
                HandleMouseDownHit(designPanel, e, result);
            }
        }
    }
}
