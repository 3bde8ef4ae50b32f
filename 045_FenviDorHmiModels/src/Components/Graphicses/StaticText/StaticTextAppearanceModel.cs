/*
 * Holds a static text control's appearance settings (border, fill, shadow and an optional text
 * image) and converts them to and from StaticTextAppearanceInfoDto. Load builds a model from a DTO
 * and Save writes one back. Both resolve image paths against the current project's directory, or
 * against the temporary project directory when no project is open. On load, an image path outside
 * that root, or one whose file is gone, is redirected into the project's HMI/Lib/ImportImage
 * folder and read from there. On save, an image outside the root is copied into that folder under
 * a name that does not clash with a different image.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Services;
using System.IO;
using System.Linq;
using FenviDor.DAL;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    /// <summary>
    /// 图形设计器静态文本控件外观信息的创建、修改模型类。
    /// </summary>
    public class StaticTextAppearanceModel : ModelBaseModel, IStaticTextAppearanceModel
    {
        /// <summary>
        /// 获取或设置一个值，该值指示字体外观是否有效。
        /// </summary>
        public bool IsEnableAppearance { get; set; }

        /// <summary>
        /// 获取或设置图形设计器控件边框样式模型类。
        /// </summary>
        public GraphicsDashStyleModel BorderStyle { get; set; }

        /// <summary>
        /// 获取或设置图形设计器控件填充模型类。
        /// </summary>
        public GraphicsFillModel Fill { get; set; }

        /// <summary>
        /// 获取或设置图形设计器控件阴影模型类。
        /// </summary>
        public GraphicsShadowModel Shadow { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示图片是否有效。
        /// </summary>
        public bool IsEnableTextImage { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示当前文本控件是否选择了所有图片。
        /// </summary>
        public bool IsAllPictures { get; set; }

        /// <summary>
        /// 获取或设置当前绘图控件图片数据。
        /// </summary>
        public byte[] ImageData { get; set; }

        /// <summary>
        /// 获取或设置当前绘图控件图片导入路径信息。
        /// </summary>
        public string ImageImportPath { get; set; }

        /// <summary>
        /// 获取或设置当前绘图控件图片的GraphId。
        /// </summary>
        public Guid GraphId { get; set; }

        /// <summary>
        /// 获取或设置当前绘图控件图片的序号。
        /// </summary>
        public int StatusIndex { get; set; }

        /// <summary>
        /// 获取或者设置当前图片的来源。
        /// </summary>
        public PictureOriginType PictureOrigin { get; set; }

        /// <summary>
        /// 获取或设置缩略图片路径。
        /// </summary>
        public string PreviewImagePath { get; set; }

        /// <summary>
        /// 是否是PNG文件
        /// </summary>
        public bool IsPngFile { get; set; }

        /// <summary>
        /// 从数据传输对象加载 <see cref="StaticTextAppearanceModel"/> 类实例。
        /// </summary>
        /// <param name="staticTextAppearanceInfoDto">静态文本控件外观信息数据传输对象。</param>
        /// <returns>返回 <see cref="StaticTextAppearanceModel"/> 类的实例。</returns>
        [NotNull]
        public static StaticTextAppearanceModel Load(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            if (staticTextAppearanceInfoDto == null)
            {
                throw new ArgumentNullException("staticTextAppearanceInfoDto");
            }

            var model = new StaticTextAppearanceModel();
            model.LoadCore(staticTextAppearanceInfoDto);
            return model;
        }

        private void LoadCore(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            IsEnableAppearance = staticTextAppearanceInfoDto.IsEnableAppearance;
            // Each sub-model is loaded only when its DTO part exists, so a missing border, fill or
            // shadow leaves the property null.
            if (staticTextAppearanceInfoDto.BorderStyle != null)
            {
                BorderStyle = GraphicsDashStyleModel.Load(staticTextAppearanceInfoDto.BorderStyle);
            }
            if (staticTextAppearanceInfoDto.Fill != null)
            {
                Fill = GraphicsFillModel.Load(staticTextAppearanceInfoDto.Fill);
            }
            if (staticTextAppearanceInfoDto.Shadow != null)
            {
                Shadow = GraphicsShadowModel.Load(staticTextAppearanceInfoDto.Shadow);
            }
            IsEnableTextImage = staticTextAppearanceInfoDto.IsEnableTextImage;
            // The image fields are read only when the image is enabled; otherwise they keep their
            // defaults, such as a null ImageData and an empty GraphId.
            if (IsEnableTextImage)
            {
                ImageImportPath = staticTextAppearanceInfoDto.ImageImportPath;
                // An import path means the bytes come from the file on disk; with no path, the
                // bytes stored in the DTO are used instead.
                if (!string.IsNullOrEmpty(ImageImportPath))
                {
                    System.String projectRootPath = String.Empty;
                    if (HmiServices.ProjectService.CurrentProject == null)
                    {
                        projectRootPath = DALInit.TempProjectDir;
                    }
                    else
                    {
                        projectRootPath = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                    }

                    // Contains is a plain substring test on the whole path. A file outside the
                    // project root, or one that no longer exists, is therefore looked up by its
                    // file name alone in the project's image library, so a path ending in logo.png
                    // becomes root\HMI\Lib\ImportImage\logo.png.
                    if (!File.Exists(ImageImportPath)|| !ImageImportPath.Contains(projectRootPath))
                    {
                        String oleFileName = Path.GetFileName(ImageImportPath);
                        ImageImportPath = Path.Combine(projectRootPath, "HMI", "Lib", "ImportImage", oleFileName);
                    }

                    // If the file is absent there too, ImageData stays null while ImageImportPath
                    // keeps the rebuilt path.
                    if (File.Exists(ImageImportPath))
                    {
                        ImageData = File.ReadAllBytes(ImageImportPath);
                    }
                }
                else
                {
                    ImageData = staticTextAppearanceInfoDto.ImageData;
                }
                PreviewImagePath = staticTextAppearanceInfoDto.PreviewImagePath;
                GraphId = staticTextAppearanceInfoDto.GraphId;
                StatusIndex = staticTextAppearanceInfoDto.StatusIndex;
                PictureOrigin = staticTextAppearanceInfoDto.PictureOrigin.FromDto();
                IsPngFile = staticTextAppearanceInfoDto.IsPngFile;
            }
        }

        /// <summary>
        /// 将模型信息保存到数据传输对象中。
        /// </summary>
        /// <param name="staticTextAppearanceInfoDto">静态文本控件外观信息数据传输对象。</param>
        public void Save(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            if (staticTextAppearanceInfoDto == null)
            {
                throw new ArgumentNullException("staticTextAppearanceInfoDto");
            }
            staticTextAppearanceInfoDto.IsEnableAppearance = IsEnableAppearance;
            // A null sub-model leaves the DTO's existing part untouched; a missing DTO part is
            // created before the sub-model writes into it.
            if (BorderStyle != null)
            {
                if (staticTextAppearanceInfoDto.BorderStyle == null)
                {
                    staticTextAppearanceInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(staticTextAppearanceInfoDto.BorderStyle);
            }
            if (Fill != null)
            {
                if (staticTextAppearanceInfoDto.Fill == null)
                {
                    staticTextAppearanceInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(staticTextAppearanceInfoDto.Fill);
            }
            if (Shadow != null)
            {
                if (staticTextAppearanceInfoDto.Shadow == null)
                {
                    staticTextAppearanceInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(staticTextAppearanceInfoDto.Shadow);
            }
            staticTextAppearanceInfoDto.IsEnableTextImage = IsEnableTextImage;
            // The image fields are written only when the image is enabled, so a disabled image
            // leaves whatever image values the DTO already held.
            if (staticTextAppearanceInfoDto.IsEnableTextImage)
            {
                staticTextAppearanceInfoDto.ImageImportPath = ImageImportPath;
                // Raw bytes go into the DTO only for an image with no import path; an image with a
                // path is stored as a file and referenced by that path.
                if (string.IsNullOrEmpty(staticTextAppearanceInfoDto.ImageImportPath))
                {
                    staticTextAppearanceInfoDto.ImageData = ImageData;
                }

                if (!string.IsNullOrEmpty(staticTextAppearanceInfoDto.ImageImportPath))
                {
                    // Without an open project the temporary project directory is the root, as in Load.
                    System.String projectRootPath = HmiServices.ProjectService.CurrentProject == null
                        ? DALInit.TempProjectDir
                        : (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

                    // Images already under the project root stay where they are; any other image
                    // is copied into the project's image library.
                    if (!staticTextAppearanceInfoDto.ImageImportPath.Contains(projectRootPath))
                    {
                        String oleFileName = Path.GetFileName(staticTextAppearanceInfoDto.ImageImportPath);
                        String destFileName = Path.Combine(projectRootPath, "HMI", "Lib", "ImportImage", oleFileName);

                        String dirPath = System.IO.Path.Combine(projectRootPath, "HMI", "Lib", "ImportImage");
                        if (!System.IO.Directory.Exists(dirPath))
                        {
                            System.IO.Directory.CreateDirectory(dirPath);
                        }

                        // An existing file of the same name and bytes is reused, not overwritten;
                        // a different image gets a numbered file name.
                        var index = 1;
                        // The name search runs only when ImageData is set; with null bytes, an
                        // existing file of the same name is reused as is. Each retry builds the
                        // name from the original stem, so logo.png clashing twice becomes
                        // logo_1.png and then logo_2.png, not logo_1_2.png.
                        while (ImageData != null && System.IO.File.Exists(destFileName) && !System.IO.File.ReadAllBytes(destFileName).SequenceEqual(ImageData))
                        {
                            oleFileName = Path.GetFileNameWithoutExtension(staticTextAppearanceInfoDto.ImageImportPath) + "_" + index++ + Path.GetExtension(staticTextAppearanceInfoDto.ImageImportPath);
                            destFileName = Path.Combine(dirPath, oleFileName);
                        }
                        // When the loop stopped on a file holding the same bytes, that file
                        // already exists, so the copy is skipped and the file is shared.
                        if (!System.IO.File.Exists(destFileName))
                        {
                            System.IO.File.Copy(staticTextAppearanceInfoDto.ImageImportPath, destFileName);
                        }

                        // The DTO now points at the library copy, which lies under the project
                        // root, so Load keeps this path as long as the file exists.
                        staticTextAppearanceInfoDto.ImageImportPath = Path.Combine(projectRootPath, "HMI", "Lib", "ImportImage", oleFileName);
                    }
                }
                staticTextAppearanceInfoDto.PreviewImagePath = PreviewImagePath;
                staticTextAppearanceInfoDto.GraphId = GraphId;
                staticTextAppearanceInfoDto.StatusIndex = StatusIndex;
                staticTextAppearanceInfoDto.PictureOrigin = PictureOrigin.ToDto();
                staticTextAppearanceInfoDto.IsPngFile = IsPngFile;
            }
            // Version is stamped as 1 on every save, whether or not any image data was written.
            staticTextAppearanceInfoDto.Version = 1;
        }

        /// <summary>
        /// 获取图片元数据
        /// </summary>
        /// <returns>图片元数据</returns>
        [NotNull]
        public PictureMetadata GetPictureMetadata()
        {
            // Metadata can be built only for file-origin images; any other origin throws before
            // ImageData is read.
            if (this.PictureOrigin != PictureOriginType.File)
            {
                throw new InvalidOperationException("图片来源不是文件。");
            }

            return new PictureMetadata(this.ImageData);
        }
    }
}
