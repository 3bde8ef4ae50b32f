/*
 * Adds a chainable ToBgr step to ImageProcessor's ImageFactory. It applies ToBgrGraphicsProcessor
 * through the factory's current image format and then returns that same factory so more calls can
 * follow.
 */
using System;
using Torvoto.Annotations;
using ImageProcessor;

namespace FenviDor.GraphicsDesigner.Presentation.ImageProcessor
{
    public static class ImageFactoryExtensions
    {
        [NotNull]
        public static ImageFactory ToBgr([NotNull] this ImageFactory imageFactory)
        {
            if (imageFactory == null)
                throw new ArgumentNullException("imageFactory");

            imageFactory.CurrentImageFormat.ApplyProcessor(new ToBgrGraphicsProcessor().ProcessImage, imageFactory);
            return imageFactory;
        }
    }
}
