/*
 * Replaces the default element handler for Scale views and picks the mouse-down handling from the
 * scale's type.
 */
using System.Windows.Controls;
using DesignerHandlers;
using FrameworkElementBehaviors;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace ScaleBehaviors
{
    /// <summary>  
    /// 处理选中的Scale相关的Behavior。  
    /// </summary>  
    [ExtensionFor(typeof (Scale), OverrideExtension = typeof (FrameworkElementSelectionHandler))]
    internal class ScaleSelectionHandler : SelectionBehaviorBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // The extended item's view is read as a Scale to reach its ScaleParameter.
            var temp = this.ExtendedItem.View as Scale;
            // A WithinPolygon scale gets only selection clicking; every other ScaleType falls to
            // HandleMouseDownHit, as the default element handler does.
            if (temp.ScaleParameter.ScaleType == ScaleType.WithinPolygon)
                // 只处理选中点击
                HandleSelectionClick(designPanel, e, result);
            else
                HandleMouseDownHit(designPanel, e, result);
        }
    }
}
