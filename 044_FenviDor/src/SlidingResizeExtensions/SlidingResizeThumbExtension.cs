/*
 * Replaces the generic resize-thumb extension for Sliding items and only sets maintainXY and
 * maintainScale to true; because CreateResizeOperation is not overridden, the base's resize
 * operation is kept.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Resize;
using Presentation = FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace SlidingResizeExtensions
{
    [ExtensionFor(typeof(Presentation.Shapes.Sliding), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class SlidingResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        public SlidingResizeThumbExtension():base(
                maintainXY: true,
                maintainScale: true)
        { }
    }
}
