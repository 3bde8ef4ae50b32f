/*
 * Overrides the base design extension for Scale elements. The mouse-down handling on selection is
 * chosen by scale type. Continuous scales take the xvxanPxY3T path, and every other type takes
 * RVKaHTSOoQ.
 */
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace ScaleExtensions
{
    /// <summary>
    /// 编辑Scale元素
    /// </summary>
    [ExtensionFor(typeof(Scale), OverrideExtension = typeof(BaseDesignExtension))]
    internal class ScaleExtension : MouseSelectionBase
    {
        public override void HandleSelectionMouseDown(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // xvxanPxY3T is the handler SelectionExtensionBase uses for sectors and sector rings.
            if ((((this).ExtendedItem.View as Scale)).ScaleParameter.ScaleType == ScaleType.Continuous)
            {
                this.xvxanPxY3T(panel, e, result);
                // Returning here keeps a continuous scale from also reaching the RVKaHTSOoQ
                // handler.
                return;
            }

            this.RVKaHTSOoQ(panel, e, result);
        }
    }
}
