/*
 * Replaces the standard rotate selection adorner for StaticPicture items with a subclass whose
 * rotate thumbs show only while the picture's IsAllPictures flag is true, checked for each thumb.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace RotateThumbExtensions
{
    [ExtensionFor(typeof(StaticPicture), OverrideExtension = typeof(RotateAdorners.RotateSelectionAdorner))]
    internal class RotateThumbExtension : RotateAdorners.RotateSelectionAdorner
    {
        protected override bool ThumbCanShow(FenviDor.GraphicsDesigner.Controls.RotateThumb thumb)
        {
            return (this.ExtendedItem.View as StaticPicture).IsAllPictures;
        }
    }
}
