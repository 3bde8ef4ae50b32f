/*
 * Renders an SVG file to a raster image and returns the image's path. The image is saved in an
 * "SvgImage" folder under the configuration directory, named after the SVG file with the extension
 * of the chosen format. PNG, JPEG and BMP are honoured, and any other format is saved as PNG. The
 * target file is created before the SVG is read, so when loading fails the error is logged and the
 * returned path still names an existing file.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using ICSharpCode.Core;
    using Svg;

    public class SvgImageConverter
    {
        public string ToSvgImgConvertFormat(string svgPath, ImageFormat image)
        {
            string format = ".png";
            if (image == ImageFormat.Png)
            {
                format = ".png";
            }
            else if (image == ImageFormat.Jpeg)
            {
                format = ".jpeg";
            }
            else if (image == ImageFormat.Bmp)
            {
                format = ".bmp";
            }
            else
            {
                image = ImageFormat.Png;
                format = ".png";
            }
            // Only the text before the first dot is kept, so "a.b.svg" becomes "a.png".
            string fileName = Path.GetFileName(svgPath).Split('.')[0] + format;
            string filepath = Path.Combine(PropertyService.ConfigDirectory, "SvgImage");
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            filepath = Path.Combine(filepath, fileName);
            // An existing image with the same name is left in place here and overwritten by Save
            // below.
            if (!File.Exists(filepath))
            {
                File.Create(filepath).Close();
            }
            SvgDocument document = null;
            try
            {
                document = SvgDocument.Open(svgPath);
            }
            catch (Exception exception)
            {
                LoggingService.Error(string.Format("FenviDor.Components.Converter.SvgImageConverter.ToSvgImgConvertFormat(string, ImageFormat) Failed. svgPath is {0}", svgPath), exception);
            }
            if (document != null)
            {
                // A first render at the document's own size supplies the width and height for a
                // second render, which serves as the canvas.
                using (Bitmap tempImage = document.Draw())
                {
                    int width = tempImage.Width;
                    int height = tempImage.Height;
                    using (Bitmap bitmap = document.Draw(width, height))
                    {
                        bitmap.MakeTransparent();
                        bitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                        {
                            // Clearing to white replaces the transparency set just above, so
                            // transparent parts of the drawing come out white once tempImage is
                            // drawn on top.
                            graphics.Clear(Color.White);
                            graphics.DrawImageUnscaled(tempImage, 0, 0);
                        }
                        bitmap.Save(filepath, image);
                    }
                }
            }
            return filepath;
        }
    }
}
