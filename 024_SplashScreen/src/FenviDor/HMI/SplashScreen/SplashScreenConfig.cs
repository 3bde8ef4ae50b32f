/*
 * Holds the startup splash screen settings for an HMI project as a CSLA business object: whether
 * the splash shows, a canvas size, an image region (X, Y, Width, Height), a background color and
 * an image path. Each geometry setter clamps its value against private bounds that the other
 * setters recompute. So the canvas must be set before the size, and the size before the position,
 * and Init must run first to seed those bounds from the display size. Loading reads a DTO, finds
 * the image next to the config file and writes the normalized values back. Inserting or updating
 * copies the image to a Startup file beside the config and stores its project-relative path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Csla;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.IO;
using Torvoto.FsDataException;
using FenviDor.Hmi.Device;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.HMIWizard;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// Bounds shared by the geometry setters: _xMax/_yMax are the largest allowed X/Y,
    /// _widthMax/_heightMax the largest size, _canvasWidthMax/_canvasheightMax the canvas limit
    /// taken from the display, and _displaySizeX/_displaySizeY the display size after rotation.
    /// None of them is written to the DTO, so Init rebuilds them.
    /// </summary>
    [Serializable]
    public class SplashScreenConfig : XmlFileModelBase<SplashScreenConfig>
    {
        #region Constant

        /// <summary>
        /// Relative path of the serialized splash configuration file.
        /// </summary>
        public const string RelativeFileName = @"HMI\Frame\Startup\Startup.sscfg";

        #endregion

        #region Members

        //图片显示区域容量
        int _xMax, _yMax, _widthMax, _heightMax;

        //画布容量极大值
        int _canvasWidthMax, _canvasheightMax;

        //图片大小
        Size _imageSize;

        //屏幕分辨率
        DisplayType _displayType;

        //屏幕分辨率在X方向的大小
        int _displaySizeX;

        //屏幕分辨率在Y方向的大小
        int _displaySizeY;

        #endregion

        #region Properties

        /// <summary>
        /// Set to true on create and load, and always written as true to the DTO whatever this
        /// value is.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }

        public bool IsSplashScreenEnabled
        {
            get { return GetProperty(IsSplashScreenEnabledProperty); }
            set
            {
                // The value is stored first, then the region is reshaped. Disabling collapses the
                // region to 5x5 at the origin, the smallest size the setters allow, and may reset
                // the canvas. Enabling stretches it to the display size, which the Width/Height
                // setters still cap at _widthMax/_heightMax.
                SetProperty(IsSplashScreenEnabledProperty, value);

                if (!IsSplashScreenEnabled)
                {
                    // X and Y are zeroed before the size so the Width/Height caps that the X/Y
                    // setters recompute span the whole canvas.
                    X = 0; 
                    Y = 0;
                    // 将Width与Height设置为最小值
                    Width = 5;
                    Height = 5;
                    // Only runtimes other than a8 and h500s get their canvas reset here.
                    SetDefaultCanvasSize();
                }
                else
                {
                    Width = _displaySizeX;
                    Height = _displaySizeY;
                }
            }
        }

        public int CanvasWidth
        {
            get { return GetProperty(CanvasWidthProperty); }
            set
            {
                // Clamp into [5, _canvasWidthMax]: with a limit of 800, 1000 becomes 800 and 3
                // becomes 5.
                if (5 <= value && value <= _canvasWidthMax)
                {
                    SetProperty(CanvasWidthProperty, value);
                }
                else if (value >= _canvasWidthMax)
                {
                    SetProperty(CanvasWidthProperty, _canvasWidthMax);
                }
                else
                {
                    SetProperty(CanvasWidthProperty, 5);
                }

                // 若Width加CanvasWidth超出画布范围,重新设置画布大小
                if (Width + X > CanvasWidth)
                {
                    // The region no longer fits, so it moves to the left edge first and Width
                    // shrinks only if it still overflows. _xMax is zeroed so the X setter takes 0
                    // as in range and recomputes _widthMax. Example: canvas 800 to 600 with X=300
                    // and Width=400 gives 700 > 600, so X becomes 0 and Width 400 fits and stays.
                    _xMax = 0;
                    X = 0;

                    // 若重新设置画布大小后Left还不够大，将Width设置为最大
                    if (Width + X > CanvasWidth)
                    {
                        // _widthMax is raised before the assignment so the Width setter takes its
                        // in-range branch and stores exactly CanvasWidth.
                        _widthMax = CanvasWidth;
                        Width = CanvasWidth;
                    }
                }

                // Both caps are re-derived from the final state; in the example above _xMax =
                // 600-400 = 200 and _widthMax = 600-0 = 600.
                _xMax = CanvasWidth - Width;
                _widthMax = CanvasWidth - X;
            }
        }

        public int CanvasHeight
        {
            get { return GetProperty(CanvasHeightProperty); }
            set
            {
                // Same clamping and re-fitting as CanvasWidth, on the vertical axis with Y and
                // Height.
                if (5 <= value && value <= _canvasheightMax)
                {
                    SetProperty(CanvasHeightProperty, value);
                }
                else if (value >= _canvasheightMax)
                {
                    SetProperty(CanvasHeightProperty, _canvasheightMax);
                }
                else
                {
                    SetProperty(CanvasHeightProperty, 5);
                }

                // 若Height加Top超出画布范围,重新设置画布大小
                if (Height + Y > CanvasHeight)
                {
                    // Same two-step re-fit as CanvasWidth: move to the top edge first, then shrink
                    // Height to the canvas only if it still overflows.
                    _yMax = 0;
                    Y = 0;

                    // 若重新设置画布大小后Top还不够大，将Height设置为最大
                    if (Height + Y > CanvasHeight)
                    {
                        _heightMax = CanvasHeight;
                        Height = CanvasHeight;
                    }
                }

                _yMax = CanvasHeight - Height;
                _heightMax = CanvasHeight - Y;
            }
        }

        public int X
        {
            get { return GetProperty(XProperty); }
            set
            {
                // Clamp into [0, _xMax]. A value in range or above it recomputes _widthMax as the
                // room left to the right, e.g. CanvasWidth 800 and X 100 leave _widthMax 700. A
                // negative value becomes 0 without touching _widthMax.
                if (0 <= value && value <= _xMax)
                {
                    SetProperty(XProperty, value);

                    // 改变Left后重新计算最大长度
                    _widthMax = CanvasWidth - value;
                }
                else if (value >= _xMax)
                {
                    SetProperty(XProperty, _xMax);

                    // 重新计算最大长度
                    _widthMax = CanvasWidth - _xMax;
                }
                else
                {
                    SetProperty(XProperty, 0);
                }
            }
        }

        public int Y
        {
            get { return GetProperty(YProperty); }
            set
            {
                // Mirrors X: clamp into [0, _yMax] and, unless the value was negative, set
                // _heightMax to CanvasHeight minus the stored Y.
                if (0 <= value && value <= _yMax)
                {
                    SetProperty(YProperty, value);

                    // 改变Top后重新计算最大长度
                    _heightMax = CanvasHeight - value;
                }
                else if (value >= _yMax)
                {
                    SetProperty(YProperty, _yMax);

                    // 重新计算最大长度
                    _heightMax = CanvasHeight - _yMax;
                }
                else
                {
                    SetProperty(YProperty, 0);
                }
            }
        }

        public int Width
        {
            get { return GetProperty(WidthProperty); }
            set
            {
                // Clamp into [5, _widthMax] and recompute _xMax as the room left after the new
                // width. It is floored at 0 except in the capped branch. Example: CanvasWidth 800
                // with _widthMax 700 turns Width 900 into 700 and sets _xMax to 100.
                if (5 <= value && value <= _widthMax)
                {
                    SetProperty(WidthProperty, value);

                    // 改变Width后重新计算最大的Left
                    _xMax = (CanvasWidth - value) >= 0 ? (CanvasWidth - value) : 0;
                }
                else if (value >= _widthMax)
                {
                    SetProperty(WidthProperty, _widthMax);

                    // 重新计算最大的Left
                    _xMax = CanvasWidth - _widthMax;
                }
                else
                {
                    SetProperty(WidthProperty, 5);

                    // 重新计算最大的Left
                    _xMax = (CanvasWidth - 5) >= 0 ? (CanvasWidth - 5) : 0;
                }
            }
        }

        public int Height
        {
            get { return GetProperty(HeightProperty); }
            set
            {
                // Mirrors Width: clamp into [5, _heightMax] and recompute _yMax from CanvasHeight.
                if (5 <= value && value <= _heightMax)
                {
                    SetProperty(HeightProperty, value);

                    // 改变Height后重新计算最大的Top
                    _yMax = (CanvasHeight - value) >= 0 ? (CanvasHeight - value) : 0;
                }
                else if (value >= _heightMax)
                {
                    SetProperty(HeightProperty, _heightMax);

                    // 重新计算最大的Top
                    _yMax = CanvasHeight - _heightMax;
                }
                else
                {
                    SetProperty(HeightProperty, 5);

                    // 重新计算最大的Top
                    _yMax = (CanvasHeight - 5) >= 0 ? (CanvasHeight - 5) : 0;
                }
            }
        }

        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        public string ImageDisplayPath
        {
            get { return GetProperty(ImageDisplayPathProperty); }
            set
            {
                // The old path and size are kept so any failure leaves the object as it was.
                var oldImagePath = ImageDisplayPath;
                var oldSize = _imageSize;
                try
                {
                    // The path is stored before the image is read, and the catches below put the
                    // old one back.
                    SetProperty(ImageDisplayPathProperty, value);
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The bitmap is decoded only to learn its size, which OriginalSize uses.
                        Image image = FileToBitmap(value);
                        if (image != null)
                        {
                            _imageSize = image.Size;
                        }
                        else
                        {
                            throw new FsImageFileDamagedException();
                        }
                    }
                    else
                    {
                        // An empty path clears the size.
                        _imageSize = new Size();
                    }
                }
                catch (FsImageFileDamagedException)
                { 
                    // A file that opens but does not decode is rethrown as
                    // FsImageFileDamagedException carrying the path. Any other failure, such as a
                    // missing or unreadable file, becomes ImportImageException.
                    SetProperty(ImageDisplayPathProperty, oldImagePath);
                    _imageSize = oldSize;
                    throw new FsImageFileDamagedException(value);
                }
                catch (Exception)
                {
                    SetProperty(ImageDisplayPathProperty, oldImagePath);
                    _imageSize = oldSize;
                    throw new ImportImageException();
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory and closes it before decoding, so the bitmap does not
        /// hold the file open. Returns null when GDI+ rejects the data with an ArgumentException,
        /// while errors opening or reading the file reach the caller.
        /// </summary>
        private Image FileToBitmap(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] bte = new byte[fs.Length];
            fs.Read(bte, 0, bte.Length);
            fs.Close();
            Stream stm = new MemoryStream(bte);
            stm.Read(bte, 0, bte.Length);
            // Rewind so the Bitmap reads from the first byte.
            stm.Seek(0, SeekOrigin.Begin);
            try
            {
                return new Bitmap(stm);
            }
            catch (ArgumentNullException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            finally
            {
                stm.Close();
            }
        }

        /// <summary>
        /// Path relative to the project directory, as produced by GetSaveImagePath and written to
        /// the DTO; ImageDisplayPath is the path the image is actually read from.
        /// </summary>
        public string ImagePath
        {
            get { return GetProperty(ImagePathProperty); }
            set { SetProperty(ImagePathProperty, value); }
        }

        #endregion

        #region Init

        private SplashScreenConfig()
        { }

        protected override void Child_Create()
        {
            // Init must run first: with the caps still zero, the Width setter below would store 0
            // instead of 5.
            Init();

            // BypassPropertyChecks suspends CSLA's authorization and rule checks, but the clamping
            // written in the setters still runs. Enabling first sets Width/Height to the display
            // size, then they are cut back to 5x5.
            using (BypassPropertyChecks)
            {
                IsEnabled = true;
                IsSplashScreenEnabled = true;
                Width = 5;
                Height = 5;
                BackgroundColor = "#FFFFFFFF";
            }

            base.Child_Create();
        }

        protected override void Child_Insert()
        {
            // ImagePath is refreshed before the base insert so the copied image's relative path is
            // part of what is persisted.
            SetSaveImagePath();
            base.Child_Insert();
        }

        protected override void Child_Update()
        {
            // GetSaveImagePath reads ProjectContext.ProjectInformation, so without a context
            // nothing is updated at all, the base update included.
            if (ProjectContext != null)
            {
                SetSaveImagePath();
                base.Child_Update();
            }
        }

        /// <summary>
        /// 如果传人<paramref name="w"/><paramref name="h"/>则使用设置的大小，否则使用屏幕配置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="isRotateScreen">是否强制旋转屏幕</param>
        private void Init(int w = 0, int h = 0, bool isRotateScreen = false)
        {
            // Reads the current HMI project's display size and orientation through the application
            // service.
            HMIProjectInfo hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");

            if (_imageSize.IsEmpty)
            {
                // An empty size becomes 5x5, matching the smallest region the setters allow.
                _imageSize = new Size(5, 5);
            }

            _displayType = hmiInfo.DisplayType;
            // A forced or rotated display swaps the requested sizes; when both are zero the swap
            // changes nothing.
            if (isRotateScreen || hmiInfo.DisplayType == DisplayType.Counterclockwise || hmiInfo.DisplayType == DisplayType.Clockwise)
            {
                int temp = w;
                w = h;
                h = temp;
            }

            // Zero means use the display size, itself swapped for a rotated display. Example:
            // DisplaySize (800, 480) set Clockwise gives _displaySizeX 480 and _displaySizeY 800.
            _displaySizeX = w == 0 ? (hmiInfo.DisplayType == DisplayType.Counterclockwise || hmiInfo.DisplayType == DisplayType.Clockwise ? hmiInfo.DisplaySize.Y : hmiInfo.DisplaySize.X) : w;
            _displaySizeY = h == 0 ? (hmiInfo.DisplayType == DisplayType.Counterclockwise || hmiInfo.DisplayType == DisplayType.Clockwise ? hmiInfo.DisplaySize.X : hmiInfo.DisplaySize.Y) : h;

            //初始化图片显示区域容量
            _xMax = _displaySizeX;
            _yMax = _displaySizeY;
            // All caps reset to the full display, so until the canvas setters run again the region
            // may use the whole display.
            _widthMax = _displaySizeX;
            _heightMax = _displaySizeY;

            //初始化画布极大值
            _canvasWidthMax = _displaySizeX;
            _canvasheightMax = _displaySizeY;
        }

        #endregion

        #region Methods

        private void SetSaveImagePath()
        {
            ImagePath = GetSaveImagePath();
        }

        /// <summary>
        /// 生成图片文件，并将相对路径返回
        /// </summary>
        /// <returns></returns>
        private string GetSaveImagePath()
        {
            // Returns an empty string when no image is set or the file is gone, which clears
            // ImagePath on save.
            string savepath = string.Empty;
            if (!string.IsNullOrEmpty(ImageDisplayPath) && File.Exists(ImageDisplayPath))
            {
                string dir = GetImageDir(FileName);
                // The image is copied beside the config file as Startup plus the source extension,
                // e.g. logo.png becomes Startup.png in FileName's folder. An existing copy is
                // overwritten, and the copy is skipped when the source already is that file.
                string imagepath = $"{dir}{"Startup"}{Path.GetExtension(ImageDisplayPath)}";
                if (imagepath != ImageDisplayPath)
                {
                    CheckDir(imagepath);
                    File.Copy(ImageDisplayPath, imagepath, true);
                }
                // The saved value is the folder's path relative to the project directory, joined
                // with the same Startup file name.
                savepath = Path.Combine(Torvoto.Obdetor.Commons.IO.PathUtilities.MakeRelativePath(ProjectContext.ProjectInformation.ProjectDirectory, dir), "Startup" + Path.GetExtension(ImageDisplayPath));
            }
            return savepath;
        }

        #endregion

        #region Func

        #region IncreacePageInfo

        /// <summary>
        /// 显示模式:居中
        /// </summary>
        public void Center()
        {
            // Integer division floors odd gaps: display 800 and Width 301 give X 249. The X/Y
            // setters still clamp the result, and a region larger than the display yields a
            // negative value that becomes 0.
            X = (_displaySizeX - Width) / 2;
            Y = (_displaySizeY - Height) / 2;
        }

        /// <summary>
        /// 显示模式:全屏
        /// </summary>
        public void FullScreen()
        {
            // Position is zeroed before the size so the Width/Height caps cover the whole canvas;
            // the size is still capped by the canvas, not the display.
            X = 0;
            Y = 0;
            Width = _displaySizeX;
            Height = _displaySizeY;
        }
        /// <summary>
        /// 显示模式:原图大小
        /// </summary>
        public void OriginalSize()
        {
            // Images wider or taller than 2048 pixels are refused with ImportImageException.
            if (_imageSize.Width > 2048 || _imageSize.Height > 2048)
            {
                throw new ImportImageException();
            }
            X = 0;
            Y = 0;

            double width = Convert.ToDouble(_imageSize.Width);
            double height = Convert.ToDouble(_imageSize.Height);
            double displayWidth = Convert.ToDouble(_displaySizeX);
            double displayHeight = Convert.ToDouble(_displaySizeY);

            // Aspect ratios are compared to pick the side that limits scaling. Example: a 1600x900
            // image on an 800x480 display gives 1.78 >= 1.67 and 1600 >= 800, so Width becomes 800
            // and Height floor(800*900/1600) = 450. Center then sets Y to (480-450)/2 = 15. An
            // image smaller than the display keeps its own size.
            if (width / height >= displayWidth / displayHeight)
            {
                if (_imageSize.Width >= _displaySizeX)
                {
                    Width = _displaySizeX;
                    // Height is computed from Width as read back, so it follows any clamping of
                    // Width.
                    Height = Convert.ToInt32(Math.Floor(Width * height / width));
                }
                else
                {
                    Width = _imageSize.Width;
                    Height = _imageSize.Height;
                }
            }
            else
            {
                if (_imageSize.Height >= _displaySizeY)
                {
                    Height = _displaySizeY;
                    Width = Convert.ToInt32(Math.Floor(Height * width / height));
                }
                else
                {
                    Height = _imageSize.Height;
                    Width = _imageSize.Width;
                }
            }

            // Centering runs after sizing because Center reads the final Width and Height.
            Center();
        }

        #endregion

        #region UtilityMethods

        /// <summary>
        /// 由字符串转换为颜色
        /// </summary>
        /// <param name="argbString"></param>
        /// <returns></returns>
        public static Color GetColorFromARGBString(string argbString)
        {
            // Expects '#AARRGGBB' and parses each two-digit hex pair at offsets 1, 3, 5 and 7,
            // e.g. '#FFFFFFFF' gives alpha, red, green and blue of 255. Shorter strings make
            // Substring throw and non-hex digits make Convert throw; null or empty returns the
            // default Color.
            if (!string.IsNullOrEmpty(argbString))
            {
                return Color.FromArgb(Convert.ToInt32(argbString.Substring(1, 2), 16), Convert.ToInt32(argbString.Substring(3, 2), 16), Convert.ToInt32(argbString.Substring(5, 2), 16), Convert.ToInt32(argbString.Substring(7, 2), 16));
            }

            return new Color();
        }

        /// <summary>
        /// 由颜色转换为字符串
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string GetARGBStringFromColor(Color color)
        {
            // Inverse of GetColorFromARGBString: '#' then alpha, red, green and blue as two
            // uppercase hex digits each.
            return string.Format("#{0}{1}{2}{3}", color.A.ToString("X2"), color.R.ToString("X2"), color.G.ToString("X2"), color.B.ToString("X2"));
        }

        /// <summary>
        /// 得到图片目录
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private string GetImageDir(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            // A trailing separator is ensured because callers append a file name by plain string
            // concatenation.
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                dir += Path.DirectorySeparatorChar;
            }
            return dir;
        }

        private void CheckDir(string fileName)
        {
            string path = Path.GetDirectoryName(fileName);
            // Creates the target folder before File.Copy, which does not create missing
            // directories.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// 非A8或h500s时自动为画布赋默认值
        /// </summary>
        private void SetDefaultCanvasSize()
        {
            HMIProjectInfo hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
            // Runtimes a8 and h500s (case-insensitive) keep their canvas unchanged. For the
            // others, width is assigned before height, and each setter re-fits the region on its
            // own axis.
            if (!hmiInfo.HMIConfig.Runtime.Equals("a8", StringComparison.OrdinalIgnoreCase) && !hmiInfo.HMIConfig.Runtime.Equals("h500s", StringComparison.OrdinalIgnoreCase))
            {
                int defaultCanvasWidth, defaultCanvasHeight;
                GetDefaultCanvasSize(hmiInfo, out defaultCanvasWidth, out defaultCanvasHeight);
                CanvasWidth = defaultCanvasWidth;
                CanvasHeight = defaultCanvasHeight;
            }
        }

        /// <summary>
        /// The default canvas size for runtimes other than a8 and h500s, turned for a vertical display.
        /// </summary>
        private void GetDefaultCanvasSize(HMIProjectInfo hmiInfo, out int defaultCanvasWidth, out int defaultCanvasHeight)
        {
            //默认画布大小是屏幕大小
            bool isVertical = _displayType == DisplayType.Counterclockwise || _displayType == DisplayType.Clockwise;
            // Uses the _displayType from the last Init, so Init must have run; e.g. DisplaySize
            // (800, 480) on a vertical display gives 480x800.
            defaultCanvasWidth = isVertical ? hmiInfo.DisplaySize.Y : hmiInfo.DisplaySize.X;
            defaultCanvasHeight = isVertical ? hmiInfo.DisplaySize.X : hmiInfo.DisplaySize.Y;

            //LogoDefault不为空则LOGO默认显示且大小发生变化
            if (hmiInfo.HMIConfig.LogoDefault != null)
            {
                // A non-null LogoDefault replaces the display size, with the same swap.
                defaultCanvasWidth = isVertical ? hmiInfo.HMIConfig.LogoDefault.Y : hmiInfo.HMIConfig.LogoDefault.X;
                defaultCanvasHeight = isVertical ? hmiInfo.HMIConfig.LogoDefault.X : hmiInfo.HMIConfig.LogoDefault.Y;
            }
        }
        #endregion

        #region FileIO

        /// <summary>
        /// 从SplashScreenConfigDto中导入数据
        /// </summary>
        /// <param name="splashScreenConfigDto"></param>
        private void LoadFromDto(SplashScreenConfigDto splashScreenConfigDto)
        {
            if (splashScreenConfigDto == null)
            {
                // A null DTO is rejected before anything is changed.
                throw new ArgumentNullException(nameof(splashScreenConfigDto));
            }

            using (BypassPropertyChecks)
            {
                // The enabled state goes first because its setter reshapes the region; a missing
                // value counts as enabled.
                IsSplashScreenEnabled = splashScreenConfigDto.IsSplashScreenEnabled ?? true;

                bool isVertical = _displayType == DisplayType.Counterclockwise || _displayType == DisplayType.Clockwise;
                HMIProjectInfo hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
                // a8 and h500s always use the full display as canvas and ignore the stored canvas.
                // Other runtimes take the stored size or fall back to GetDefaultCanvasSize.
                if (hmiInfo.HMIConfig.Runtime.Equals("a8", StringComparison.OrdinalIgnoreCase) || hmiInfo.HMIConfig.Runtime.Equals("h500s", StringComparison.OrdinalIgnoreCase))
                {
                    CanvasWidth = isVertical ? hmiInfo.DisplaySize.Y : hmiInfo.DisplaySize.X;
                    CanvasHeight = isVertical ? hmiInfo.DisplaySize.X : hmiInfo.DisplaySize.Y;
                }
                else
                {
                    int defaultCanvasWidth, defaultCanvasHeight;
                    GetDefaultCanvasSize(hmiInfo, out defaultCanvasWidth, out defaultCanvasHeight);

                    CanvasWidth = splashScreenConfigDto.CanvasWidth ?? defaultCanvasWidth;
                    CanvasHeight = splashScreenConfigDto.CanvasHeight ?? defaultCanvasHeight;
                }
                IsEnabled = true;
                // Size comes before position: the Width/Height setters set the X/Y caps, so the
                // loaded positions are clamped against the loaded size.
                Width = splashScreenConfigDto.Width;
                Height = splashScreenConfigDto.Height;
                X = splashScreenConfigDto.X;
                Y = splashScreenConfigDto.Y;
                BackgroundColor = splashScreenConfigDto.BackgroundColor;
                ImagePath = splashScreenConfigDto.ImagePath;
            }
        }

        /// <summary>
        /// 导入配置信息
        /// </summary>
        /// <param name="fileName"></param>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // Init seeds the display size and caps before any setter in LoadFromDto runs; FileName
            // is read only after the base fetch.
            Init();
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<SplashScreenConfigDto>(fileName));

            using (BypassPropertyChecks)
            {
                //设置图片导入路径
                string image = ImagePath;
                // Only the file name of the stored path is kept, and it is looked up in the config
                // file's folder; if it is missing there, ImageDisplayPath stays unset. Assigning
                // it decodes the image and may throw ImportImageException or
                // FsImageFileDamagedException.
                if (!string.IsNullOrEmpty(image))
                {
                    image = Path.Combine(GetImageDir(FileName), Path.GetFileName(image));
                    if (File.Exists(image))
                    {
                        using (BypassPropertyChecks)
                        {
                            ImageDisplayPath = image;
                        }
                    }
                }
                //赋值使开始前和保存后对应属性值一致
                Width = Width;
                Height = Height;
                X = X;
                Y = Y;
            }

            // The normalized values are written straight back to the same file.
            Save(fileName);
        }

        protected override void Save(string fileName)
        {
            // Serializes the DTO built by SaveTo to fileName.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        /// <summary>
        /// 保存配置信息
        /// </summary>
        private SplashScreenConfigDto SaveTo()
        {
            // IsEnabled is always written as true; ImagePath is the project-relative path, and
            // ImageDisplayPath is not saved.
            return new SplashScreenConfigDto
            {
                IsEnabled = true,
                IsSplashScreenEnabled = IsSplashScreenEnabled,
                CanvasWidth = CanvasWidth,
                CanvasHeight = CanvasHeight,
                X = X,
                Y = Y,
                Width = Width,
                Height = Height,
                BackgroundColor = BackgroundColor,
                ImagePath = ImagePath,
            };
        }

        #endregion

        /// <summary>
        /// 画面分辨率改变时自动调用
        /// </summary>
        /// <param name="oldWidth"></param>
        /// <param name="oldHeight"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="scalex"></param>
        /// <param name="scaley"></param>
        public void ChangeDisplaySize(int oldWidth, int oldHeight, int width, int height, double scalex, double scaley)
        {
            // Init with the new size resets every cap to the new display. Each value is then
            // scaled and truncated by the int cast, e.g. CanvasWidth 800 with scalex 1.25 becomes
            // 1000. The canvas goes first so the region setters clamp against the scaled canvas. X
            // is scaled before Width, so it is capped by the room the old Width left.
            Init(width, height);

            CanvasWidth = (int)(CanvasWidth * scalex);
            CanvasHeight = (int)(CanvasHeight * scaley);
            X = (int)(X * scalex);
            Y = (int)(Y * scaley);
            Width = (int)(Width * scalex);
            Height = (int)(Height * scaley);
        }

        /// <summary>
        /// 画面旋转时自动调用
        /// </summary>
        public void RotateScreen()
        {
            // Values are captured first because Init and the canvas setters move them.
            int oldcanvaswidth = CanvasWidth;
            int oldcanvasheight = CanvasHeight;

            int oldwidth = Width;
            int oldheight = Height;

            int oldX = X;
            int oldY = Y;

            // Passing the canvas with isRotateScreen forces a swap, so the display becomes the
            // canvas turned on its side.
            Init(CanvasWidth, CanvasHeight, true);

            // The canvas swaps axes, but the region keeps its width, height and position and is
            // only re-clamped. Example: canvas 800x480 with a 200x100 region at (600,380) becomes
            // canvas 480x800 with the region at (280,380).
            CanvasWidth = oldcanvasheight;
            CanvasHeight = oldcanvaswidth;

            Width = oldwidth;
            Height = oldheight;

            // Position is reassigned last so it is clamped against the caps left by the restored
            // size.
            X = oldX;
            Y = oldY;
        }

        #endregion

        #region PropertyInfos

        /// <summary>
        /// CSLA property metadata backing GetProperty/SetProperty for each property above.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);

        public static readonly PropertyInfo<bool> IsSplashScreenEnabledProperty = RegisterProperty<bool>(c => c.IsSplashScreenEnabled);

        public static readonly PropertyInfo<int> CanvasWidthProperty = RegisterProperty<int>(c => c.CanvasWidth);

        public static readonly PropertyInfo<int> CanvasHeightProperty = RegisterProperty<int>(c => c.CanvasHeight);

        public static readonly PropertyInfo<int> XProperty = RegisterProperty<int>(c => c.X);

        public static readonly PropertyInfo<int> YProperty = RegisterProperty<int>(c => c.Y);

        public static readonly PropertyInfo<int> WidthProperty = RegisterProperty<int>(c => c.Width);

        public static readonly PropertyInfo<int> HeightProperty = RegisterProperty<int>(c => c.Height);

        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);

        public static readonly PropertyInfo<string> ImageDisplayPathProperty = RegisterProperty<string>(c => c.ImageDisplayPath);

        /// <summary>
        /// 保存到配置文件中的图片相对路径
        /// </summary>
        public static readonly PropertyInfo<string> ImagePathProperty = RegisterProperty<string>(c => c.ImagePath);

        #endregion
    }
}
