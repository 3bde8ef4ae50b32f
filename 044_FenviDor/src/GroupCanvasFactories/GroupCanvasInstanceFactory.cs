/*
 * Registers GroupCanvasInstanceFactory for GroupCanvas in place of PanelInstanceFactory, so
 * GroupCanvas instances are created through the plain CustomInstanceFactory behaviour instead of
 * the panel factory's.
 */
namespace GroupCanvasFactories
{
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Designer.Extensions;
    using ICSharpCode.WpfDesign.Extensions;

    using System.Windows;
    using FenviDor.GraphicsDesigner.Presentation;
    using System.Windows.Controls;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// CustomInstanceFactory
    /// </summary>
    [ExtensionFor(typeof(GroupCanvas),OverrideExtension = typeof(PanelInstanceFactory))]
    internal class GroupCanvasInstanceFactory : CustomInstanceFactory
    {
        /// <summary>
        /// Nothing is added to the base behaviour; the class exists for its attribute registration.
        /// </summary>
        public GroupCanvasInstanceFactory()
        {
        }
    }
}
