/*
 * Supplies the default mouse-down behavior for any FrameworkElement in the designer.
 * Shape-specific handlers in this code name it as their OverrideExtension to replace it.
 */
using System.Windows;
using DesignerHandlers;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace FrameworkElementBehaviors
{
    /// <summary>  
    /// 处理Shape的默认的Behavior。  
    /// 在具体的控件上添加 AddExtension 可以覆盖当前的Behavior。  
    /// </summary>  
    [ExtensionFor(typeof (FrameworkElement))]
    internal class FrameworkElementSelectionHandler : SelectionBehaviorBase
    {
#region Implements IHandlePointerToolMouseDown

        /// <summary>  
        /// 这个函数是集中处理选中的时候效果。  
        /// </summary>  
        /// <param name="designPanel">设计区域。</param>  
        /// <param name="e">鼠标事件参数。</param>  
        /// <param name="result">hit点的结果。</param>  
        public override void HandleSelectionMouseDown(ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Passes all three arguments straight to the inherited HandleMouseDownHit, with no
            // check of button or click count here.
            HandleMouseDownHit(designPanel, e, result);
        }

#endregion
    }
}
