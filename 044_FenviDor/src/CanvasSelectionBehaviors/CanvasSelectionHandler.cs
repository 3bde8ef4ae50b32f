/*
 * Serves as the Canvas mouse-down behavior and overrides both the generic element and panel
 * selection handlers. A left double click notifies the command service, a left single click starts
 * a rubber-band selection from the hit item, and a right press selects the hit item.
 */
using System.Windows.Controls;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using CursorInterop;
using DesignerGestures;
using FrameworkElementBehaviors;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace CanvasSelectionBehaviors
{
    /// <summary>  
    /// 处理Canvas相关的Behavior
    /// </summary>  
    [ExtensionFor(typeof (Canvas), OverrideExtension = typeof (FrameworkElementSelectionHandler))]
    [ExtensionFor(typeof (Canvas), OverrideExtension = typeof (ICSharpCode.WpfDesign.Designer.Extensions.PanelSelectionHandler))]
    internal class CanvasSelectionHandler : BehaviorExtension, IHandlePointerToolMouseDown
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registers this instance as the item's IHandlePointerToolMouseDown behavior, after
            // base initialization has run.
            ExtendedItem.AddBehavior(typeof (IHandlePointerToolMouseDown), this);
        }

        /// <summary>  
        /// 这个函数是集中处理选中的时候效果。  
        /// </summary>  
        /// <param name="designPanel">设计区域。</param>  
        /// <param name="e">鼠标事件参数。</param>  
        /// <param name="result">hit点的结果。</param>  
        public void HandleSelectionMouseDown(ObraFenPanel designPanel, System.Windows.Input.MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // 左击  
            if (MouseCursorHelper.IsLeftButtonClicked(e))
            {
                // The event is marked handled before branching, so both left-click paths consume
                // it.
                e.Handled = true;

                // 双击  
                if (e.ClickCount != 1)
                {
                    // Any ClickCount other than 1, such as 2, takes this path and skips the rubber
                    // band.
                    ServiceContainerExtension.GetCommandService(ExtendedItem.Services).NotifyDesignerDoubleClicked();
                    return;
                }

                // 单击，开始拖动手势  
                new RubberBandSelectGesture(result.ModelHit).Start(designPanel, e);
                return;
            }

            // 右击  
            if (MouseCursorHelper.IsRightButtonDown(e))
            {
                // Replaces the selection with just the hit component; this branch leaves the event
                // unhandled.
                designPanel.Context.Services.Selection.SetSelectedComponents(new[] {result.ModelHit}, SelectionTypes.Auto);
            }
        }
    }
}
