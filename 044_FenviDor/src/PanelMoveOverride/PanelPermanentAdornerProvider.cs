using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;

namespace PanelMoveOverride
{
    /// <summary>
    /// Panel移动
    /// </summary>
    [ExtensionFor(typeof(Panel), OverrideExtension = typeof(PanelMove))]
    internal class PanelPermanentAdornerProvider : PermanentAdornerProvider
    {
    }
}
