/*
 * Holds the needle and scale appearance of a meter and copies it to and from
 * MeterScaleAndMarkInfoDto. Load fills a new model field by field from the DTO, and Save writes
 * the same fields back into a DTO the caller supplies. The nested scale properties go through
 * ScalePropertyModel's own Load and Save.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    [Serializable]
    public class MeterScaleAndMarkModel : ModelBaseModel
    {
        public string NeedleColor { get; set; }

        public int NeedleStyle { get; set; }

        public string NeedleAxisColor { get; set; }

        public double NeedleLength { get; set; }

        public double NeedleAxisRadius { get; set; }

        public double NeedleWidth { get; set; }

        public ScalePropertyModel ScalePropertyInfo { get; set; }

        #region Load
        [NotNull]
        public static MeterScaleAndMarkModel Load(MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            if (meterScaleAndMarkInfoDto == null) { throw new ArgumentNullException("meterScaleAndMarkInfoDto"); }

            MeterScaleAndMarkModel result = new MeterScaleAndMarkModel();
            result.LoadCore(meterScaleAndMarkInfoDto);

            return result;
        }

        /// <summary>
        /// The DTO is read without a null check because Load has already rejected null. A missing
        /// ScalePropertyInfo leaves the property null.
        /// </summary>
        private void LoadCore(MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            NeedleColor = meterScaleAndMarkInfoDto.NeedleColor;
            NeedleStyle = meterScaleAndMarkInfoDto.NeedleStyle;
            NeedleAxisColor = meterScaleAndMarkInfoDto.NeedleAxisColor;
            NeedleLength = meterScaleAndMarkInfoDto.NeedleLength;
            NeedleAxisRadius = meterScaleAndMarkInfoDto.NeedleAxisRadius;
            NeedleWidth = meterScaleAndMarkInfoDto.NeedleWidth;
            if (meterScaleAndMarkInfoDto.ScalePropertyInfo != null)
            {
                ScalePropertyInfo = ScalePropertyModel.Load(meterScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }
        #endregion // Load

        #region Save
        /// <summary>
        /// Values are copied as they are, with no range checks. The scale DTO is created only when
        /// the model has scale properties and the DTO has none; a null ScalePropertyInfo leaves the
        /// DTO's existing scale data untouched.
        /// </summary>
        public void Save(MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            if (meterScaleAndMarkInfoDto == null) { throw new ArgumentNullException("meterScaleAndMarkInfoDto"); }
            meterScaleAndMarkInfoDto.NeedleColor = NeedleColor;
            meterScaleAndMarkInfoDto.NeedleStyle = NeedleStyle;
            meterScaleAndMarkInfoDto.NeedleAxisColor = NeedleAxisColor;
            meterScaleAndMarkInfoDto.NeedleLength = NeedleLength;
            meterScaleAndMarkInfoDto.NeedleAxisRadius = NeedleAxisRadius;
            meterScaleAndMarkInfoDto.NeedleWidth = NeedleWidth;
            if (ScalePropertyInfo != null)
            {
                if (meterScaleAndMarkInfoDto.ScalePropertyInfo == null)
                {
                    meterScaleAndMarkInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(meterScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }
        #endregion // Save
    }


}
