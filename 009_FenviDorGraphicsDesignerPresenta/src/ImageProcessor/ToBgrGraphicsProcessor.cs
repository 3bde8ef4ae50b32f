/*
 * Implements an ImageProcessor graphics processor that passes the factory's image to
 * BitmapHelper.ReverseColor and returns the same Bitmap object, not a new image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ImageProcessor;
using ImageProcessor.Processors;

namespace FenviDor.GraphicsDesigner.Presentation.ImageProcessor
{
    public class ToBgrGraphicsProcessor : IGraphicsProcessor
    {
        public Image ProcessImage(ImageFactory factory)
        {
            var bitmap = factory.Image as Bitmap;
            // Only Bitmap images are accepted. Any other Image subtype, or a null image, makes the
            // `as` cast give null and raises NotSupportedException.
            if (bitmap == null)
                throw new NotSupportedException();

            BitmapHelper.ReverseColor(bitmap);
            return bitmap;
        }

        public object DynamicParameter { get; set; }

        public Dictionary<string, string> Settings { get; set; }
    }
}
