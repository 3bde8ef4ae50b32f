namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Torvoto.Annotations;

    /// <summary>
    /// The decoder is created in the constructor but the class does not read frames from it, and
    /// Dispose releases nothing.
    /// </summary>
    public class ImageGenerator
    {
        public PixelFormat PixelFormat
        {
            get;
            private set;
        }

        /// <summary>
        /// 流对象
        /// </summary>
        private readonly Stream _stream;

        private readonly Color? _transparentColor;

        private BitmapDecoder _bitmapDecoder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageGenerator" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="useAlpha">if set to <c>true</c> [use alpha].</param>
        /// <param name="transparentColor">The transparent color.</param>
        /// <exception cref="System.ArgumentNullException">stream</exception>
        public ImageGenerator([NotNull]Stream stream, bool useAlpha, Color? transparentColor)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The stream is kept because BitmapCacheOption.None decodes lazily and needs the
            // stream to stay open after creation.
            this._stream = stream;
            this._transparentColor = transparentColor;

            // 获得BitmapDecoder对象
            this._bitmapDecoder = BitmapDecoder.Create(
                stream,
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.None);
        }

        public void Dispose()
        {
        }
    }
}
