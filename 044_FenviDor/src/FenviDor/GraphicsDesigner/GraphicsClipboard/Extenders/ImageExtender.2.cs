/*
 * Turns clipboard or drag-and-drop data that holds a bitmap or dropped image files into static
 * picture graphics for a designer. GetGraphics prefers a bitmap on the data object and re-encodes
 * it as PNG in memory. Otherwise it opens each dropped file, keeps Bmp, Jpeg, Png and Gif images,
 * and logs and skips files that fail to load. Both paths hand an open stream and a pixel size to
 * GetStaticPictureInfo. That method picks a picture factory by designer type, loads the image from
 * the stream and clamps its size to the designer's bounds.
 */
namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Extenders
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesign.GraphicsClipboard;

    public class ImageExtender : IVectorClipboardExtender
    {
        /// <summary>
        /// Receives the messages for dropped files that fail to decode or load; each is logged at
        /// Info level and the file is skipped.
        /// </summary>
        private readonly ILoggingService loggingService;

        public ImageExtender([NotNull] ILoggingService loggingService)
        {
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            this.loggingService = loggingService;
        }

        public bool HasGraphics(IDataObject dataObject)
        {
            // True when either a bitmap or a file list is present. A file list counts even if none
            // of its files is an image, so GetGraphics can still return null afterwards.
            return dataObject.GetDataPresent(DataFormats.Bitmap) || dataObject.GetDataPresent(DataFormats.FileDrop);
        }

        public bool HasVectorGraphics(IDataObject dataObject)
        {
            // Gives the same answer as HasGraphics, so bitmaps and image files are reported as
            // vector graphics too.
            return this.HasGraphics(dataObject);
        }

        public IEnumerable<IGraphic> GetGraphics(IDataObject dataObject, GraphicsClipboardParameters parameters)
        {
            var bitmapSource = dataObject.GetData(DataFormats.Bitmap) as BitmapSource;
            // A bitmap on the data object wins; dropped files are examined only when no
            // BitmapSource can be read.
            if (bitmapSource != null)
            {
                // Encoding to PNG means the picture is always loaded from PNG bytes, whatever form
                // the clipboard bitmap came in.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));

                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    // The picture must be built inside the using block, because
                    // GetStaticPictureInfo loads from the stream, which has to still be open.
                    return new[] { this.GetStaticPictureInfo(ms, bitmapSource.PixelWidth, bitmapSource.PixelHeight, parameters) };
                }
            }

            return this.TryGetFromFileDrop(dataObject, parameters);
        }

        /// <summary>
        /// Get image info from file.
        /// </summary>
        private IEnumerable<IGraphic> TryGetFromFileDrop(IDataObject dataObject, GraphicsClipboardParameters parameters)
        {
            var files = dataObject.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
            {
                // Returns null rather than an empty sequence when there is no file list.
                return null;
            }

            List<IGraphic> graphicList = new List<IGraphic>();
            foreach (var file in files)
            {
                // Paths that do not exist are skipped silently, without a log entry.
                if (File.Exists(file))
                {
                    using (var fs = File.Open(file, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            using (var bitmap = new Bitmap(fs))
                            {
                                // The format is taken from the decoded content, not the file
                                // extension. Other formats GDI+ can decode, such as Tiff or Icon,
                                // are read but not added.
                                if (Equals(bitmap.RawFormat, ImageFormat.Bmp)
                                    || Equals(bitmap.RawFormat, ImageFormat.Jpeg)
                                    || Equals(bitmap.RawFormat, ImageFormat.Png)
                                    || Equals(bitmap.RawFormat, ImageFormat.Gif))
                                {
                                    // The same stream the Bitmap decoded from is passed on;
                                    // GetStaticPictureInfo rewinds it to its start.
                                    graphicList.Add(this.GetStaticPictureInfo(fs, bitmap.Width, bitmap.Height, parameters));
                                }
                            }
                        }
                        catch (ArgumentException e)
                        {
                            // new Bitmap throws ArgumentException for data it cannot decode. The
                            // error is logged as an invalid file, and the loop continues with the
                            // next one.
                            this.loggingService.Info("Not valid image file " + file + ".error:" + e);
                        }
                        catch (Exception e)
                        {
                            this.loggingService.Info("Add image failed. " + file + ".error:" + e);
                        }
                    }
                }
            }

            // An empty result becomes null, so callers get the same value for a list with no files
            // and for files with no usable image.
            if (graphicList.Count > 0)
            {
                return graphicList;
            }

            return null;
        }

        private StaticPictureInfo GetStaticPictureInfo(Stream fs, int width, int height, GraphicsClipboardParameters parameters)
        {
            StaticPictureInfo staticPictureInfo;
            DesignerType designerType = parameters.DesignerType;
            // Hmi and FormConfig designers use different factory methods. Any other designer type
            // throws InvalidOperationException before the stream is read.
            if (designerType == DesignerType.Hmi)
            {
                staticPictureInfo = (StaticPictureInfo)StaticPictureInfo.CreateAsChildForGraphLib(1);
            }
            else if (designerType != DesignerType.FormConfig)
            {
                throw new InvalidOperationException("Not supported designerType:" + parameters.DesignerType.ToString());
            }
            else
            {
                staticPictureInfo = (StaticPictureInfo)StaticPictureInfo.CreateAsChild(1);
            }

            var staticPictureNormalInfo = staticPictureInfo.NormalInfo;
            // The stream may already be at its end after encoder.Save or Bitmap decoding, so Load
            // must start from offset zero.
            fs.Position = 0;
            staticPictureNormalInfo.Load(fs);
            // Each dimension is clamped on its own, so the aspect ratio is not kept. On an 800x600
            // designer, a 1920x1080 image becomes 800x600 and a 300x900 image becomes 300x600.
            staticPictureNormalInfo.Position.Width = Math.Min(width, parameters.DesignerWidth);
            staticPictureNormalInfo.Position.Height = Math.Min(height, parameters.DesignerHeight);
            return staticPictureInfo;
        }
    }
}
