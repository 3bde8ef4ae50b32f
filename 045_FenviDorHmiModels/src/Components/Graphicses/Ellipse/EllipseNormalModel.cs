/*
 * Holds the ellipse's basic drawing settings (shape type, border, position, rotation, fill and
 * shadow) and maps them to and from EllipseNormalInfoDto. Each style part is its own model with a
 * static Load and an instance Save, and this class calls them part by part. It skips any part that
 * is absent on the side being read. EllipseModel reaches this object through NormalInfo and takes
 * its Position from here.
 */
using System;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Models.Address;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Ellipse;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse{
    [Serializable]
    public class EllipseNormalModel:ModelBaseModel, IEllipseNormalModel{
        /// <summary>
        /// 类型
        /// </summary>
        public EllipseType EllipseType{
            get; set;
        }

        /// <summary>
        /// 边框
        /// </summary>
        public GraphicsDashStyleModel BorderStyle{
            get; set;
        }

        /// <summary>
        /// 位置信息
        /// </summary>
        public GraphicsPositionModel Position{
            get; set;
        }

        /// <summary>
        /// 旋转操作
        /// </summary>
        public GraphicsRotateModel Rotate{
            get; set;
        }

        /// <summary>
        /// 基本操作
        /// </summary>
        public GraphicsFillModel Fill{
            get; set;
        }

        /// <summary>
        /// 阴影设置
        /// </summary>
        public GraphicsShadowModel Shadow{
            get; set;
        }

        /// <summary>
        /// Builds a fresh model from the DTO; parts absent from the DTO remain null.
        /// </summary>
        [NotNull]
        public static EllipseNormalModel Load(EllipseNormalInfoDto ellipseNormalInfoDto){
            if (ellipseNormalInfoDto == null){
                throw new ArgumentNullException(nameof(ellipseNormalInfoDto));
            }

            EllipseNormalModel ellipseNormalInfo = new EllipseNormalModel();
            ellipseNormalInfo.LoadCore(ellipseNormalInfoDto);
            return ellipseNormalInfo;
        }

        private void LoadCore(EllipseNormalInfoDto ellipseNormalInfoDto){
            // The type is converted on every load, unlike the five parts below, which are loaded
            // only when the DTO holds them.
            EllipseType = ellipseNormalInfoDto.EllipseType.FromDto();
            if (ellipseNormalInfoDto.BorderStyle != null){
                BorderStyle = GraphicsDashStyleModel.Load(ellipseNormalInfoDto.BorderStyle);
            }

            if (ellipseNormalInfoDto.Position != null){
                Position = GraphicsPositionModel.Load(ellipseNormalInfoDto.Position);
            }

            if (ellipseNormalInfoDto.Rotate != null){
                Rotate = GraphicsRotateModel.Load(ellipseNormalInfoDto.Rotate);
            }

            if (ellipseNormalInfoDto.Fill != null){
                Fill = GraphicsFillModel.Load(ellipseNormalInfoDto.Fill);
            }

            if (ellipseNormalInfoDto.Shadow != null){
                Shadow = GraphicsShadowModel.Load(ellipseNormalInfoDto.Shadow);
            }
        }

        /// <summary>
        /// Fills the given DTO in place and reuses the sub-DTOs it already has.
        /// </summary>
        public void Save(EllipseNormalInfoDto ellipseNormalInfoDto){
            if (ellipseNormalInfoDto == null){
                throw new ArgumentNullException(nameof(ellipseNormalInfoDto));
            }

            // The type is written unconditionally. A null part on the model leaves that part of
            // the DTO as it was, so saving into a reused DTO can keep an older value there.
            ellipseNormalInfoDto.EllipseType = EllipseType.ToDto();
            if (BorderStyle != null){
                // A missing sub-DTO is created first so the part's Save always has a target; the
                // same pattern repeats for each part below.
                if (ellipseNormalInfoDto.BorderStyle == null){
                    ellipseNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }

                BorderStyle.Save(ellipseNormalInfoDto.BorderStyle);
            }

            if (Position != null){
                if (ellipseNormalInfoDto.Position == null){
                    ellipseNormalInfoDto.Position = new GraphicsPositionDto();
                }

                Position.Save(ellipseNormalInfoDto.Position);
            }

            if (Rotate != null){
                if (ellipseNormalInfoDto.Rotate == null){
                    ellipseNormalInfoDto.Rotate = new GraphicsRotateDto();
                }

                Rotate.Save(ellipseNormalInfoDto.Rotate);
            }

            if (Fill != null){
                if (ellipseNormalInfoDto.Fill == null){
                    ellipseNormalInfoDto.Fill = new GraphicsFillDto();
                }

                Fill.Save(ellipseNormalInfoDto.Fill);
            }

            if (Shadow != null){
                if (ellipseNormalInfoDto.Shadow == null){
                    ellipseNormalInfoDto.Shadow = new GraphicsShadowDto();
                }

                Shadow.Save(ellipseNormalInfoDto.Shadow);
            }
        }
    }
}
