/*
 * Attaches an adorner to EllipseGraphicsBase design items. Edits run through an
 * EllipseResizeOperation built for the adorned item.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace EllipseExtensions
{
    [ExtensionFor(typeof(EllipseGraphicsBase))]
    internal class EllipseExtension : GraphicsAdornerBase
    {
        protected override EditOperation CreateEditOperation()
        {
            // The extended item is passed on as a DesignItem, so the resize operation acts on the
            // same design item this adorner decorates.
            return new EllipseResizeOperation(this.ExtendedItem as DesignItem);
        }

        /// <summary>
        /// Left empty, so a request from the base class to hide the thumbs has no effect.
        /// </summary>
        protected override void HideThumbs()
        {

        }

    }
}
