/*
 * Decodes image bytes once with System.Drawing to read their format and pixel size, then disposes
 * the image. The constructor does the work, and GetImageType maps the decoded format to ImageType.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace FenviDor.Hmi.Models.Components
{
    public class PictureMetadata
    {
        public double RawWidth { get; private set; }
        public double RawHeight { get; private set; }
        public ImageType ImageType { get; }
        public bool IsPng { get { return ImageType == ImageType.Png; } }

        public PictureMetadata(byte[] imageData)
        {
            // Bytes that do not form a readable image make Image.FromStream throw
            // ArgumentException, so construction fails rather than producing empty metadata.
            using (var image = Image.FromStream(new MemoryStream(imageData)))
            {
                ImageType = GetImageType(image.RawFormat);
                RawWidth = image.Width;
                RawHeight = image.Height;
            }
        }

        private static ImageType GetImageType(ImageFormat imageFormat)
        {
            // Formats are compared by Guid. Anything other than BMP, GIF, JPEG or PNG, such as
            // TIFF or an icon, maps to Unknown.
            if (imageFormat.Guid == ImageFormat.Bmp.Guid)
            {
                return ImageType.Bmp;
            }
            if (imageFormat.Guid == ImageFormat.Gif.Guid)
            {
                return ImageType.Gif;
            }
            if (imageFormat.Guid == ImageFormat.Jpeg.Guid)
            {
                return ImageType.Jpeg;
            }
            if (imageFormat.Guid == ImageFormat.Png.Guid)
            {
                return ImageType.Png;
            }
            return ImageType.Unknown;
        }
    }
}
