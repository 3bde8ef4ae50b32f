/*
 * Holds the arc angle settings of a bar (a length percentage plus start and end angles) and copies
 * the three values one to one between itself and BarSecterAngleDto. No range or ordering of the
 * angles is enforced here, so a start angle larger than the end angle passes through unchanged.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.BarPart;
using Csla;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    /// <summary>
    /// Description:圆弧的包角信息
    /// </summary>
    [Serializable]
    public class BarSecterAngleModel : ModelBaseModel
    {
        /// <summary>
        /// 长度百分比
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 开始角度
        /// </summary>
        public double StartAngle { get; set; }

        /// <summary>
        /// 结束角度
        /// </summary>
        public double EndAngle { get; set; }

        [NotNull]
        public static BarSecterAngleModel Load(BarSecterAngleDto barSecterAngleDto)
        {
            if (barSecterAngleDto == null)
            {
                throw new ArgumentNullException("barSecterAngleDto");
            }

            BarSecterAngleModel barSecterAngleModel = new BarSecterAngleModel();
            barSecterAngleModel.LoadCore(barSecterAngleDto);
            return barSecterAngleModel;
        }

        /// <summary>
        /// Called only from Load, after the null check; the DTO is read but not modified.
        /// </summary>
        private void LoadCore(BarSecterAngleDto barSecterAngleDto)
        {
            Scale = barSecterAngleDto.Scale;
            StartAngle = barSecterAngleDto.StartAngle;
            EndAngle = barSecterAngleDto.EndAngle;
        }

        /// <summary>
        /// 包角信息转换
        /// </summary>
        public void Save(BarSecterAngleDto barSecterAngleDto)
        {
            // Only a null DTO is rejected; all three values are then overwritten.
            if (barSecterAngleDto == null)
            {
                throw new ArgumentNullException("barSecterAngleDto");
            }
            barSecterAngleDto.Scale = Scale;
            barSecterAngleDto.StartAngle = StartAngle;
            barSecterAngleDto.EndAngle = EndAngle;
        }
    }
}
