/*
 * Shows a still or animated image in a WPF Image by loading it into a GDI+ Bitmap and copying its
 * frames into Source. Changing ImageSource or DisablePngAlphaChannel runs UpdateImageSource. That
 * method disposes the old bitmap and loads the new one from a file path, a WPF resource URI, an
 * embedded manifest resource or a Stream. It then either sets Source once or registers the bitmap
 * with ImageAnimator. Frame changes arrive off the UI thread, are queued to the Dispatcher and
 * copied through an HBITMAP into a fresh BitmapSource. Loaded and Unloaded start and stop the
 * animation, and a press then release on the control raises Click, which may toggle PlayAnimation.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using System.Windows.Resources;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    /// <summary>
    /// The control owns the GDI+ object in the bitmap field: each reload and Dispose stop its
    /// animation and dispose it before dropping the reference.
    /// </summary>
    public class AnimatedImage : System.Windows.Controls.Image, IDisposable
    {
        /// <summary>
        /// Only read when Click fires, so changing it takes effect on the next click without
        /// reloading anything.
        /// </summary>
        public static readonly DependencyProperty AllowClickToPauseProperty = DependencyProperty.Register("AllowClickToPause", typeof(bool), typeof(AnimatedImage), new UIPropertyMetadata(false));
        /// <summary>
        /// Accepts a string or a Stream; any other type disposes the current bitmap and loads
        /// nothing new. A Stream is read by GDI+ and not closed here, and GDI+ needs it open while
        /// the bitmap lives. The default is an empty string, and the callback runs only on a
        /// change, so the default alone loads nothing.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(object), typeof(AnimatedImage), new UIPropertyMetadata(string.Empty, OnImageSourceChanged));
        /// <summary>
        /// Has no change callback and is read only in UpdateImageSource, so a change applies at the
        /// next reload of ImageSource.
        /// </summary>
        public static readonly DependencyProperty MakeTransparentProperty = DependencyProperty.Register("MakeTransparent", typeof(bool), typeof(AnimatedImage), new UIPropertyMetadata(false));
        /// <summary>
        /// Defaults to true; its callback starts or stops ImageAnimator for the current bitmap
        /// straight away, without reloading.
        /// </summary>
        public static readonly DependencyProperty PlayAnimationProperty = DependencyProperty.Register("PlayAnimation", typeof(bool), typeof(AnimatedImage), new UIPropertyMetadata(true, OnPlayAnimationChanged));
        /// <summary>
        /// The default, an empty Color, acts as a sentinel: while it is unchanged, MakeTransparent
        /// uses the parameterless Bitmap.MakeTransparent overload, which chooses the colour itself.
        /// </summary>
        public static readonly DependencyProperty TransparentColorProperty = DependencyProperty.Register("TransparentColor", typeof(System.Drawing.Color), typeof(AnimatedImage), new UIPropertyMetadata(new System.Drawing.Color()));
        /// <summary>
        /// Unlike the other flags, this one reloads the image when changed. It only affects images
        /// that are not being animated, which are then copied as 24-bit RGB without alpha.
        /// </summary>
        public static readonly DependencyProperty DisablePngAlphaChannelProperty = DependencyProperty.Register("DisablePngAlphaChannel", typeof(bool), typeof(AnimatedImage), new PropertyMetadata(false, OnDisablePngAlphaChannelChanged));
        /// <summary>
        /// Current decoded image, or null when nothing is loaded; shared by the loader, the
        /// animation callbacks and Dispose.
        /// </summary>
        private System.Drawing.Bitmap bitmap;
        /// <summary>
        /// Set on left-button down and cleared on button up or mouse leave, so Click only fires
        /// when press and release both happen over the control without leaving it in between.
        /// </summary>
        private bool mouseClickStarted;
        public event RoutedEventHandler Click;

        public AnimatedImage()
        {
            Loaded += AnimatedImage_Loaded;
            Unloaded += AnimatedImage_Unloaded;
            MouseLeftButtonDown += AnimatedImageControl_MouseLeftButtonDown;
            MouseLeftButtonUp += AnimatedImageControl_MouseLeftButtonUp;
            MouseLeave += AnimatedImageControl_MouseLeave;
            Click += AnimatedImageControl_Click;
        }

        /// <summary>
        /// Frees the HBITMAP that Bitmap.GetHbitmap allocates; GDI handles are not reclaimed by the
        /// garbage collector.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr DeleteObject(IntPtr hDc);
        private static void OnDisablePngAlphaChannelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (AnimatedImage)d;
            control.UpdateImageSource();
        }

        private void RefreshOpacityMask()
        {
            if (DisablePngAlphaChannel)
            {
                if (bitmap == null) return;
                var brush = new ImageBrush(new ImageSourceConverter().ConvertFrom(ImageSource) as System.Windows.Media.ImageSource);
                OpacityMask = brush;
            }
            else
            {
                OpacityMask = null;
            }
        }

        public bool AllowClickToPause
        {
            get { return (bool) GetValue(AllowClickToPauseProperty); }
            set { SetValue(AllowClickToPauseProperty, value); }
        }

        public object ImageSource
        {
            get { return GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public bool MakeTransparent
        {
            get { return (bool) GetValue(MakeTransparentProperty); }
            set { SetValue(MakeTransparentProperty, value); }
        }

        public bool PlayAnimation
        {
            get { return (bool) GetValue(PlayAnimationProperty); }
            set { SetValue(PlayAnimationProperty, value); }
        }

        public System.Drawing.Color TransparentColor
        {
            get { return (System.Drawing.Color) GetValue(TransparentColorProperty); }
            set { SetValue(TransparentColorProperty, value); }
        }

        public bool DisablePngAlphaChannel
        {
            get { return (bool)GetValue(DisablePngAlphaChannelProperty); }
            set { SetValue(DisablePngAlphaChannelProperty, value); }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Only the disposing path does work. It stops ImageAnimator for the bitmap, ignoring any
        /// failure there, then disposes it and clears the field, so frame callbacks that are
        /// already queued find null and do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bitmap != null)
                {
                    try
                    {
                        System.Drawing.ImageAnimator.StopAnimate(bitmap, OnFrameChanged);
                    }
                        // ReSharper disable EmptyGeneralCatchClause
                    catch
                    {
                    }
                    // ReSharper restore EmptyGeneralCatchClause
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
        }

        [System.Security.SecuritySafeCritical]
        private static BitmapSource GetBitmapSource(System.Drawing.Bitmap gdiBitmap)
        {
            // GetHbitmap allocates a new GDI bitmap each call; the finally block deletes it once
            // CreateBitmapSourceFromHBitmap has built the BitmapSource, and also when that
            // conversion throws.
            var hBitmap = gdiBitmap.GetHbitmap();

            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        private static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (AnimatedImage)d;
            control.UpdateImageSource();
        }

        private static void OnPlayAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetAnimatedState((AnimatedImage) d, (bool) e.NewValue);
        }

        /// <summary>
        /// Turning animation on needs a loaded bitmap; turning it off unregisters OnFrameChanged so
        /// ImageAnimator queues no further frames for this control.
        /// </summary>
        private static void SetAnimatedState(AnimatedImage gic, bool playAnimation)
        {
            if (playAnimation)
            {
                if (gic.bitmap != null)
                {
                    System.Drawing.ImageAnimator.Animate(gic.bitmap, gic.OnFrameChanged);
                }
            }
            else
            {
                System.Drawing.ImageAnimator.StopAnimate(gic.bitmap, gic.OnFrameChanged);
            }
        }

        /// <summary>
        /// Registered as a Click handler in the constructor, so with AllowClickToPause set each
        /// click flips PlayAnimation, and its callback pauses or resumes the animation.
        /// </summary>
        private void AnimatedImageControl_Click(object sender, RoutedEventArgs e)
        {
            if (AllowClickToPause)
            {
                PlayAnimation = !PlayAnimation;
            }
        }

        private void AnimatedImageControl_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseClickStarted = false;
        }

        private void AnimatedImageControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseClickStarted = true;
        }

        private void AnimatedImageControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (mouseClickStarted)
            {
                FireClickEvent(sender, e);
            }

            mouseClickStarted = false;
        }

        private void AnimatedImage_Loaded(object sender, RoutedEventArgs e)
        {
            // Restarts frame callbacks whenever the control re-enters the visual tree, matching
            // the stop done in Unloaded.
            SetAnimatedState(this, PlayAnimation);
        }

        private void AnimatedImage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops callbacks without changing PlayAnimation, so a later Loaded resumes the
            // animation.
            if (PlayAnimation) SetAnimatedState(this, false);
        }

        private void FireClickEvent(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                Click(sender, e);
            }
        }

        /// <summary>
        /// Looks for a manifest resource named after the simple assembly name plus ImageSource. For
        /// an assembly whose full name starts with "Foo.Bar," and ImageSource "Images.spin.gif", it
        /// looks for "Foo.Bar.Images.spin.gif". The name must match exactly, and null is returned
        /// when nothing matches.
        /// </summary>
        private System.Drawing.Bitmap GetBitmapResourceFromAssembly(Assembly assemblyToSearch)
        {
            var names = assemblyToSearch.GetManifestResourceNames();
            if (assemblyToSearch.FullName != null)
            {
                var assemblyName = assemblyToSearch.FullName.Split(',')[0];
                var resourceName = string.Format("{0}.{1}", assemblyName, ImageSource);
                if (names.Contains(resourceName))
                {
                    var forcedStreamOpen = assemblyToSearch.GetManifestResourceStream(resourceName);
                    if (forcedStreamOpen != null)
                        return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(forcedStreamOpen);
                }
            }

            return null;
        }

        /// <summary>
        /// ImageAnimator raises this on its own background thread, so it only queues the real work
        /// to the control's Dispatcher.
        /// </summary>
        private void OnFrameChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new OnFrameChangedDelegate(OnFrameChangedInMainThread));
        }

        /// <summary>
        /// A delegate to run once the the image source update finished
        /// </summary>
        private delegate void OnFrameChangedDelegate();

        private void OnFrameChangedInMainThread()
        {
            // Rechecked on the UI thread because PlayAnimation may have changed, or the bitmap
            // been disposed, between queueing and running.
            if (PlayAnimation && bitmap != null)
            {
                // UpdateFrames advances the bitmap to the frame that is due, and the whole frame
                // is copied into a new BitmapSource each time. Errors are swallowed so that one
                // failed frame does not stop later updates.
                try
                {
                    // update the frame to the next image in the gif animation
                    System.Drawing.ImageAnimator.UpdateFrames(bitmap);

                    // convert the bitmap to a BitmapSource
                    Source = GetBitmapSource(bitmap);
                    InvalidateVisual();
                }
                    // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
            }
        }

        private void UpdateImageSource()
        {
            // Stop the old animation before disposing, so ImageAnimator no longer works on a
            // disposed bitmap.
            if (bitmap != null)
            {
                System.Drawing.ImageAnimator.StopAnimate(bitmap, OnFrameChanged);
                bitmap.Dispose();
                bitmap = null;
            }

            // For strings, an empty value clears Source and an existing file is loaded from disk.
            // Otherwise a WPF resource URI is tried, then embedded resources; if none of these
            // gives a bitmap, the method throws.
            if (ImageSource is string)
            {
                // ImageSource is a string filepath
                if (string.IsNullOrEmpty((string)ImageSource))
                {
                    // the string filepath as empty, so return a blank image
                    Source = null;
                    InvalidateVisual();
                    return;
                }

                // Image.FromFile keeps the file open until the bitmap is disposed, which happens
                // on the next reload or in Dispose.
                if (File.Exists((string)ImageSource))
                {
                    // a real file exists on disk at the location of the supplied filepath,
                    // so load the file and use it as the content
                    bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile((string)ImageSource);
                }
                else
                {
                    // try to load an assembly resource and use it as the content

                    // create a Uri to the resource file
                    Uri uriResource;
                    // Any exception from the resource lookup or decoding leaves bitmap null and
                    // falls through to the embedded-resource search.
                    if (Uri.TryCreate((string)ImageSource, UriKind.RelativeOrAbsolute, out uriResource))
                    {
                        // try to create a bitmap from the resource file
                        // this will fail if the resource file doesn't exist
                        try
                        {
                            StreamResourceInfo streamInfo = Application.GetResourceStream(uriResource);
                            if (streamInfo != null)
                            {
                                bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(streamInfo.Stream);
                            }
                        }
                            // ReSharper disable EmptyGeneralCatchClause
                        catch
                        {
                        }
                        // ReSharper restore EmptyGeneralCatchClause
                    }

                    // only try the embedded resources as an absolute fallback
                    if (bitmap == null)
                    {
                        // It's an embedded resource.
                        var bitmapAssembly = Assembly.GetAssembly(GetType());
                        // Tried in order: the assembly defining this instance's runtime type, then
                        // Assembly.GetCallingAssembly, then the entry assembly.
                        // FileNotFoundException is thrown only when all three miss.
                        if (bitmapAssembly != null)
                        {
                            bitmap = GetBitmapResourceFromAssembly(bitmapAssembly);
                            if (bitmap == null)
                            {
                                bitmapAssembly = Assembly.GetCallingAssembly();
                                bitmap = GetBitmapResourceFromAssembly(bitmapAssembly);
                                if (bitmap == null)
                                {
                                    bitmapAssembly = Assembly.GetEntryAssembly();
                                    bitmap = GetBitmapResourceFromAssembly(bitmapAssembly);
                                    if (bitmap == null)
                                    {
                                        throw new FileNotFoundException("GIF Source was not found.", ImageSource as string);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (ImageSource is Stream)
            {
                // ImageSource is a stream
                bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromStream((Stream)ImageSource);
            }

            if (bitmap != null)
            {
                // ImageSource was sucessfully converted to a bitmap

                if (MakeTransparent)
                {
                    // new Color() equals the TransparentColor default, so this detects that no
                    // colour was chosen.
                    if (TransparentColor == new System.Drawing.Color())
                        bitmap.MakeTransparent();
                    else
                        bitmap.MakeTransparent(TransparentColor);
                }

                // When animating, Source is not set here and keeps its old value until
                // ImageAnimator reports the first frame change. A non-animatable image, or
                // PlayAnimation false, takes one of the single-frame branches instead: stripped to
                // 24-bit RGB or copied with alpha.
                if (PlayAnimation && System.Drawing.ImageAnimator.CanAnimate(bitmap))
                {
                    // start the animation going
                    System.Drawing.ImageAnimator.Animate(bitmap, OnFrameChanged);
                }
                else if (DisablePngAlphaChannel)
                {
                    Source = CreateBitmapSourceFromBitmapWithoutAlphaChannel(bitmap);
                }
                else
                {
                    // convert the bitmap to a BitmapSource,
                    // and use it as the content of the control
                    Source = GetBitmapSource(bitmap);
                }
            }
        }

        /// <summary>
        /// A new image without alpha channel has the same visual appearance as this image, 
        /// but each pixel has an alpha value that is completely opaque.
        /// </summary>
        /// <param name="bitmap">Image to convert</param>
        /// <returns>Bitmap source.</returns>
        private static BitmapSource CreateBitmapSourceFromBitmapWithoutAlphaChannel(System.Drawing.Bitmap bitmap)
        {
            // LockBits with Format24bppRgb returns the pixels converted to 24 bits, which drops
            // alpha, and its B, G, R byte order matches PixelFormats.Bgr24. Rows are padded to a
            // multiple of four bytes, so a 10-pixel-wide, 2-row image has Stride 32 (30 rounded
            // up) and a 64-byte buffer.
            var bitmapData =
                bitmap.LockBits(
                    new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                    ImageLockMode.ReadOnly,
                    PixelFormat.Format24bppRgb);

            try
            {
                return BitmapSource.Create(
                    bitmap.Width,
                    bitmap.Height,
                    bitmap.HorizontalResolution,
                    bitmap.VerticalResolution,
                    PixelFormats.Bgr24,
                    null,
                    bitmapData.Scan0,
                    bitmapData.Height * bitmapData.Stride,
                    bitmapData.Stride);
            }
            finally
            {
                // Unlocked only after BitmapSource.Create has read the buffer at Scan0, and also
                // when Create throws.
                bitmap.UnlockBits(bitmapData);
            }
        }
    }
}
