/*
 * Builds the list of tagged pictures that draw a window model. It first collects the pictures for
 * the window's own graphics through SelectGraphicElements, scaled by the given factors. Only when
 * the background fill mode is image does it then append a background picture. That picture is
 * sized to the window's width and height and tagged with the window model itself.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.Collections.Generic;
using GraphicExtensions;
using GraphicStrategies;
using PictureTagging;

namespace WindowGraphics
{
    internal class WindowGraphicsProvider : GraphicStrategy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<TaggedPicture> GetGraphicElements(IGraphicModel graphic, double scaleXFactor = 1, double scaleYFactor = 1)
        {
            var window = graphic.CastTo<HmiWindowModel>();
            var commands = new List<TaggedPicture>();
            // Graphics pictures come first, so any background picture ends up after them in the
            // list; only these pictures get the scale factors.
            commands.AddRange(SelectGraphicElements(window.Graphics, scaleXFactor, scaleYFactor));
            if (window.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
            {
                // The iterator yields zero or one picture, so this may add nothing.
                commands.AddRange(GetBackgroundImages(window));
            }
            return commands;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<TaggedPicture> GetBackgroundImages(HmiWindowModel window)
        {
            // Only an image from a file (the background's stored image, whose picture metadata only a
            // file source has) gives a background picture here; any other source type yields nothing,
            // even in image-fill mode.
            if (window.WindowBackground.ImageSourceType == ImageSourceType.File)
            {
                var picture = CreateBackgroundImage(window);
                // A null result means the background had no image.
                if (picture != null)
                {
                    yield return picture;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TaggedPicture CreateBackgroundImage(object info)
        {
            // Info must be an HmiWindowModel, otherwise this cast throws.
            var background = ((HmiWindowModel) info).WindowBackground;
            var image = background.Image;
            if (image == null)
            {
                return null;
            }
            // The picture gets a null color, the window's unscaled size and the image type from
            // the background metadata.
            return new TaggedPicture(new GraphicImages.PictureInfo(image, default(Color?), ((HmiWindowModel)info).Width, ((HmiWindowModel)info).Height, (((background.GetPictureMetadata())).ImageType), false), info);
        }
    }
}
