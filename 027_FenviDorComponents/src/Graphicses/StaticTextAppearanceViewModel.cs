/*
 * Drives the appearance page of the static text settings. It holds the appearance model, shows a
 * preview bitmap of the chosen picture, and lets the user pick that picture from a local file or
 * from the project graphics library. Both import paths hand their result to the main settings
 * model (MainVM.Model) through LoadFromFile or LoadFromGraphLib. They then load the preview from
 * an absolute path and hide the error image marker. The preview is rebuilt from the model's
 * project-relative PreviewImagePath at construction and again on deactivation. Failures while
 * importing a file are shown in a message box instead of propagating.
 */
namespace FenviDor.Components.Graphicses
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Torvoto.Annotations;
    using FenviDor.Asynchronous;
    using FenviDor.Components.Converter;
    using FenviDor.Hmi.Graphic;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Services;
    using FenviDor.View;
    using Microsoft.Win32;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;

    using PropertyService = ICSharpCode.Core.PropertyService;
    using StringParser = ICSharpCode.Core.StringParser;
    using PathName = ICSharpCode.Core.PathName;
    using Torvoto.Presentation.Services;
    using FenviDor.HMI;
    using FenviDor.Project;

    /// <summary>
    /// 静态文本外观视图模型.
    /// </summary>
    public class StaticTextAppearanceViewModel : ConductorWithModel<object, StaticTextAppearanceInfo>, ILocator
    {
        #region private fields

        /// <summary>
        /// Backing field for the preview; null means no preview is shown.
        /// </summary>
        private BitmapImage _bitmapImageSource;

        #endregion
        /// <summary>
        /// 获取主视图模型.
        /// </summary>
        public StaticTextSettingViewModel MainVM { get; }
        /// <summary>
        /// Preview bitmap bound by the view; the setter skips notification when the same instance
        /// is assigned again, so only a new reference raises a change.
        /// </summary>
        public BitmapImage BitmapImageSource
        {
            get { return _bitmapImageSource; }
            set
            {
                if (_bitmapImageSource == value)
                {
                    return;
                }

                _bitmapImageSource = value;
                NotifyOfPropertyChange(() => BitmapImageSource);
            }
        }

        /// <summary>
        /// Model and MainVM are set before InitImageSource, which reads Model.PreviewImagePath.
        /// ErrorImageShow is only ever hidden here, never shown, so it keeps the model's value
        /// unless a valid picture reference is found.
        /// </summary>
        public StaticTextAppearanceViewModel(StaticTextAppearanceInfo info, StaticTextSettingViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.Appearance}");

            Model = info;
            MainVM = mainViewModel;
            InitImageSource();

            //存在文本图片和有效原图片引用
            if (Model.IsEnableTextImage && Model.PictureOrigin != PictureOriginType.None)
            {
                // A file origin counts as valid as soon as an import path is recorded; the file
                // itself is not checked on disk here.
                if (Model.ImageImportPath != null && Model.PictureOrigin == PictureOriginType.File)
                {
                    Model.ErrorImageShow = Visibility.Collapsed;
                }
                else if (Model.GraphId != Guid.Empty && Model.PictureOrigin == PictureOriginType.GraphicsLibrary)
                {
                    // A library origin is valid only if the id is non-empty and the project graph
                    // library still contains it; otherwise the error marker keeps its current
                    // value.
                    var service = Model.ProjectContext.Services.ProjectGraphLibraryService;
                    if (service.Exists(Model.GraphId))
                    {
                        Model.ErrorImageShow = Visibility.Collapsed;
                    }
                }
            }
        }

        #region overriden methods

        /// <summary>
        /// Creates a fresh view on every call.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new StaticTextAppearanceView();
        }

        /// <summary>
        /// Rebuilds the preview from the model's stored relative path when one is set; with no
        /// stored path the current preview stays.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            InitImageSource();
        }

        /// <summary>
        /// 从本地文件导入
        /// </summary>
        public void ImportFromFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            // The filter only limits what the dialog offers; non-SVG files are copied as they are,
            // and SVG files are converted to PNG first.
            ofd.Filter = "Image Files(*.jpg;*.png;*.bmp;*.gif;*.svg)|*.jpg;*.png;*.bmp;*.gif;*.svg";
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    //svg图片处理为图片
                    if (System.IO.Path.GetExtension(ofd.FileName.ToLower()) == ".svg")
                    {
                        SvgImageConverter svgProcess = new SvgImageConverter();
                        ofd.FileName = svgProcess.ToSvgImgConvertFormat(ofd.FileName, ImageFormat.Png);
                    }

                    //计算相关非URI路径
                    string sourceImagePath = ofd.FileName;
                    // Imported images are kept under <project>/HMI/Lib/ImportImage, and the folder
                    // is created on the first import.
                    string headImageStore = (PathName)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                    string storeFolderPath = System.IO.Path.Combine(headImageStore, "HMI", "Lib", "ImportImage");
                    if (!Directory.Exists(storeFolderPath))
                    {
                        Directory.CreateDirectory(storeFolderPath);
                    }
                    string storedFileName = System.IO.Path.GetFileName(sourceImagePath);
                    //目标存储文件路径（一般都是FileName）
                    string memoryFullStoreImagePath = System.IO.Path.Combine(storeFolderPath, storedFileName);

                    //存储文件
                    byte[] buffer = null;
                    // If no file with this name is stored yet, the picked file is copied as is. If
                    // one exists with identical bytes, it is reused without copying. If the bytes
                    // differ, a GUID is appended to the base name, e.g. logo.png becomes
                    // logo<guid>.png, so no earlier import is overwritten.
                    if (!File.Exists(memoryFullStoreImagePath))
                    {
                        File.Copy(sourceImagePath, memoryFullStoreImagePath);
                        buffer = File.ReadAllBytes(memoryFullStoreImagePath);
                    }
                    else
                    {
                        byte[] importBuffer = File.ReadAllBytes(sourceImagePath);
                        byte[] memoryBuffer = File.ReadAllBytes(memoryFullStoreImagePath);
                        if (importBuffer.SequenceEqual(memoryBuffer))
                        {
                            buffer = importBuffer;
                        }
                        else
                        {
                            string fileNameNoExtension = System.IO.Path.GetFileNameWithoutExtension(sourceImagePath);
                            string ext = System.IO.Path.GetExtension(sourceImagePath);
                            storedFileName = fileNameNoExtension + Guid.NewGuid() + ext;
                            memoryFullStoreImagePath = System.IO.Path.Combine(storeFolderPath, storedFileName);
                            File.Copy(sourceImagePath, memoryFullStoreImagePath);
                            buffer = File.ReadAllBytes(memoryFullStoreImagePath);
                        }
                    }

                    //访问URI
                    string storeUri = System.IO.Path.Combine("HMI", "Lib", "ImportImage", storedFileName);

                    //属性发生变化刷新页面
                    MainVM.Model.LoadFromFile(memoryFullStoreImagePath, storedFileName, storeUri, buffer);

                    //点击完了通过属性来得到预览图路径(根据全路径)
                    RefreashImagePath(memoryFullStoreImagePath);

                    //清除svg缓存图片
                    string svgImagePath = System.IO.Path.Combine(PropertyService.ConfigDirectory, "SvgImage");
                    if (Directory.Exists(svgImagePath))
                    {
                        Directory.Delete(svgImagePath, true);
                    }

                    //是本地导入的并导入成功
                    Model.ErrorImageShow = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    // Any failure in conversion, copying, loading or cleanup ends here; if it
                    // happens after LoadFromFile, the model has already been updated.
                    MessageService.Show(ex.Message, FindImageErrorCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// 从图形库导入
        /// </summary>
        public void ImportFromGraphLibrary()
        {
            //omd图形库服务，从该服务中选择静态或动态图形.
            var service = Model.ProjectContext.Services.ProjectGraphLibraryService;

            #region 选择图形
            // A null result means nothing was picked, so the model and the preview stay unchanged.
            var item = service.ImportOrSelectStatusVector(null);
            if (item == null)
            {
                return;
            }

            var graphlibrary = item as GraphStatusInfo;
            string headImageStore = string.Empty;
            string storeUri = string.Empty;
            // Only a GraphStatusInfo selection yields thumbnail paths. For example, graphic Valve
            // in library Pumps gives <project>/HMI/Lib/Graphics/Thumbnails/Pumps/Valve.png. For
            // any other item both strings stay empty, and the preview is cleared.
            if (graphlibrary != null)
            {
                string graphicsName = graphlibrary.Name;
                string parentLibName = item.Parent.Name;
                headImageStore = System.IO.Path.Combine(System.IO.Path.Combine((PathName)FsProjectService.CurrentProject.ProjectDirectory, "HMI", "Lib", "Graphics", "Thumbnails"), parentLibName, graphicsName + ".png");
                storeUri = System.IO.Path.Combine("HMI", "Lib", "Graphics", "Thumbnails", parentLibName, graphicsName + ".png");
            }

            //加载预览时使用的文件
            MainVM.Model.LoadFromGraphLib(item.Parent.Id, item.Index, headImageStore, storeUri);
            #endregion
            #region 从完整路径中
            RefreashImagePath(headImageStore);
            #endregion
            // Hidden even when no thumbnail file was found, because a library item was selected.
            Model.ErrorImageShow = Visibility.Collapsed;
        }

        /// <summary>
        /// 通过路径加载图像
        /// </summary>
        /// <param name="previewImagePath"></param>
        private void RefreashImagePath(string previewImagePath)
        {
            // An empty path or a missing file clears the preview instead of failing.
            if (string.IsNullOrEmpty(previewImagePath))
            {
                BitmapImageSource = null;
            }
            else
            {
                if (File.Exists(previewImagePath))//约定的全路径在项目是否存在
                {
                    // Reading the bytes into memory and using OnLoad makes EndInit decode the
                    // image right away. The stream can then be disposed at once, and the file on
                    // disk is not held open.
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(previewImagePath)))
                    {
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = ms;
                        bitmap.EndInit();
                        BitmapImageSource = bitmap;
                    }
                }
                else
                {
                    BitmapImageSource = null;
                }
            }
        }

        /// <summary>
        /// 根据存在预览图的全路径，通过约定拼 完整路径工程路径+ 预览图相对路径 进而转为BitmapImage实例
        /// </summary>
        private void InitImageSource()
        {
            // With no stored path the current preview is left untouched. Otherwise the relative
            // path, e.g. HMI/Lib/ImportImage/logo.png, is joined to the project directory.
            if (!string.IsNullOrEmpty(Model.PreviewImagePath))
            {
                string headImageStore = (PathName)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                string absoluteImagePath = System.IO.Path.Combine(headImageStore, Model.PreviewImagePath);    //预览图片的全路径
                RefreashImagePath(absoluteImagePath);
            }
        }

        #endregion overriden methods

        #region Async Navigation and Document Interface Implements

        /// <summary>
        /// 尝试定位到该模型.
        /// </summary>
        /// <param name="locatingContext">定位上下文.</param>
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            // Completes at once without locating anything; errorCallback is not called.
            return FenviDor.TaskExtensions.FromResult();
        }
        #endregion
        /// <summary>
        /// Resolved once for the type and used as the caption of the import error message box.
        /// </summary>
        private static readonly string FindImageErrorCaption =
            StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPictureSettingNormal.FIND_IMAGE_ERROR_CAPTION}");
    }
}
