/*
 * Replaces the generic resize-thumb extension for Table items and only sets maintainXY and
 * maintainScale to true; because CreateResizeOperation is not overridden, the base's resize
 * operation is kept.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Resize;
using Presentation = FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace TableResizeExtensions
{
    [ExtensionFor(typeof(Table), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class TableResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public TableResizeThumbExtension()
            : base(
                maintainXY: true,
                maintainScale: true)
        { }
    }
}
