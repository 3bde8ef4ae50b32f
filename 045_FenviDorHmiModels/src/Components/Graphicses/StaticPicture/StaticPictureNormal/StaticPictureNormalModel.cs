/*
 * Holds the normal settings of a static picture graphic (position, rotation, size and zoom,
 * transparency color, shadow and the picture itself) and converts them from and to a
 * StaticPictureNormalInfoDto. A picture is kept either as embedded bytes or as an import path. A
 * path outside the project can be rebased under HMI/Lib/ImportImage of the current project, or of
 * the temporary project folder when none is open. Loading reads the bytes from that file; saving
 * copies the source there under a name that does not collide with a different image. Save stamps
 * version 1, which the next load uses to skip the old position clamping.
 */
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Services;
using System;
using FenviDor.Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal
{
    [Serializable]
    public class StaticPictureNormalModel : ModelBaseModel, IStaticPictureNormalModel
    {
        public GraphicsPositionModel Position { get; set; }
        public GraphicsRotateModel Rotate { get; set; }

        public StaticPictureSizeZoomModel SizeZoom { get; set; }

        public StaticPictureAlphaColorModel AlphaColor { get; set; }

        public GraphicsShadowModel Shadow { get; set; }

        public bool IsAllPictures { get; set; }

        /// <summary>
        /// With an import path set, these bytes are read from the file at load; only without a path
        /// are they written to the DTO.
        /// </summary>
        public byte[] ImageData { get; set; }
        public string ImageImportPath { get; set; }

        public Guid GraphId { get; set; }

        public int StatusIndex { get; set; }

        public PictureOriginType PictureOrigin { get; set; }

        /// <summary>
        /// 通过组态信息载入数据
        /// </summary>
        /// <param name="staticPictureNormalInfoDto"></param>
        [NotNull]
        public static StaticPictureNormalModel Load(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            #region Contracts

            if (staticPictureNormalInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureNormalInfoDto");
            }

            #endregion

            var model = new StaticPictureNormalModel();
            model.LoadCore(staticPictureNormalInfoDto);
            return model;
        }

        private void LoadCore(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            // DTOs older than version 1 get negative positions clamped: an X of -5 becomes -1,
            // while -1 and above pass through. The change is made on the DTO itself before the
            // position model is built from it.
            if (staticPictureNormalInfoDto.Version < 1 && staticPictureNormalInfoDto.Position != null)
            {
                if (staticPictureNormalInfoDto.Position.X < -1)
                {
                    staticPictureNormalInfoDto.Position.X = -1;
                }
                if (staticPictureNormalInfoDto.Position.Y < -1)
                {
                    staticPictureNormalInfoDto.Position.Y = -1;
                }
            }
            if (staticPictureNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(staticPictureNormalInfoDto.Position);
            }
            if (staticPictureNormalInfoDto.Rotate != null)
            {
                Rotate = GraphicsRotateModel.Load(staticPictureNormalInfoDto.Rotate);
            }

            if (staticPictureNormalInfoDto.SizeZoom != null)
            {
                SizeZoom = StaticPictureSizeZoomModel.Load(staticPictureNormalInfoDto.SizeZoom);
            }
            if (staticPictureNormalInfoDto.AlphaColor != null)
            {
                AlphaColor = StaticPictureAlphaColorModel.Load(staticPictureNormalInfoDto.AlphaColor);
            }


            if (staticPictureNormalInfoDto.Shadow != null)
            {
                Shadow = GraphicsShadowModel.Load(staticPictureNormalInfoDto.Shadow);
            }
            // The DTO's ImageData is ignored whenever a path is present; the bytes then come only
            // from disk.
            ImageImportPath = staticPictureNormalInfoDto.ImageImportPath;
            if (!string.IsNullOrEmpty(ImageImportPath))
            {
                var projDir = string.Empty;
                // Same folder choice as Save: the temporary project folder without an open
                // project, otherwise the project directory.
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                     projDir = DAL.DALInit.TempProjectDir;
                }
                else
                {
                     projDir = (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                }

                // Rebases the path when the file is gone or the path does not contain the project
                // folder as a substring. For example, a.png stored elsewhere becomes
                // projDir/HMI/Lib/ImportImage/a.png, keeping only the file name.
                if (!File.Exists(ImageImportPath) || !ImageImportPath.Contains(projDir))
                {
                    var filename = Path.GetFileName(ImageImportPath);
                     ImageImportPath=Path.Combine(projDir, "HMI", "Lib", "ImportImage", filename);
                }
                // If the rebased file is missing too, ImageData stays null while the path is kept,
                // which the checker reports for file and library origins.
                if (File.Exists(ImageImportPath))
                {
                    ImageData = File.ReadAllBytes(ImageImportPath);
                }
            }
            else
            {
                ImageData = staticPictureNormalInfoDto.ImageData;
            }
            GraphId = staticPictureNormalInfoDto.GraphId;
            StatusIndex = staticPictureNormalInfoDto.StatusIndex;
            PictureOrigin = PictureOriginTypeExtension.FromDto(staticPictureNormalInfoDto.PictureOrigin);
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="staticPictureNormalInfoDto"></param>
        public void Save(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            #region Contracts

            if (staticPictureNormalInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureNormalInfoDto");
            }

            #endregion


            if (Position != null)
            {
                if (staticPictureNormalInfoDto.Position == null)
                {
                    staticPictureNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(staticPictureNormalInfoDto.Position);
            }
            if (Rotate != null)
            {
                if (staticPictureNormalInfoDto.Rotate == null)
                {
                    staticPictureNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(staticPictureNormalInfoDto.Rotate);
            }

            if (SizeZoom != null)
            {
                if (staticPictureNormalInfoDto.SizeZoom == null)
                {
                    staticPictureNormalInfoDto.SizeZoom = new StaticPictureSizeZoomInfoDto();
                }
                SizeZoom.Save(staticPictureNormalInfoDto.SizeZoom);
            }


            if (AlphaColor != null)
            {
                if (staticPictureNormalInfoDto.AlphaColor == null)
                {
                    staticPictureNormalInfoDto.AlphaColor = new StaticPictureAlphaColorInfoDto();
                }
                AlphaColor.Save(staticPictureNormalInfoDto.AlphaColor);
            }

            if (Shadow != null)
            {
                if (staticPictureNormalInfoDto.Shadow == null)
                {
                    staticPictureNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(staticPictureNormalInfoDto.Shadow);
            }

            // The bytes go into the DTO only when there is no path, so a DTO saved with a path
            // keeps whatever ImageData it already had.
            staticPictureNormalInfoDto.ImageImportPath = ImageImportPath;
            if (string.IsNullOrEmpty(staticPictureNormalInfoDto.ImageImportPath))
            {
                staticPictureNormalInfoDto.ImageData = ImageData;
            }

            if (!string.IsNullOrEmpty(staticPictureNormalInfoDto.ImageImportPath))
            {
                // Without an open project the temporary folder is used, as in loading.
                var projDir = HmiServices.ProjectService.CurrentProject == null
                    ? DAL.DALInit.TempProjectDir
                    : (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                // A path already containing the project folder is saved unchanged; otherwise the
                // file is brought into the import folder, which is created on first use.
                if (!staticPictureNormalInfoDto.ImageImportPath.Contains(projDir))
                {
                    var filename = Path.GetFileName(staticPictureNormalInfoDto.ImageImportPath);
                    string secureFileName = Path.Combine(projDir, "HMI", "Lib", "ImportImage", filename);
                    string dir = Path.Combine(projDir, "HMI", "Lib", "ImportImage");
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // do file operations.
                    var index = 1;
                    // Looks for a free name. While the target exists with different bytes, a
                    // numbered suffix is tried: with a.png taken by another image, the candidates
                    // are a_1.png, a_2.png and so on. The loop stops at a missing file or one with
                    // identical bytes, and is skipped when ImageData is null.
                    while (ImageData != null && File.Exists(secureFileName) && !File.ReadAllBytes(secureFileName).SequenceEqual(ImageData))
                    {
                        filename = Path.GetFileNameWithoutExtension(staticPictureNormalInfoDto.ImageImportPath) + "_" + index++ + Path.GetExtension(staticPictureNormalInfoDto.ImageImportPath);
                        secureFileName = Path.Combine(dir, filename);
                    }
                    // An identical existing file is reused rather than copied again. The copy
                    // reads from the original path, so that source must still exist.
                    if (!File.Exists(secureFileName))
                    {
                        File.Copy(staticPictureNormalInfoDto.ImageImportPath, secureFileName);
                    }
                    // The DTO now points at the copy inside the project, so the next load finds it
                    // without rebasing.
                    staticPictureNormalInfoDto.ImageImportPath = Path.Combine(projDir, "HMI", "Lib", "ImportImage", filename);
                }
            }
            staticPictureNormalInfoDto.GraphId = GraphId;
            staticPictureNormalInfoDto.StatusIndex = StatusIndex;
            staticPictureNormalInfoDto.PictureOrigin = PictureOriginTypeExtension.ToDto(PictureOrigin);
            // Marks the DTO as current, so loading it again skips the clamping of old negative
            // positions.
            staticPictureNormalInfoDto.Version = 1;//当前数据版本
        }


        /// <summary>
        /// Valid only for file origins, otherwise it throws InvalidOperationException. The metadata
        /// is built from the in-memory bytes, not from the file at ImageImportPath.
        /// </summary>
        [NotNull]
        public PictureMetadata GetPictureMetadata()
        {

            if (PictureOrigin != PictureOriginType.File)
            {
                throw new InvalidOperationException("图片来源不是文件。");

            }

            return new PictureMetadata(ImageData);

        }
    }
}
