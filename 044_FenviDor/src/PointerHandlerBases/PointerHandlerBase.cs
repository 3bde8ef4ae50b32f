/*
 * Base for behaviors whose mouse-down goes to drag handling; LineSelectionHandler inherits it
 * unchanged.
 */
using DesignerHandlers;
using ICSharpCode.WpfDesign;

namespace PointerHandlerBases
{
    /// <summary>
    /// 鼠标按下时处理拖动的Behavior基类
    /// </summary>
    internal abstract class PointerHandlerBase : SelectionBehaviorBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Delegates to the inherited HandleDragMouseDown with unchanged arguments.
            HandleDragMouseDown(designPanel, e, result);
        }
    }
}
