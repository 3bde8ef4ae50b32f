/*
 * Supplies the resize-thumb extension for Meter items in place of the generic
 * GraphicsBaseResizeThumbExtension. Its resize operation is built around the design item being
 * edited, read from ExtendedItem.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

using System.Runtime.CompilerServices;

namespace MeterResizeExtensions
{
    [ExtensionFor(typeof (FenviDor.GraphicsDesigner.Presentation.Shapes.Meter), OverrideExtension=typeof (FenviDor.GraphicsDesigner.Extensions.Resize.GraphicsBaseResizeThumbExtension))]
    internal class MeterResizeExtension : FenviDor.GraphicsDesigner.Extensions.Resize.GraphicsBaseResizeThumbExtension
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeterResizeExtension() : base(true, true)
		{
		}

        protected override IResizeOperation CreateResizeOperation()
        {
            // The cast to DesignItem throws if ExtendedItem is not one. A fresh ResizeOperation is
            // created on each call, and its true argument is passed through unchanged.
            return new ResizeOperation((DesignItem)GetExtendedItem(this), true);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExtendedItem(object extension)
		{
			return ((ICSharpCode.WpfDesign.Extensions.DefaultExtension)extension).ExtendedItem;
		}
    }


}
