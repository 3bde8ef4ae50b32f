/*
 * Makes GroupCanvas use the plain CustomInstanceFactory, overriding the PanelInstanceFactory that
 * would otherwise apply to it.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;

namespace GroupCanvasFactory
{
    [ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(PanelInstanceFactory))]
    internal class GroupCanvasInstanceFactory : CustomInstanceFactory
    {
    }
}
