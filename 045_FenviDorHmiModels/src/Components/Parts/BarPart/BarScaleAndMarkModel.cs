/*
 * Models the scale and mark settings of a bar (percentage display flag, font and scale properties)
 * and copies them between itself and BarScaleAndMarkInfoDto. Load builds a new model from a DTO
 * and Save writes into an existing DTO, so together they round-trip the settings. BarModel calls
 * both for its scale-and-mark section.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Models.HMI;
using Csla;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    /// <summary>
    /// 柱刻度相关信息Model
    /// </summary>
    [Serializable]
    public class BarScaleAndMarkModel : ModelBaseModel
    {
        /// <summary>
        /// 百分比格式
        /// </summary>
        public bool IsShowPercentage { get; set; }

        /// <summary>
        /// 字体信息
        /// </summary>
        public FontModel FontInfo { get; set; }

        /// <summary>
        /// 刻度属性信息
        /// </summary>
        public ScalePropertyModel ScalePropertyInfo { get; set; }

        [NotNull]
        public static BarScaleAndMarkModel Load(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            if (barScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("barScaleAndMarkInfoDto");
            }

            BarScaleAndMarkModel barScaleAndMarkModel = new BarScaleAndMarkModel();
            barScaleAndMarkModel.LoadCore(barScaleAndMarkInfoDto);
            return barScaleAndMarkModel;
        }

        /// <summary>
        /// Assumes a non-null DTO, which Load has already checked.
        /// </summary>
        private void LoadCore(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            // The flag is always copied. The font and scale sections are loaded only when present
            // and otherwise stay null.
            IsShowPercentage = barScaleAndMarkInfoDto.IsShowPercentage;
            if (barScaleAndMarkInfoDto.FontInfo != null)
            {
                FontInfo = FontModel.Load(barScaleAndMarkInfoDto.FontInfo);
            }
            if (barScaleAndMarkInfoDto.ScalePropertyInfo != null)
            {
                ScalePropertyInfo = ScalePropertyModel.Load(barScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }

        //该方法用来将BarScaleAndMarkInfoModel转换为BarScaleAndMarkInfoDto
        public void Save(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            if (barScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("barScaleAndMarkInfoDto");
            }
            barScaleAndMarkInfoDto.IsShowPercentage = IsShowPercentage;
            // Child DTOs are reused when present and created only when missing. If the model has
            // no font or scale section, whatever the DTO already holds for it is kept, so a null
            // section never clears data.
            if (FontInfo != null)
            {
                if (barScaleAndMarkInfoDto.FontInfo == null)
                {
                    barScaleAndMarkInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(barScaleAndMarkInfoDto.FontInfo);
            }
            if (ScalePropertyInfo != null)
            {
                if (barScaleAndMarkInfoDto.ScalePropertyInfo == null)
                {
                    barScaleAndMarkInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(barScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }
    }
}
