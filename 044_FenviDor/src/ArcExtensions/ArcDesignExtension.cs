/*
 * Registers ArcDesignExtension as the designer extension for Arc shapes, taking the place of
 * ArcAdorners; all behaviour is inherited from ArcDesignExtensionBase.
 */
namespace ArcExtensions
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Designer.Extensions;
    using ICSharpCode.WpfDesign.Extensions;
    using System.Windows;

    [ICSharpCode.WpfDesign.Extensions.ExtensionFor(typeof(Arc), OverrideExtension=typeof(ArcAdorners))]
    internal class ArcDesignExtension : ArcDesignExtensionBase
    {
    }
}
