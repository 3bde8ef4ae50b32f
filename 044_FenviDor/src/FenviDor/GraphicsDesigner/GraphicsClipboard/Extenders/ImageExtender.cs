/*
 * Turns image data from a WPF data object into static picture graphics for the designer.
 * GetGraphics first tries an in-memory bitmap and re-encodes it as PNG. Otherwise it reads each
 * dropped file, keeps BMP, JPEG, PNG and GIF images, and logs files that fail to load. Both routes
 * end in CreateStaticPictureInfo, which picks the picture kind from the designer type, loads the
 * stream and limits its size to the designer area. HasVectorGraphics gives the same answer as
 * HasGraphics.
 */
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

namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Extenders
{
    /// <summary>
    /// 系统剪切板图片扩展类
    /// </summary>
    public class ImageExtender : IVectorClipboardExtender
    {
        /// <summary>
        /// Used only to record dropped files that could not be turned into pictures.
        /// </summary>
        private readonly ILoggingService _loggingService;
       
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loggingService">日志接口对象</param>
        public ImageExtender([NotNull]ILoggingService loggingService)
        {
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");
            _loggingService = loggingService;
        }

        /// <summary>
        /// 判断剪切板是否有图形
        /// </summary>
        public bool HasGraphics(IDataObject dataObject)
        {
            // A file drop counts even when none of its files is an image, so GetGraphics can still
            // return null after this returns true.
            return dataObject.GetDataPresent(DataFormats.Bitmap) ||
                dataObject.GetDataPresent(DataFormats.FileDrop);
        }

        /// <summary>
        /// 判断剪切板是否有矢量图形
        /// </summary>
        public bool HasVectorGraphics(IDataObject dataObject)
        {
            return HasGraphics(dataObject);
        }

        /// <summary>
        /// 获取剪切板图形
        /// </summary>
        public IEnumerable<IGraphic> GetGraphics(IDataObject dataObject, GraphicsClipboardParameters parameters)
        {
            // The as cast yields null when the bitmap data is not a BitmapSource, and control then
            // falls through to the file route.
            var bitmap = dataObject.GetData(DataFormats.Bitmap) as BitmapSource;
            if (bitmap != null)
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                // The stream is disposed when this block ends, so the picture has to be built and
                // loaded inside it.
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    // Pixel dimensions are passed as the natural size that CreateStaticPictureInfo
                    // limits to the designer area.
                    return new IGraphic[] { CreateStaticPictureInfo(stream, bitmap.PixelWidth, bitmap.PixelHeight, parameters) };
                }
            }

            return CreateGraphicsFromFile(dataObject, parameters);
        }

        private IEnumerable<IGraphic> CreateGraphicsFromFile(IDataObject dataObject, GraphicsClipboardParameters parameters)
        {
            string[] files = dataObject.GetData(DataFormats.FileDrop) as string[];

            if (files == null)
                return null;

            List<IGraphic> graphics = new List<IGraphic>();

            foreach (string file in files)
            {
                // Paths that do not exist are skipped without a log entry.
                if (File.Exists(file))
                {
                    using (FileStream source = File.Open(file, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            // The Bitmap constructor throws ArgumentException for data it cannot
                            // decode. That exception is caught below, and only this file is
                            // skipped.
                            using (Bitmap bitmap = new Bitmap(source))
                            {
                                // Images that decode in any other format are dropped silently.
                                if (Equals(bitmap.RawFormat, ImageFormat.Bmp) ||
                                    Equals(bitmap.RawFormat, ImageFormat.Jpeg) ||
                                    Equals(bitmap.RawFormat, ImageFormat.Png) ||
                                    Equals(bitmap.RawFormat, ImageFormat.Gif))
                                {
                                    // The same stream Bitmap has already read is passed on, which
                                    // is why CreateStaticPictureInfo rewinds it to position 0.
                                    graphics.Add(CreateStaticPictureInfo(source, bitmap.Width, bitmap.Height, parameters));
                                }
                            }
                        }
                        catch (ArgumentException ex)
                        {
                            _loggingService.Info("Not valid image file " + file + ".error:" + ex);
                        }
                        catch (Exception exception)
                        {
                            // This also catches the InvalidOperationException thrown for an
                            // unsupported designer type, so on the file route that case is logged
                            // instead of reaching the caller, unlike on the bitmap route.
                            _loggingService.Info("Add image failed. " + file + ".error:" + exception);
                        }
                    }
                }
            }

            // When no file produced a picture, the result is null rather than an empty list.
            if (graphics.Count > 0)
                return graphics;

            return null;
        }

        private StaticPictureInfo CreateStaticPictureInfo(Stream stream, int actualWidth, int actualHeight, GraphicsClipboardParameters parameters)
        {
            StaticPictureInfo pictureInfo;
            // Only the window and graph designers take pictures. Any other designer type
            // throws InvalidOperationException.
            switch (parameters.DesignerType)
            {
                case DesignerType.Window:
                    pictureInfo = StaticPictureInfo.CreateAsChild(1);
                    break;
                case DesignerType.GraphDesigner:
                    pictureInfo = StaticPictureInfo.CreateAsChildForGraphLib(1);
                    break;
                default:
                    throw new InvalidOperationException("Not supported designerType:" + parameters.DesignerType);
            }

            // The stream may already have been read to its end by encoding or decoding, so it is
            // rewound before loading.
            stream.Position = 0;
            pictureInfo.NormalInfo.Load(stream);
            // Width and height are limited independently, so the aspect ratio is not kept. For
            // example, a 1920x1080 image on an 800x600 designer becomes 800x600.
            pictureInfo.NormalInfo.Position.Width = Math.Min(actualWidth, parameters.DesignerWidth);
            pictureInfo.NormalInfo.Position.Height = Math.Min(actualHeight, parameters.DesignerHeight);

            return pictureInfo;
        }        
    }
}
