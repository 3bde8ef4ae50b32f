/*
 * Represents one point of a locus, a serial number plus x and y positions, copied one to one
 * between this serializable model and LocusPositionItemInfoDto. Load rejects a null DTO before
 * LoadCore copies the three ints. Save rejects a null target and writes them back.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.LocusPart;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.LocusPart
{
    /// <summary>
    /// 轨迹位置项
    /// </summary>
    [Serializable]
    public class LocusPositionItemModel
        : ModelBaseModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int SerialNumber { get; set; }

        /// <summary>
        /// x位置
        /// </summary>
        public int XPosition { get; set; }

        /// <summary>
        /// y位置
        /// </summary>
        public int YPosition { get; set; }

        #region Load和Save的实现
        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="locusPositionItemInfoDto">轨迹位置项信息DTO实例。</param>
        /// <returns>轨迹位置项信息Model实例。</returns>
        [NotNull]
        public static LocusPositionItemModel Load(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            if (locusPositionItemInfoDto == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDto");
            }

            var model = new LocusPositionItemModel();
            model.LoadCore(locusPositionItemInfoDto);
            return model;
        }

        private void LoadCore(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            // All three values are copied without validation, so duplicate serial numbers or
            // negative coordinates stay as given. LocusCommonPropertyModel keeps items in list
            // order and does not sort by SerialNumber.
            SerialNumber = locusPositionItemInfoDto.SerialNumber;
            XPosition = locusPositionItemInfoDto.XPosition;
            YPosition = locusPositionItemInfoDto.YPosition;
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="locusPositionItemInfoDto">轨迹位置项信息DTO实例。</param>
        public void Save(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            if (locusPositionItemInfoDto == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDto");
            }

            // Save overwrites all three fields of the target DTO, so saving a model loaded from a
            // DTO gives back the same values.
            locusPositionItemInfoDto.SerialNumber = SerialNumber;
            locusPositionItemInfoDto.XPosition = XPosition;
            locusPositionItemInfoDto.YPosition = YPosition;
        }
        #endregion
    }
}
