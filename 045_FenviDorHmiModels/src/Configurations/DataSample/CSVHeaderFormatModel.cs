/*
 * Holds the format of one CSV header column: its channel, column position, name, data type text,
 * integer and decimal digit counts and a lead-zero flag. It converts to and from
 * CSVHeaderFormatInfoDto. Load checks its argument, creates an empty model and lets the private
 * LoadCore copy every field from the DTO. Save writes the same eight fields back into a DTO the
 * caller supplies, so Load followed by Save carries every property across unchanged.
 */
using System;
using FenviDor.Components;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// CSV标头设置。
    /// </summary>
    [Serializable]
    public class CSVHeaderFormatModel
    {
        /// <summary>
        /// 唯一标示（新增时为Guid.empty）
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// 序号。
        /// </summary>
        public int ColumnNumber { get; set; }

        /// <summary>
        /// 名称。
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 数据类型。
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 整数部分。
        /// </summary>
        public int IntergerPlace { get; set; }

        /// <summary>
        /// 小数位。
        /// </summary>
        public int DecimalPlace { get; set; }

        /// <summary>
        /// 填零。
        /// </summary>
        public bool IsLeadZero { get; set; }

        /// <summary>
        /// 从Dto转化过来。
        /// </summary>
        /// <param name="cSVHeaderFormatInfoDto">CSV设置Dto。</param>
        /// <returns>CSV设置。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="cSVHeaderFormatInfoDto"/> 为 null。</exception>
        public static CSVHeaderFormatModel Load(CSVHeaderFormatInfoDto cSVHeaderFormatInfoDto)
        {
            // The null check runs before any instance is created, so a null DTO never produces a
            // half-filled model.
            if (cSVHeaderFormatInfoDto == null) throw new ArgumentNullException("cSVHeaderFormatInfoDto");

            // Construction and copying are split so that LoadCore, a private instance method, can
            // assign the properties directly.
            var cSVHeaderFormatModel = new CSVHeaderFormatModel();
            cSVHeaderFormatModel.LoadCore(cSVHeaderFormatInfoDto);
            return cSVHeaderFormatModel;
        }

        /// <summary>
        /// Copies each field one to one; the ColumnName and DataType strings are assigned by
        /// reference, not rebuilt.
        /// </summary>
        void LoadCore(CSVHeaderFormatInfoDto cSVHeaderFormatInfoDto)
        {
            this.Id = cSVHeaderFormatInfoDto.Id;
            this.ChannelId = cSVHeaderFormatInfoDto.ChannelId;
            this.ColumnNumber = cSVHeaderFormatInfoDto.ColumnNumber;
            this.ColumnName = cSVHeaderFormatInfoDto.ColumnName;
            this.DataType = cSVHeaderFormatInfoDto.DataType;
            this.IntergerPlace = cSVHeaderFormatInfoDto.IntergerPlace;
            this.DecimalPlace = cSVHeaderFormatInfoDto.DecimalPlace;
            this.IsLeadZero = cSVHeaderFormatInfoDto.IsLeadZero;
        }

        /// <summary>
        /// 写入到Dto中。
        /// </summary>
        /// <param name="cSVHeaderFormatInfoDto">CSV标头dto。</param>
        public void Save(CSVHeaderFormatInfoDto cSVHeaderFormatInfoDto)
        {
            // The argument is not checked, so the caller must pass a non-null DTO. Its existing
            // values are overwritten in place and the caller keeps ownership of it.
            cSVHeaderFormatInfoDto.Id = this.Id;
            cSVHeaderFormatInfoDto.ChannelId = this.ChannelId;
            cSVHeaderFormatInfoDto.ColumnNumber = this.ColumnNumber;
            cSVHeaderFormatInfoDto.ColumnName = this.ColumnName;
            cSVHeaderFormatInfoDto.DataType = this.DataType;
            cSVHeaderFormatInfoDto.IntergerPlace = this.IntergerPlace;
            cSVHeaderFormatInfoDto.DecimalPlace = this.DecimalPlace;
            cSVHeaderFormatInfoDto.IsLeadZero = this.IsLeadZero;
        }

    }
}
