/*
 * Takes the place of the general graphics resize-thumb extension for Meter items, passing two true
 * flags to the base constructor.
 */
namespace MeterResizeExtensions
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using System.Windows;
    using System.Windows.Forms;
    using ICSharpCode.WpfDesign.Extensions;
    using ICSharpCode.WpfDesign.Adorners;
    using FenviDor.GraphicsDesigner.Presentation.Shapes.Converters;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using ICSharpCode.WpfDesign;

    [ExtensionFor(typeof(Meter), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class MeterResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public MeterResizeThumbExtension():base(true, true)
        {
        }

        /// <summary>
        /// Overrides the base factory so that resizing a Meter goes through ResizeOperation, built
        /// over the extended item with its flag set to true.
        /// </summary>
        protected override IResizeOperation CreateResizeOperation()
        {
            return new FenviDor.GraphicsDesigner.Operations.Resize.ResizeOperation(ExtendedItem, true);
        }
    }
}
