/*
 * For Scale items, replaces the generic resize-thumb extension with one whose resize operation is
 * a ScaleResizeOperation over the extended design item.
 */
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace ScaleResizeExtensions
{
    [ExtensionFor(typeof(Scale), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class ScaleResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScaleResizeThumbExtension() : base(true, true) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IResizeOperation CreateResizeOperation()
        {
            return new ScaleResizeOperation(ExtendedItem);
        }
    }
}
