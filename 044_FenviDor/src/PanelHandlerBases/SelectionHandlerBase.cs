/*
 * Base for behaviors whose mouse-down only performs selection clicking; ArcSelectionHandler
 * inherits it unchanged.
 */
using DesignerHandlers;
using ICSharpCode.WpfDesign;

namespace PanelHandlerBases
{
    /// <summary>
    /// 鼠标按下时只处理选中点击的Behavior基类
    /// </summary>
    internal abstract class SelectionHandlerBase : SelectionBehaviorBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Delegates to the inherited HandleSelectionClick with unchanged arguments.
            HandleSelectionClick(designPanel, e, result);
        }
    }
}
