/*
 * Holds a sector graphic's normal-tab settings (border style, angle, position, rotation, fill and
 * shadow) as child models and converts them to and from SectorNormalInfoDto. Load creates a new
 * model and copies each DTO part through that part's own Load. Save writes each model part back
 * through its own Save into a DTO the caller supplies. Both directions skip null parts, so a part
 * missing on one side leaves the other side's part as it was.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    [Serializable]
    public class SectorNormalModel : ModelBaseModel
    {
        public GraphicsDashStyleModel BorderStyle { get; set; }
        public GraphicsAngleModel Angle { get; set; }
        public GraphicsPositionModel Position { get; set; }
        public GraphicsRotateModel Rotate { get; set; }
        public GraphicsFillModel Fill { get; set; }
        public GraphicsShadowModel Shadow { get; set; }

        /// <summary>
        /// Throws on a null DTO. Otherwise it always returns a new model, whose properties stay
        /// null for every DTO part that is null.
        /// </summary>
        [NotNull]
        public static SectorNormalModel Load(SectorNormalInfoDto sectorNormalInfoDto)
        {
            #region Contracts

            if (sectorNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorNormalInfoDto");
            }

            #endregion

            var sectorNormalModel = new SectorNormalModel();
            sectorNormalModel.LoadCore(sectorNormalInfoDto);
            return sectorNormalModel;
        }

        /// <summary>
        /// Every part is optional: a null DTO part leaves the matching property null instead of
        /// creating an empty child model.
        /// </summary>
        private void LoadCore(SectorNormalInfoDto sectorNormalInfoDto)
        {
            if (sectorNormalInfoDto.BorderStyle != null)
            {
                BorderStyle = GraphicsDashStyleModel.Load(sectorNormalInfoDto.BorderStyle);
            }
            if (sectorNormalInfoDto.Angle != null)
            {
                Angle = GraphicsAngleModel.Load(sectorNormalInfoDto.Angle);
            }
            if (sectorNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(sectorNormalInfoDto.Position);
            }
            if (sectorNormalInfoDto.Rotate != null)
            {
                Rotate = GraphicsRotateModel.Load(sectorNormalInfoDto.Rotate);
            }
            if (sectorNormalInfoDto.Fill != null)
            {
                Fill = GraphicsFillModel.Load(sectorNormalInfoDto.Fill);
            }
            if (sectorNormalInfoDto.Shadow != null)
            {
                Shadow = GraphicsShadowModel.Load(sectorNormalInfoDto.Shadow);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO instead of returning a new one. A null property leaves the
        /// DTO's existing part unchanged rather than clearing it. A non-null property is saved into
        /// the DTO's existing part, which is created first only when it is missing. For example,
        /// with Fill null and the DTO already holding a fill, the DTO keeps its old fill after
        /// Save.
        /// </summary>
        public void Save(SectorNormalInfoDto sectorNormalInfoDto)
        {
            #region Contracts

            if (sectorNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorNormalInfoDto");
            }

            #endregion

            if (BorderStyle != null)
            {
                if (sectorNormalInfoDto.BorderStyle == null)
                {
                    sectorNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(sectorNormalInfoDto.BorderStyle);
            }
            if (Angle != null)
            {
                if (sectorNormalInfoDto.Angle == null)
                {
                    sectorNormalInfoDto.Angle = new GraphicsAngleDto();
                }
                Angle.Save(sectorNormalInfoDto.Angle);
            }
            if (Position != null)
            {
                if (sectorNormalInfoDto.Position == null)
                {
                    // The position DTO type comes from the FenviDor.GraphicsDesign namespace,
                    // unlike the types of the other parts.
                    sectorNormalInfoDto.Position = new FenviDor.GraphicsDesign.GraphicsPositionDto();
                }
                Position.Save(sectorNormalInfoDto.Position);
            }
            if (Rotate != null)
            {
                if (sectorNormalInfoDto.Rotate == null)
                {
                    sectorNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(sectorNormalInfoDto.Rotate);
            }
            if (Fill != null)
            {
                if (sectorNormalInfoDto.Fill == null)
                {
                    sectorNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(sectorNormalInfoDto.Fill);
            }
            if (Shadow != null)
            {
                if (sectorNormalInfoDto.Shadow == null)
                {
                    sectorNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(sectorNormalInfoDto.Shadow);
            }
        }
    }
}
