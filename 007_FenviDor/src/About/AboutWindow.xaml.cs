/*
 * Builds the About window: it exposes the build version for binding and chooses a splash image by
 * product mode. For OEM products, the constructor loads the OEM splash bitmap and asks
 * GetSplashVersion for the font, colour and position, read from SplashConfig.xml or taken from
 * defaults. It then paints the version text onto the bitmap and converts the result through
 * BitmapToBitmapImage into a WPF image. Otherwise it shows a language-specific Studio splash when
 * that file exists. Releasing the left mouse button anywhere on the window closes it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.Options;


namespace FenviDor.About
{
    /// <summary>
    ///     Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow
    {
        /// <summary>
        /// Bound from XAML through DataContext and set once in the constructor from the compiled
        /// revision constant.
        /// </summary>
        public string FullVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Collapsed for OEM products, whose version is painted into the splash bitmap, and Visible
        /// otherwise.
        /// </summary>
        public Visibility VersionVisiblity
        {
            get;
            private set;
        }

        public AboutWindow([NotNull] IProductInformation productInformation, [NotNull] ICultureOptions cultureOptions)
        {
            if (productInformation == null)
            {
                throw new ArgumentNullException("productInformation");
            }
            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }
            // Both properties are assigned before DataContext and InitializeComponent, so the
            // bindings created by the XAML see their final values.
            FullVersion = RevisionClass.FullVersion;
            VersionVisiblity = productInformation.IsOem ? Visibility.Collapsed : Visibility.Visible;
            DataContext = this;
            InitializeComponent();
            if (productInformation.IsOem)
            {
                string name = productInformation.OemName;
                // The OEM name is used as the file name under data\resources\Splashes, with no
                // extension appended.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(PathManager.ApplicationRootDirectory.CombineFile($@"data\resources\Splashes\{name}"));
                // Font, size, brush and origin come from the SplashConfig.xml entry matching
                // FsConstants.OemName, or from SplashVersion.Default.
                var vEntity = GetSplashVersion();
                using (System.Drawing.Font font = new System.Drawing.Font(vEntity.FontName, vEntity.FontSize))
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        var size = System.Windows.Forms.TextRenderer.MeasureText(FullVersion, font);
                        // Draws the version at (X, Y) on the bitmap; with the defaults that is
                        // 9-point Sans Serif in gray at (28, 122).
                        graphics.DrawString(FullVersion, font, vEntity.Bursh, vEntity.X, vEntity.Y);
                    }
                }

                // The control's source is replaced only after drawing, so the OEM splash on screen
                // already carries the version text.
                Image.BeginInit();
                Image.Source = BitmapToBitmapImage(bmp);
                Image.EndInit();
            }
            else
            {
                // For non-OEM products, a file named Studio.<language code> in the data directory
                // is shown; an empty code or a missing file leaves Image.Source as the XAML set
                // it.
                string languageCode = cultureOptions.CurrentLanguage.Code;
                if (!string.IsNullOrWhiteSpace(languageCode))
                {
                    Torvoto.FileName imageFileName =
                        PathManager.DataDirectory.CombineFile(@"resources\Splashes\Studio." + languageCode);
                    if (File.Exists(imageFileName))
                    {
                        Image.BeginInit();
                        Image.Source = new BitmapImage(new Uri(imageFileName));
                        Image.EndInit();
                    }
                }
            }
        }
        /// <summary>
        /// Converts a GDI+ bitmap to a WPF BitmapImage by encoding it as PNG into a memory stream
        /// and assigning that stream as StreamSource between BeginInit and EndInit.
        /// </summary>
        public BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Png);
            BitmapImage bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            bmpImage.StreamSource = ms;
            bmpImage.EndInit();
            return bmpImage;
        }
        /// <summary>
        /// Drawing settings for the version text: font name and size, brush, and top-left position
        /// on the splash bitmap.
        /// </summary>
        private class SplashVersion
        {
            public string FontName
            {
                get; set;
            }
            public int FontSize
            {
                get; set;
            }
            public float X
            {
                get; set;
            }
            public float Y
            {
                get; set;
            }
            public System.Drawing.Brush Bursh
            {
                get; set;
            }
            public static SplashVersion Default()
            {
                // Fallback used when the configuration has no root element or no entry for the OEM
                // name.
                return new SplashVersion { FontName = "Sans Serif", FontSize = 9, X = 28, Y = 122, Bursh = System.Drawing.Brushes.Gray };
            }
        }
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Scans the children of the configuration root for the first element whose Name attribute
        /// equals FsConstants.OemName, and reads FontName, FontSize, X and Y from it; FontColor is
        /// optional.
        /// </summary>
        private static SplashVersion GetSplashVersion()
        {
            var vModel = SplashVersion.Default();
            var name = FsConstants.OemName;
            // Resolved against the parent of the application base directory.
            var vSplashConfigPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\resources\Splashes\SplashConfig.xml");
            XDocument xDocument = XDocument.Load(vSplashConfigPath);
            var vOemList = xDocument.Root?.Elements();
            if (vOemList == null) return SplashVersion.Default();
            foreach (var item in vOemList)
            {
                if (!item.Attribute("Name").Value.Equals(name)) continue;
                System.Drawing.SolidBrush vBrush;
                // FontColor takes HTML colour syntax such as #808080 or a colour name; an empty or
                // unparsable value yields gray.
                if (item.Attribute("FontColor") != null && !string.IsNullOrEmpty(item.Attribute("FontColor").Value))
                {
                    try
                    {
                        vBrush = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(item.Attribute("FontColor").Value));
                    }
                    catch (Exception)
                    {
                        vBrush = (SolidBrush)System.Drawing.Brushes.Gray;
                    }
                }
                else
                {
                    vBrush = (SolidBrush)System.Drawing.Brushes.Gray;
                }
                return new SplashVersion
                {
                    FontName = item.Attribute("FontName").Value,
                    FontSize = int.Parse(item.Attribute("FontSize").Value),
                    X = float.Parse(item.Attribute("X").Value),
                    Y = float.Parse(item.Attribute("Y").Value),
                    Bursh = vBrush
                };
            }
            // Reached when no entry matches, so the defaults apply.
            return vModel;
        }
    }
}
