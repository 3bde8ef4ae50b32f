/*
 * Sets up resizing for Meter shapes in place of the general graphics resize thumb extension, so
 * that a resize may change both the control's position and its size. Each resize builds a
 * ResizeOperation on the extended item, with its flag set to true.
 */
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;

using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace MeterResizeExtensions
{
    [ExtensionFor(typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Meter), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class MeterResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public MeterResizeThumbExtension() : base(changePosOfCtrl: true, changeSizeOfCtrl: true)
        { }

        protected override IResizeOperation CreateResizeOperation()
        {
            return new ResizeOperation(this.ExtendedItem, true);
        }
    }
}
