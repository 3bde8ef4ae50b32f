/*
 * Holds a sector ring's normal-tab settings (border style, angle, an integer scale, position,
 * rotation, fill and shadow) and converts them to and from SectorRingNormalInfoDto. Load creates a
 * new model and copies each non-null DTO part through that part's own Load. Save writes each
 * non-null model part back through its own Save into the caller's DTO. Scale has no null case, so
 * it is copied in both directions every time.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    [Serializable]
    public class SectorRingNormalModel : ModelBaseModel
    {
        public GraphicsDashStyleModel BorderStyle { get; set; }
        public GraphicsAngleModel Angle { get; set; }
        /// <summary>
        /// Scale is a plain int with no null check. It is assigned on every Load and written on
        /// every Save, so a saved DTO always carries this model's value.
        /// </summary>
        public int Scale { get; set; }
        public GraphicsPositionModel Position { get; set; }
        public GraphicsRotateModel Rotate { get; set; }
        public GraphicsFillModel Fill { get; set; }
        public GraphicsShadowModel Shadow { get; set; }

        /// <summary>
        /// Throws on a null DTO. Otherwise it always returns a new model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static SectorRingNormalModel Load(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            #region Contracts

            if (sectorRingNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingNormalInfoDto");
            }

            #endregion

            var sectorRingNormalModel = new SectorRingNormalModel();
            sectorRingNormalModel.LoadCore(sectorRingNormalInfoDto);
            return sectorRingNormalModel;
        }

        /// <summary>
        /// A null DTO part leaves the matching property null instead of creating an empty child
        /// model, while Scale is always assigned.
        /// </summary>
        private void LoadCore(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            if (sectorRingNormalInfoDto.BorderStyle != null)
            {
                BorderStyle = GraphicsDashStyleModel.Load(sectorRingNormalInfoDto.BorderStyle);
            }
            if (sectorRingNormalInfoDto.Angle != null)
            {
                Angle = GraphicsAngleModel.Load(sectorRingNormalInfoDto.Angle);
            }
            Scale = sectorRingNormalInfoDto.Scale;
            if (sectorRingNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(sectorRingNormalInfoDto.Position);
            }
            if (sectorRingNormalInfoDto.Rotate != null)
            {
                Rotate = GraphicsRotateModel.Load(sectorRingNormalInfoDto.Rotate);
            }
            if (sectorRingNormalInfoDto.Fill != null)
            {
                Fill = GraphicsFillModel.Load(sectorRingNormalInfoDto.Fill);
            }
            if (sectorRingNormalInfoDto.Shadow != null)
            {
                Shadow = GraphicsShadowModel.Load(sectorRingNormalInfoDto.Shadow);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO rather than returning a new one. A null property leaves the
        /// DTO's existing part unchanged rather than clearing it. A non-null property is saved into
        /// the DTO's existing part, which is created first only when missing. For example, with
        /// Shadow null and the DTO already holding a shadow, that old shadow survives Save.
        /// </summary>
        public void Save(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            #region Contracts

            if (sectorRingNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingNormalInfoDto");
            }

            #endregion

            if (BorderStyle != null)
            {
                if (sectorRingNormalInfoDto.BorderStyle == null)
                {
                    sectorRingNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(sectorRingNormalInfoDto.BorderStyle);
            }
            if (Angle != null)
            {
                if (sectorRingNormalInfoDto.Angle == null)
                {
                    sectorRingNormalInfoDto.Angle = new GraphicsAngleDto();
                }
                Angle.Save(sectorRingNormalInfoDto.Angle);
            }
            // The DTO's Scale is overwritten unconditionally, even when every other part is
            // skipped.
            sectorRingNormalInfoDto.Scale = Scale;
            if (Position != null)
            {
                if (sectorRingNormalInfoDto.Position == null)
                {
                    // The position DTO type comes from the FenviDor.GraphicsDesign namespace,
                    // unlike the types of the other parts.
                    sectorRingNormalInfoDto.Position = new FenviDor.GraphicsDesign.GraphicsPositionDto();
                }
                Position.Save(sectorRingNormalInfoDto.Position);
            }
            if (Rotate != null)
            {
                if (sectorRingNormalInfoDto.Rotate == null)
                {
                    sectorRingNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(sectorRingNormalInfoDto.Rotate);
            }
            if (Fill != null)
            {
                if (sectorRingNormalInfoDto.Fill == null)
                {
                    sectorRingNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(sectorRingNormalInfoDto.Fill);
            }
            if (Shadow != null)
            {
                if (sectorRingNormalInfoDto.Shadow == null)
                {
                    sectorRingNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(sectorRingNormalInfoDto.Shadow);
            }
        }
    }
}
