/*
 * Base for shape extensions whose selection mouse-down always goes to xvxanPxY3T, unlike
 * ScaleExtension, which chooses the handler by scale type.
 */
using System.Windows.Input;
using ICSharpCode.WpfDesign;

namespace SelectionExtensions
{
    internal abstract class SelectionExtensionBase : MouseSelectionBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            this.xvxanPxY3T(panel, e, result);
        }
    }
}
