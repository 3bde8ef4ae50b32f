/*
 * Registers the resize-thumb extension for Sliding items in place of the generic
 * GraphicsBaseResizeThumbExtension. It passes true for both base constructor arguments and adds no
 * behaviour of its own.
 */
namespace SlidingResizeExtensions
{
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using ICSharpCode.WpfDesign;

	using System.Runtime.CompilerServices;

	[ExtensionFor(typeof(Sliding), OverrideExtension=typeof (FenviDor.GraphicsDesigner.Extensions.Resize.GraphicsBaseResizeThumbExtension))]
    internal class SlidingResizeExtension : FenviDor.GraphicsDesigner.Extensions.Resize.GraphicsBaseResizeThumbExtension
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SlidingResizeExtension() : base(true, true)
		{
		}
    }


}
