// Stand-in for ImageProcessor's ImageFactory (the library is not served): loads an image from a stream,
// runs a processor over it through its format and saves it in the format it was loaded in, with System.Drawing.
using System;
using System.Drawing;
using System.IO;

namespace ImageProcessor
{
    public class ImageFactory : IDisposable
    {
        private MemoryStream _source;

        // The caller's two flags (keep the EXIF data, fix the gamma) change nothing here: the image is saved as loaded.
        public ImageFactory(bool preserveExifData, bool fixGamma)
        {
        }

        public Image Image { get; set; }

        public SupportedImageFormat CurrentImageFormat { get; private set; }

        public ImageFactory Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            Release();
            // GDI+ reads the image's data lazily, so a copy of the stream lives as long as the image.
            _source = new MemoryStream();
            stream.CopyTo(_source);
            _source.Position = 0;
            Image = Image.FromStream(_source);
            CurrentImageFormat = new SupportedImageFormat(Image.RawFormat);
            return this;
        }

        public ImageFactory Save(string filePath)
        {
            if (Image == null)
                throw new InvalidOperationException("No image is loaded.");
            Image.Save(filePath, CurrentImageFormat.Format);
            return this;
        }

        public void Dispose()
        {
            Release();
        }

        private void Release()
        {
            if (Image != null)
                Image.Dispose();
            Image = null;
            if (_source != null)
                _source.Dispose();
            _source = null;
        }
    }

    /// <summary>The format an image was loaded in; a processor runs through it and its result becomes the image.</summary>
    public class SupportedImageFormat
    {
        public SupportedImageFormat(System.Drawing.Imaging.ImageFormat format)
        {
            Format = format;
        }

        public System.Drawing.Imaging.ImageFormat Format { get; private set; }

        public Image ApplyProcessor(Func<ImageFactory, Image> processor, ImageFactory factory)
        {
            var result = processor(factory);
            if (!ReferenceEquals(result, factory.Image))
            {
                if (factory.Image != null)
                    factory.Image.Dispose();
                factory.Image = result;
            }
            return result;
        }
    }
}
