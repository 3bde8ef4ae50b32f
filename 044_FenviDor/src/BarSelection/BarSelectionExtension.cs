namespace BarSelection
{
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// Represents the selection extension used for bars.
    /// </summary>
    [ExtensionFor(typeof(Bar), OverrideExtension = typeof(BarSelectionOverride))]
    internal class BarSelectionExtension : HandleTextOperationFactoryExtensionBase
    {
        #region Methods
        /// <summary>
        /// Handles the mouse down on the selection.
        /// </summary>
        /// <param name="designPanel">The design panel.</param>
        /// <param name="mouseButtonEventArgs">The event arguments.</param>
        /// <param name="designPanelHitTestResult">The hit test result.</param>
        public override void HandleSelectionMouseDown(
            ICSharpCode.WpfDesign.ObraFenPanel designPanel,
            System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs,
            ICSharpCode.WpfDesign.DesignPanelHitTestResult designPanelHitTestResult)
        {
            // The cast assumes the extended view is a Bar, which the ExtensionFor attribute on
            // this class registers for. Only the Label style takes the text selection path. Every
            // other bar style keeps the default selection behaviour.
            if (((Bar)this.ExtendedItem.View).BarShape != BarShape.Label)
            {
                this.DefaultHandleSelectionMouseDown(designPanel, mouseButtonEventArgs, designPanelHitTestResult);
            }
            else
            {
                // A Label bar routes the click to text handling so its text can be edited in
                // place.
                this.HandleTextSelectionMouseDown(designPanel, mouseButtonEventArgs, designPanelHitTestResult);
            }
        }
        #endregion
    }
}
