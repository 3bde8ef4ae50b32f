/*
 * Holds splash-screen settings and converts them to and from SplashScreenConfigDto for storage.
 * Load(FileName) deserializes the DTO, or uses a newly created one when the file does not exist,
 * and both Load overloads build the model through LoadCore. Save creates a DTO from the current
 * values, and Save(string) serializes that DTO to a file.
 */
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Utility;
using SplashScreen = FenviDor.HMI.SplashScreen;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// 启动画面设置类
    /// </summary>
    [System.Serializable]
    public class SplashScreenConfigModel : ModelBaseModel
    {
        /// <summary>
        /// 启动画面设置列表
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 显示/不显示启动窗口
        /// </summary>
        public bool IsSplashScreenEnabled { get; set; }

        /// <summary>
        /// 画布-宽
        /// </summary>
        public int CanvasWidth { get; set; }

        /// <summary>
        /// 画布-高
        /// </summary>
        public int CanvasHeight { get; set; }

        /// <summary>
        /// 背景图片或文字-位置x坐标
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// 背景图片或文字-位置y坐标
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// 背景图片或文字-宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 背景图片或文字-高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 背景图片显示路径
        /// </summary>
        public string ImageDisplayPath { get; set; }

        /// <summary>
        /// 背景图片保存路径
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 载入设置列表文件
        /// </summary>
        /// <param name="fileName">设置文件名（绝对路径）</param>
        /// <returns>设置列表</returns>
        #region Method - public static SplashScreenConfigModel Load(string fileName) - 载入设置列表文件
        [NotNull]
        public static SplashScreenConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
                throw new System.ArgumentNullException("fileName");
            // A missing file is not an error; the model is built from a newly created DTO.
            if (!System.IO.File.Exists(fileName))
            {
                return Load(new FenviDor.HMI.SplashScreen.SplashScreenConfigDto());
            }
            return Load(DataContractSerializerHelper.LoadDto<FenviDor.HMI.SplashScreen.SplashScreenConfigDto>(fileName));
        }
        #endregion // Method - public static SplashScreenConfigModel Load(string fileName) - 载入设置列表文件

        [NotNull]
        public static SplashScreenConfigModel Load([NotNull] FenviDor.HMI.SplashScreen.SplashScreenConfigDto dto)
        {
            if (dto == null)
                throw new System.ArgumentNullException("dto");
            SplashScreenConfigModel model = new SplashScreenConfigModel();
            model.LoadCore(dto);
            return model;
        }

        private void LoadCore(FenviDor.HMI.SplashScreen.SplashScreenConfigDto splashScreenConfigDto)
        {
            IsEnabled = splashScreenConfigDto.IsEnabled;
            // A stored null for the splash window flag loads as true, so the window is shown
            // unless it was turned off explicitly.
            IsSplashScreenEnabled = splashScreenConfigDto.IsSplashScreenEnabled ?? true;
            // The canvas size is taken only when both canvas values are stored; if either is null,
            // CanvasWidth and CanvasHeight keep their default of zero.
            if (splashScreenConfigDto.CanvasWidth != null && splashScreenConfigDto.CanvasHeight != null)
            {
                CanvasWidth = splashScreenConfigDto.CanvasWidth ?? splashScreenConfigDto.Width;
                CanvasHeight = splashScreenConfigDto.CanvasHeight ?? splashScreenConfigDto.Height;
            }

            X = splashScreenConfigDto.X;
            Y = splashScreenConfigDto.Y;
            Width = splashScreenConfigDto.Width;
            Height = splashScreenConfigDto.Height;
            BackgroundColor = splashScreenConfigDto.BackgroundColor;
            ImagePath = splashScreenConfigDto.ImagePath;
        }

        [NotNull]
        public FenviDor.HMI.SplashScreen.SplashScreenConfigDto Save()
        {
            // Save always writes both canvas values, so a file saved by this model has them set
            // and loads them on the next read.
            return new FenviDor.HMI.SplashScreen.SplashScreenConfigDto
            {
                IsEnabled = IsEnabled,
                IsSplashScreenEnabled = IsSplashScreenEnabled,
                CanvasWidth = CanvasWidth,
                CanvasHeight = CanvasHeight,
                X = X,
                Y = Y,
                Width = Width,
                Height = Height,
                BackgroundColor = BackgroundColor,
                ImagePath = ImagePath
            };
        }

        public void Save(string fileName)
        {
            // Builds the DTO through Save() and serializes it to the given path.
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }
    }
}
