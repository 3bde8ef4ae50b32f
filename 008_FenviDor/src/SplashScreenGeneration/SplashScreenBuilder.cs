/*
 * Turns a project's splash-screen settings into the logo file that an HMI device shows at startup.
 * The public Build reads the device configuration, resolves the background colour and logo
 * rectangle, picks the canvas size, and hands everything to the private Build. For the runtimes
 * c200s, a53 and h500s, the private Build composes a full-canvas bitmap and saves it as a BMP. For
 * other runtimes it writes a 20-byte binary header followed by raw pixel rows. The static fields
 * are set by the public Build and read later by GetRuntime and the private Build, so the public
 * Build has to run first. Any failure in the public Build surfaces as a LocationFrames exception
 * tagged with the splash-screen location.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Window;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Project;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using LocationState;
using PathUtilities;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace SplashScreenGeneration
{
    internal class SplashScreenBuilder
        {
        /// <summary>
        /// Device handed to the public Build; the private Build reads its DisplayType to rotate the
        /// logo, so it is null until the public Build has run.
        /// </summary>
        private static ILocalDevice _localDevice;
        /// <summary>
        /// Runtime name supplied by the caller of the public Build; GetRuntime returns it when the
        /// project is not in build mode 2 and the value is non-empty.
        /// </summary>
        private static object _subRuntime;

        /// <summary>
        /// Copies the header into its unmanaged sequential layout: four shorts at offsets 0 to 6
        /// and three uints at 8, 12 and 16, so Marshal.SizeOf gives 20 bytes with no padding, in
        /// the host's byte order.
        /// </summary>
        private static byte[] StructToBytes(ImageHeader header)
            {
            int size = Marshal.SizeOf(header);
            byte[] bytes = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(header, buffer, true);
            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);
            return bytes;
            }

        public static void Build([NotNull] DirectoryName projectDirectory, [NotNull] SplashScreenConfigModel splashScreen, [NotNull] ILocalDevice localDevice, object subRuntime)
        {
            try
                {
                // Stored before GetRuntime is called a few lines below, because GetRuntime and the
                // private Build both read these fields.
                _localDevice = localDevice;
                _subRuntime = subRuntime;

                IHmiConfiguration hmiConfiguration = localDevice.GetConfiguration();
                // The raw-format output goes to the project's bin directory; the BMP path later
                // reuses only this file's directory.
                string outputFile = Path.Combine((string)PathProvider.BinDirectory((string)projectDirectory), "fshmi.logo");

                // Black is used when the colour string is null, empty or whitespace; otherwise
                // ColorConverter parses names such as "Red" or hex forms such as "#FF0000" and
                // throws on anything else.
                Color color = Color.Black;
                if (!string.IsNullOrWhiteSpace(splashScreen.BackgroundColor))
                    {
                    color = (Color)new System.Drawing.ColorConverter().ConvertFromString(splashScreen.BackgroundColor);
                    }

                int width = hmiConfiguration.PixelWidth;
                int height = hmiConfiguration.PixelHeight;
                int maxWidth = splashScreen.Width;
                int maxHeight = splashScreen.Height;
                int x = splashScreen.X;
                int y = splashScreen.Y;
                string runtime = GetRuntime();

                // For runtimes other than the three BMP runtimes, the logo size is clamped to the
                // device and the origin is mapped into the panel's physical orientation.
                if (!runtime.Equals("c200s") && !runtime.Equals("a53") && !runtime.Equals("h500s"))
                    {
                    if (maxHeight > height)
                        {
                        maxHeight = height;
                        }
                    if (maxWidth > width)
                        {
                        maxWidth = width;
                        }
                    DisplayType display = localDevice.DisplayType;
                    switch (display)
                        {
                        case DisplayType.Reverse:
                            // The mirroring uses the configured Width and Height, not the clamped
                            // ones. Example on an 800x480 device with X=100, Y=50 and a 200x100
                            // logo: Reverse gives x=800-100-200=500 and y=480-50-100=330, while
                            // Clockwise gives x=800-50-100=650 and y=100.
                            x = width - splashScreen.X - splashScreen.Width;
                            y = height - splashScreen.Y - splashScreen.Height;
                            break;
                        case DisplayType.Clockwise:
                            x = width - splashScreen.Y - splashScreen.Height;
                            y = splashScreen.X;
                            break;
                        case DisplayType.Normal:
                            x = splashScreen.X;
                            y = splashScreen.Y;
                            break;
                        case DisplayType.Counterclockwise:
                            x = splashScreen.Y;
                            y = height - splashScreen.X - splashScreen.Width;
                            break;
                        }
                    }

                // For runtimes other than a8, the device pixel size is replaced by a canvas size;
                // for a8, width and height stay at PixelWidth and PixelHeight.
                if (!runtime.Equals("a8"))
                    {
                    // The explicit canvas is used only when both dimensions are non-zero.
                    // Otherwise the display size from the project info is used, swapped for the
                    // portrait orientations, and LogoDefault overrides it when present.
                    if (splashScreen.CanvasWidth != 0 && splashScreen.CanvasHeight != 0)
                        {
                        width = splashScreen.CanvasWidth;
                        height = splashScreen.CanvasHeight;
                        }
                    else
                        {
                        HMIProjectInfo info = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
                        bool isVertical = localDevice.DisplayType == DisplayType.Clockwise || localDevice.DisplayType == DisplayType.Counterclockwise;
                        width = isVertical ? info.DisplaySize.Y : info.DisplaySize.X;
                        height = isVertical ? info.DisplaySize.X : info.DisplaySize.Y;
                        if (info.HMIConfig.LogoDefault != null)
                            {
                            width = isVertical ? info.HMIConfig.LogoDefault.Y : info.HMIConfig.LogoDefault.X;
                            height = isVertical ? info.HMIConfig.LogoDefault.X : info.HMIConfig.LogoDefault.Y;
                            }
                        }

                    // Odd dimensions are rounded up to even; for example 801 becomes 802. This
                    // runs before the h500s alignment below.
                    if (width % 2 == 1)
                        {
                        width++;
                        }
                    if (runtime.Equals("h500s"))
                        {
                        // Aligns the width to a multiple of 16. The width is rounded up when it is
                        // below the device pixel width and rounded down otherwise.
                        int remainder = width % 16;
                        // Worked example with PixelWidth 1024: width 802 has remainder 2 and is
                        // below 1024, so it becomes 816; width 1030 has remainder 6 and is not
                        // below 1024, so it becomes 1024.
                        if (remainder != 0)
                            {
                            if (width < hmiConfiguration.PixelWidth)
                                {
                                width = width + (16 - remainder);
                                }
                            else
                                {
                                width = width - remainder;
                                }
                            }
                        }
                    if (height % 2 == 1)
                        {
                        height++;
                        }
                    }

                // Positions and sizes are narrowed to short, so values above 32767 wrap.
                // Path.Combine returns ImagePath unchanged when it is already rooted. The last
                // argument selects channel-reversed colour output.
                Build(width, height, (byte)localDevice.ColorBits, Path.Combine((string)projectDirectory, splashScreen.ImagePath),
                    (short)x, (short)y, (short)maxWidth, (short)maxHeight, color, splashScreen.IsEnabled, outputFile, BuildService.Instance.UseBgrForCurrentModel());
                }
            catch(Exception)
                {
                // Every exception, including ImportImageException from an oversized logo, is
                // replaced by this LocationFrames pointing at the splash-screen location; the
                // original exception is not attached.
                LocationFrames exception = new LocationFrames();
                exception.IdentityLocationFrame = RootLocationTable.SplashScreen;
                throw exception;
                }
            }
        /// <summary>
        /// Field order fixes the binary header layout written ahead of the raw pixel data.
        /// </summary>
        private struct ImageHeader
            {
            public short X, Y, Width, Height;
            /// <summary>
            /// Checksum holds the plain sum of the other six fields, cast to uint.
            /// </summary>
            public uint ColorDepth, BackgroundColor, Checksum;
            }
        /// <summary>
        /// Returns a new bitmap the size of bgImage in the requested format; the caller disposes
        /// it. A white rectangle is filled under the logo before it is drawn, so the logo's
        /// transparent pixels come out white rather than showing the background colour.
        /// </summary>
        private static Bitmap ComposeImage(Image bgImage, Image builderImage, int x, int y, System.Drawing.Imaging.PixelFormat pixelFormat)
            {
            var returnBitmap = new Bitmap(bgImage.Width, bgImage.Height, pixelFormat);
            using(var graphics = System.Drawing.Graphics.FromImage(returnBitmap))
                {
                graphics.Clear(Color.White);
                graphics.DrawImage(bgImage, 0, 0, bgImage.Width, bgImage.Height);
                graphics.FillRectangle(Brushes.White, x, y, builderImage.Width, builderImage.Height);
                graphics.DrawImage(builderImage, x, y, builderImage.Width, builderImage.Height);
                }
            return returnBitmap;
            }
        /// <summary>
        /// Stretches the whole source onto an x by y bitmap with bicubic filtering, without keeping
        /// the aspect ratio; the result uses the Bitmap default 32bppArgb format.
        /// </summary>
        private static Bitmap ResizeImage(Image imgToResize, int x, int y)
            {
            Bitmap b = new Bitmap(x, y);
            using(System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
                {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, new Rectangle(0, 0, x, y), new Rectangle(0, 0, imgToResize.Width, imgToResize.Height), GraphicsUnit.Pixel);
                }
            return b;
            }
        private static void Build(int devWidth, int devHeight, byte deviceColorBitDepth, object imageFile, short targetX, short targetY,
            short targetWidth, short targetHeight, Color backgroundColor, bool isEnabled, object outputFilePath, bool reverseColor)
            {
            string subRuntime = GetRuntime();
            // BMP path: the canvas is filled with backgroundColor, the logo is scaled to the
            // target size, composited at the target position, rotated, and saved as fshmi.logo.
            // Image.FromFile throws when the image file is missing, so this path has no
            // header-only fallback.
            if (string.Equals(subRuntime, "c200s") || string.Equals(subRuntime, "a53") || string.Equals(subRuntime, "h500s"))
            {
            using (Bitmap gr = new Bitmap(devWidth, devHeight))
            using (Image grLogo = Image.FromFile((string)imageFile))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(gr))
                        graphics.Clear(backgroundColor);
                    using (Bitmap dstLogo = ResizeImage(grLogo, targetWidth, targetHeight))
                    using (Bitmap logo = ComposeImage(gr, dstLogo, targetX, targetY, ToDevicePixelFormat(deviceColorBitDepth, grLogo.PixelFormat)))
                    {
                    // Rotation comes after composition, so targetX and targetY are canvas
                    // coordinates before rotation; for Clockwise and Counterclockwise the saved
                    // bitmap has its width and height swapped.
                    RotateImage(logo, _localDevice.DisplayType);
                    logo.Save(Path.Combine(Path.GetDirectoryName((string)outputFilePath), "fshmi.logo"), ImageFormat.Bmp);
                    }
                }
            return;
            }

            // FileMode.Create truncates any existing file at this path.
            FileStream stream = new FileStream((string)outputFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
            try
                {
                uint buildType = 0;
                // A background colour is encoded only when the logo leaves part of the device
                // uncovered or is offset. Example: an 800x480 logo at 0,0 on an 800x480 device
                // keeps buildType 0.
                if (devWidth > targetWidth + targetX || devHeight > targetHeight + targetY || targetX > 0 || targetY > 0)
                    {
                    // Converts the colour to the device's numeric colour value for the given bit
                    // depth, honouring the channel-reversal flag.
                    buildType = ColorHelper.ToColor(System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B), deviceColorBitDepth, reverseColor);
                    }
                // With no usable image, only a header is written: width and height are 0, and
                // ColorDepth is the device depth rather than a derived pixel format.
                if (string.IsNullOrWhiteSpace((string)imageFile) || !File.Exists((string)imageFile))
                    {
                    ImageHeader splashHeader = new ImageHeader()
                        {
                        X = targetX,
                        Y = targetY,
                        Width = 0,
                        Height = 0,
                        ColorDepth = deviceColorBitDepth,
                        BackgroundColor = buildType
                        };
                    // Example: X=10, Y=20, size 0x0, depth 16 and background 0 give a checksum of
                    // 46.
                    splashHeader.Checksum = (uint)(splashHeader.X + splashHeader.Y + splashHeader.Width + splashHeader.Height + splashHeader.ColorDepth + splashHeader.BackgroundColor);
                    byte[] splashHeaderStruct = StructToBytes(splashHeader);
                    stream.Write(splashHeaderStruct, 0, splashHeaderStruct.Length);
                    stream.Close();
                    return;
                    }

                //Logo image
                using (Bitmap grLogo = new Bitmap((string)imageFile))
                    {
                    // The logo is rotated first, so the 2048 limit and the later stretch apply to
                    // the rotated dimensions.
                    RotateImage(grLogo, _localDevice.DisplayType);
                    // Either side above 2048 pixels rejects the image; the public Build turns this
                    // into its LocationFrames exception.
                    if (grLogo.Width > 2048 || grLogo.Height > 2048)
                        {
                        throw new ImportImageException();
                        }

                    // Target sizes arrive in unrotated terms, so they are swapped for portrait
                    // displays to match the rotated logo.
                    short maxWidth = (_localDevice.DisplayType == DisplayType.Counterclockwise || _localDevice.DisplayType == DisplayType.Clockwise) ? targetHeight : targetWidth;
                    short maxHeight = (_localDevice.DisplayType == DisplayType.Counterclockwise || _localDevice.DisplayType == DisplayType.Clockwise) ? targetWidth : targetHeight;
                    System.Drawing.Imaging.PixelFormat pixelFormat = ToDevicePixelFormat(deviceColorBitDepth, grLogo.PixelFormat);

                    // ColorDepth records 16 for RGB565 and 24 otherwise; in the latter case
                    // WritePixelData still writes four bytes per pixel, with the fourth byte
                    // zeroed.
                    ImageHeader splashHeader = new ImageHeader()
                        {
                        X = targetX,
                        Y = targetY,
                        Width = maxWidth,
                        Height = maxHeight,
                        ColorDepth = (byte)(pixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppRgb565 ? 16 : 24),
                        BackgroundColor = buildType
                        };

                    // Computed only after every other field is set, because the sum covers all six
                    // of them.
                    splashHeader.Checksum = (uint)(splashHeader.X + splashHeader.Y + splashHeader.Width + splashHeader.Height + splashHeader.ColorDepth + splashHeader.BackgroundColor);

                    byte[] splashHeaderStruct = StructToBytes(splashHeader);
                    stream.Write(splashHeaderStruct, 0, splashHeaderStruct.Length);

                    // The logo is stretched to fill this bitmap exactly, so the pixel payload is
                    // always maxWidth by maxHeight.
                    using (var deviceBitmap = new Bitmap((int)maxWidth, (int)maxHeight, pixelFormat))
                        {
                        Rectangle rectangle = new Rectangle(0, 0, deviceBitmap.Width, deviceBitmap.Height);
                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(deviceBitmap))
                            {
                            graphics.DrawImage(grLogo, rectangle, 0, 0, grLogo.Width, grLogo.Height, GraphicsUnit.Pixel);

                            // Applied to the device bitmap before its pixels are read, so the
                            // written bytes carry the reversed channel order.
                            if (reverseColor)
                                {
                                BitmapHelper.ReverseColor(deviceBitmap);
                                }

                            // Locked in the same format the bitmap was created with, so the row
                            // layout matches the bytesPerPixel passed below.
                            BitmapData data = deviceBitmap.LockBits(rectangle, ImageLockMode.ReadOnly, pixelFormat);
                            WritePixelData(data, stream, (byte)(pixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppRgb565 ? 2 : 4));
                            deviceBitmap.UnlockBits(data);
                            }
                        }
                    }
                stream.Close();
                }
            finally
                {
                if (stream != null)
                    {
                    stream.Dispose();
                    }
                }
            }
        private static void RotateImage(Image image, DisplayType device)
            {
            switch (device)
                {
                case DisplayType.Reverse:
                    {
                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                    }
                case DisplayType.Clockwise:
                    {
                    image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                    }
                case DisplayType.Counterclockwise:
                    {
                    image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
                    }
                }
            }
        /// <summary>
        /// Packs the locked pixels into a single tightly packed buffer and writes it. Stride
        /// padding is skipped: for example, a 101-pixel RGB565 row takes 202 bytes, but the stride
        /// is 204, so two bytes are dropped per row.
        /// </summary>
        private static void WritePixelData(BitmapData data, Stream stream, byte bytesPerPixel)
            {
            if (stream == null)
                {
                throw new ArgumentNullException("stream");
                }

            int rowLength = data.Width * bytesPerPixel;
            byte[] dataBinary = new byte[rowLength * data.Height];
            for (int row = 0; row < data.Height; row++)
                {
                Marshal.Copy(data.Scan0 + data.Stride * row, dataBinary, row * rowLength, rowLength);
                }

            // In 32bppRgb memory each pixel is stored as B, G, R and an unused byte, so every
            // fourth byte, starting at offset 3, is forced to 0.
            if (bytesPerPixel == 4)
                {
                for (int row = 0; row < data.Height; row++)
                    {
                    for (int index = rowLength * row + 3; index < rowLength * (row + 1); index += 4)
                        {
                        dataBinary[index] = 0;
                        }
                    }
                }
            stream.Write(dataBinary, 0, dataBinary.Length);
            }
        /// <summary>
        /// Chooses the pixel format the device data is written in. Indexed and 16-bit sources
        /// always map to RGB565. True-colour sources map to RGB565 when depth is 16 and to 32bppRgb
        /// otherwise; for example, a 32bppArgb PNG on a 24-bit device gives 32bppRgb. Any other
        /// format throws LocationFrames.
        /// </summary>
        private static System.Drawing.Imaging.PixelFormat ToDevicePixelFormat(byte depth, System.Drawing.Imaging.PixelFormat pixelFormat)
            {
            switch (pixelFormat)
                {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Canonical:
                case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb555:
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb565:
                    {
                    return System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
                    }
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    {
                    return depth == 16 ? System.Drawing.Imaging.PixelFormat.Format16bppRgb565 : System.Drawing.Imaging.PixelFormat.Format32bppRgb;
                    }
                }
            LocationFrames exception = new LocationFrames();
            exception.IdentityLocationFrame = RootLocationTable.SplashScreen;
            throw exception;
            }

        /// <summary>
        /// Called by both Build methods, so it must see the same static state each time. In build
        /// mode 2 with a compatible model it prefers the first sub-CPU's runtime; otherwise it
        /// prefers _subRuntime. Both branches fall back to HMIConfig.Runtime.
        /// </summary>
        public static string GetRuntime()
            {
            if (FsProjectService.ProjectBuildModeId == 2 && FsProjectService.IsProjectCompatibleModel)
                {
                string subRuntime = string.Empty;
                HMIProjectInfo info = FsProjectService.GetCurrentHMIInfo();
                HMIConfig exInfo = info != null ? info.HMIConfig : null;
                if (exInfo != null)
                {
                    if (exInfo.SubCPUs != null)
                        {
                        if (exInfo.SubCPUs.Count > 0)
                            {
                            subRuntime = exInfo.SubCPUs[0].Runtime;
                            }
                        }
                    }

                // An empty or missing sub-CPU list leaves subRuntime empty, so the main HMI
                // runtime is used instead.
                if (string.IsNullOrEmpty(subRuntime))
                    {
                    HMIProjectInfo projectInfo = FsProjectService.GetCurrentHMIInfo();
                    HMIConfig hmiConfig = projectInfo.HMIConfig;
                    return hmiConfig.Runtime;
                    }
                else
                    {
                    return subRuntime;
                    }
                }
            else
                {
                //_subRuntime may be passed by another method, in cases of building the full project
                if (!string.IsNullOrEmpty((string)_subRuntime))
                    {
                    return (string)_subRuntime;
                    }
                else
                {
                    HMIProjectInfo projectInfo = FsProjectService.GetCurrentHMIInfo();
                    HMIConfig hmiConfig = projectInfo.HMIConfig;
                    return hmiConfig.Runtime;
                }
                }
            }
        }
    }
