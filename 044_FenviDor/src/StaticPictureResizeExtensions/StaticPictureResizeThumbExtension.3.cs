/*
 * For StaticPicture items, overrides the generic GraphicsBaseResizeThumbExtension so resizing is
 * handled by a StaticPictureResizeOperation bound to the extended design item, keeping the base's
 * default constructor settings.
 */
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace StaticPictureResizeExtensions
{
    [ExtensionFor(typeof(StaticPicture), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class StaticPictureResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IResizeOperation CreateResizeOperation()
        {
            return new StaticPictureResizeOperation(ExtendedItem);
        }
    }
}
