/*
 * Backs the splash screen property dialog, which edits a SplashScreenConfig in place. When the
 * view opens, it works out whether the position inputs and the canvas size may change and notifies
 * the view; the Center, FullScreen and OriginalSize guards all follow the position flag. Importing
 * an image converts an 8-bit image to a 24-bit copy saved under the project, stores that path and
 * resizes to the original size, restoring the previous path when the resize fails. No undo
 * transaction is opened here; UndoTransactionName is handed to the base class instead.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torvoto.Core;
using Torvoto.Presentation.Services;

using FenviDor.HMI.SplashScreen.Exceptions;
using System.Windows.Forms;
using FenviDor.View;
using FenviDor.HMIWizard;
using ICSharpCode.Core;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using FenviDor.Project;
using Microsoft.Win32;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.SplashScreen
{
    public class SplashScreenPropertyViewModel : DialogScreenBase<SplashScreenConfig>
    {
        /// <summary>
        /// Cached enablement flags. Their setters raise no notification, so EnableSplashScreen
        /// notifies after setting them.
        /// </summary>
        private bool _canInputXY;

        private bool _canChangeCanvasSize;


        public SplashScreenPropertyViewModel(SplashScreenConfig splashScreenConfig)
            : base(splashScreenConfig, true, false, false)
        {
            UndoTransactionName = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_Config}");
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_Title}");
        }

        protected override object CreateView()
        {
            return new SplashScreenPropertyView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The flags are computed here when the view opens, and again whenever
            // EnableSplashScreen is called.
            EnableSplashScreen();
        }

        public bool CanInputXY
        {
            get { return _canInputXY; }
            set { _canInputXY = value; }
        }

        public bool CanChangeCanvasSize
        {
            get { return _canChangeCanvasSize; }
            set { _canChangeCanvasSize = value; }
        }

        public void EnableSplashScreen()
        {
            // Positioning is allowed only with a non-empty image path and the splash screen
            // enabled, so an enabled configuration with no image gives false.
            CanInputXY = !string.IsNullOrEmpty(Model.ImageDisplayPath) && Model.IsSplashScreenEnabled;
            CanChangeCanvasSize = CanChangeSize();
            NotifyOfPropertyChange(() => CanChangeCanvasSize);
            NotifyOfPropertyChange(() => CanInputXY);
        }

        private bool CanChangeSize()
        {
            var hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
            // Runtimes named a8 or h500s, matched ignoring case, never allow a canvas size change,
            // even when the splash screen is enabled. Other runtimes follow IsSplashScreenEnabled.
            if (hmiInfo.HMIConfig.Runtime.Equals("a8", StringComparison.OrdinalIgnoreCase) || hmiInfo.HMIConfig.Runtime.Equals("h500s", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return Model.IsSplashScreenEnabled;
        }

        #region public void ImportImage()

        public void ImportImage()
        {
            // Saved before the dialog opens so that a failed resize can fall back to it.
            string path = this.Model.ImageDisplayPath;
            try
            {
                var dlg = new OpenFileDialog();
                dlg.Filter = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageDialogFilter}");
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // An 8-bit image is replaced by a converted copy, so the model stores the
                    // copy's path, not the chosen file.
                    var strNewPath = ImageConvertent(dlg.FileName);
                    Model.ImageDisplayPath = strNewPath;
                    this.OriginalSize();
                    // OriginalSize empties the path when it catches an ImportImageException. The
                    // previous image is then restored, or the path stays empty if there was none.
                    if (string.IsNullOrEmpty(Model.ImageDisplayPath))
                    {
                        this.Model.ImageDisplayPath = path;
                    }
                    // Raised so bound controls re-query the guards, which all return CanInputXY.
                    NotifyOfPropertyChange(() => CanCenter);
                    NotifyOfPropertyChange(() => CanFullScreen);
                    NotifyOfPropertyChange(() => CanOriginalSize);
                    NotifyOfPropertyChange(() => CanInputXY);
                }
            }
            catch (ImportImageException)
            {
                // An ImportImageException while converting or assigning the new path shows a
                // warning and clears the path, which leaves the dialog with no image.
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageException}"),
                    StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_MessageBoxCaption}"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                Model.ImageDisplayPath = string.Empty;
            }

        }
        #endregion

        #region 居中显示
        public void Center()
        {
            Model.Center();
        }

        public bool CanCenter
        {
            get
            {
                return CanInputXY;
            }
        }
        #endregion

        #region 全屏显示

        public void FullScreen()
        {
            Model.FullScreen();
        }

        public bool CanFullScreen
        {
            get
            {
                return CanInputXY;
            }
        }
        #endregion

        #region 原始尺寸显示

        /// <summary>
        /// Used by its own button and by ImportImage. On failure the path is cleared, and
        /// ImportImage checks for that afterwards.
        /// </summary>
        public void OriginalSize()
        {
            try
            {
                Model.OriginalSize();
            }
            catch (ImportImageException)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageException}"),
                    StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_MessageBoxCaption}"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                Model.ImageDisplayPath = string.Empty;
            }

        }

        public bool CanOriginalSize
        {
            get
            {
                return CanInputXY;
            }
        }
        #endregion

        #region 选择背景色
        /// <summary>
        /// Unlike the designer's SelectColor, no transaction is opened here; on cancel the model is
        /// left untouched.
        /// </summary>
        public void SelectColor()
        {
            System.Windows.Forms.ColorDialog colorDlg = new System.Windows.Forms.ColorDialog();
            colorDlg.FullOpen = true;
            colorDlg.Color = SplashScreenConfig.GetColorFromARGBString(Model.BackgroundColor);
            if (colorDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Model.BackgroundColor = SplashScreenConfig.GetARGBStringFromColor(colorDlg.Color);
            }
        }
        #endregion
        #region 转位图
        /// <summary>
        /// 需要转成24位的位图格式.
        /// </summary>
        private string ImageConvertent(string path)
        {
            // The image is loaded only to read its pixel format, and a relative path is accepted.
            // Only exactly 8 bits per pixel triggers conversion; a 24- or 32-bit image returns the
            // original path unchanged.
            var img = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            if (img.Format.BitsPerPixel == 8) //需要转位图.
            {
                var wtbBmp = new FormatConvertedBitmap();
                wtbBmp.BeginInit();
                wtbBmp.Source = img;
                // Bgr24 has no palette or alpha channel and gives three bytes per pixel.
                wtbBmp.DestinationFormat = PixelFormats.Bgr24;
                wtbBmp.EndInit();
                return SaveImage(wtbBmp, path);
            }
            return path;
        }

        private string SaveImage(FormatConvertedBitmap wtbBmp, string path)
        {
            if (wtbBmp == null)
                return path;

            try
            {
                // Converted copies go to HMI\Lib\Converted under the project directory, which is
                // created on first use.
                string directory = (string)FsProjectService.CurrentProject.ProjectDirectory + @"\HMI\Lib\Converted";
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // The name is the source's base name plus a timestamp, keeping the source
                // extension: logo.png becomes logo followed by yyyyMMddfff digits, then .png.
                string strFileName = Path.GetFileNameWithoutExtension(path) + DateTime.Now.ToString("yyyyMMddfff");
                string strFilesExtension = Path.GetExtension(path);
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(wtbBmp));
                string strNewPath = Path.Combine(directory, strFileName + strFilesExtension);
                using (FileStream fileStream = File.Create(strNewPath))
                {
                    encoder.Save(fileStream);
                    fileStream.Close();
                }
                return strNewPath;
            }
            catch (Exception)
            {
                // Any failure while writing the copy falls back to the original path, so the
                // import goes ahead with the unconverted file.
                return path;
            }
        }
        #endregion
    }
}
