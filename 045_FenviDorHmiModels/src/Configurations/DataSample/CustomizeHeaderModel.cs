/*
 * Holds the custom CSV header settings: a flag for whether they are used, the list of column
 * formats and a version number, converted to and from CustomizeHeaderInfoDto. Load rejects null,
 * then LoadCore builds the model list from the DTO's entries. When that produces no entries,
 * LoadCore puts in two default columns, DATE and TIME, so a loaded model never has a null or empty
 * list. Save replaces the DTO's list with one rebuilt from the model's entries and copies the flag
 * and the version.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Models;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Models.Configurations.DataSample
{
	/// <summary>
	/// CSV自定义标头配置实体
	/// </summary>
	[Serializable]
	public class CustomizeHeaderModel
	{
		/// <summary>
		/// 是否使用自定义标头
		/// </summary>
		public bool UseCsvCustomizeHeader { get; set; }


		/// <summary>
		/// 自定义标头数据。
		/// </summary>
		public List<CSVHeaderFormatModel> CSVHeaderFormatMode1 { get; set; }

        /// <summary>
        /// 版本流水号。
        /// </summary>
        public int Version { get; set; }

		/// <summary>
		/// 从Dto转化过来。
		/// </summary>
		/// <param name="cSVHeaderFormatInfoDto">CSV标头Dto。</param>
		/// <returns>CSV标头。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="cSVHeaderFormatInfoDto"/> 为 null。</exception>
		public static CustomizeHeaderModel Load(CustomizeHeaderInfoDto cSVHeaderFormatInfoDto)
		{
			if (cSVHeaderFormatInfoDto == null) throw new ArgumentNullException("cSVHeaderFormatInfoDto");

			var cSVHeaderFormatModel = new CustomizeHeaderModel();
			cSVHeaderFormatModel.LoadCore(cSVHeaderFormatInfoDto);
			return cSVHeaderFormatModel;
		}

        void LoadCore(CustomizeHeaderInfoDto customizeHeaderInfoDto)
        {
            if(customizeHeaderInfoDto == null)
            {
                customizeHeaderInfoDto = new CustomizeHeaderInfoDto();
                customizeHeaderInfoDto.UseCsvCustomizeHeader = false;
                customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
            }
            this.UseCsvCustomizeHeader = customizeHeaderInfoDto.UseCsvCustomizeHeader;
            // If the DTO has no list, an empty one is assigned to the DTO itself, which changes
            // the caller's object. The model list stays null until the default step below fills
            // it.
            if (customizeHeaderInfoDto.CSVHeaderFormatInfos == null)
            {
                customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
            }
            else
            {
                // Each DTO entry becomes a new CSVHeaderFormatModel with the channel, id, name,
                // type, digit counts and lead-zero flag copied over.
                foreach (var item in customizeHeaderInfoDto.CSVHeaderFormatInfos)
                {
                    var customizeItem = new CSVHeaderFormatModel();
                    customizeItem.ChannelId = item.ChannelId;
                    customizeItem.Id = item.Id;
                    customizeItem.ColumnName = item.ColumnName;
                    customizeItem.DataType = item.DataType;
                    customizeItem.IntergerPlace = item.IntergerPlace;
                    customizeItem.DecimalPlace = item.DecimalPlace;
                    customizeItem.IsLeadZero = item.IsLeadZero;
                    // The list is created only when the first item arrives, so an empty DTO list
                    // leaves it null; the check below treats null and empty alike.
                    if (this.CSVHeaderFormatMode1 == null)
                    {
                        this.CSVHeaderFormatMode1 = new List<CSVHeaderFormatModel>();
                    }
                    this.CSVHeaderFormatMode1.Add(customizeItem);
                }
            }
            // Defaults step. Example: a DTO with zero entries produces a list of two items, DATE
            // with ChannelId -100 and data type "yyyy/mm/dd", then TIME with ChannelId -99 and
            // "hh:mm:ss". Both have Guid.Empty ids and zero digit counts.
            if (this.CSVHeaderFormatMode1 == null || this.CSVHeaderFormatMode1.Count < 1)
            {
                this.CSVHeaderFormatMode1 = new List<CSVHeaderFormatModel>();
                var csvDateInfo = new CSVHeaderFormatModel();
                csvDateInfo.ChannelId = -100;
                csvDateInfo.Id = Guid.Empty;
                csvDateInfo.ColumnName = "DATE";
                csvDateInfo.DataType = "yyyy/mm/dd";
                csvDateInfo.IntergerPlace = 0;
                csvDateInfo.DecimalPlace = 0;
                csvDateInfo.IsLeadZero = false;
                this.CSVHeaderFormatMode1.Add(csvDateInfo);

                var csvTimeInfo = new CSVHeaderFormatModel();
                csvTimeInfo.ChannelId = -99;
                csvTimeInfo.Id = Guid.Empty;
                csvTimeInfo.ColumnName = "TIME";
                csvTimeInfo.DataType = "hh:mm:ss";
                csvTimeInfo.IntergerPlace = 0;
                csvTimeInfo.DecimalPlace = 0;
                csvTimeInfo.IsLeadZero = false;
                this.CSVHeaderFormatMode1.Add(csvTimeInfo);
            }
            // Version is copied last and does not depend on whether the defaults were used.
            this.Version = customizeHeaderInfoDto.Version;
        }

		/// <summary>
		/// 写入到Dto中。
		/// </summary>
		/// <param name="customizeHeaderInfoDto">CSV标头dto。</param>
		public void Save(CustomizeHeaderInfoDto customizeHeaderInfoDto)
		{
			// The argument is not checked for null, so the caller must supply a DTO.
			customizeHeaderInfoDto.UseCsvCustomizeHeader = this.UseCsvCustomizeHeader;
	      
            // Assigning a new list means no entries from the DTO's earlier list remain after Save.
            customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
            // This loop needs CSVHeaderFormatMode1 to be non-null. Load always ensures that; a
            // model created with new and never filled would throw here.
            foreach(CSVHeaderFormatModel item in this.CSVHeaderFormatMode1)
            {
                CSVHeaderFormatInfoDto customizeItem = new CSVHeaderFormatInfoDto();
                customizeItem.ChannelId = item.ChannelId;
                customizeItem.Id = item.Id;
                customizeItem.ColumnName = item.ColumnName;
                customizeItem.DataType = item.DataType;
                customizeItem.IntergerPlace = item.IntergerPlace;
                customizeItem.DecimalPlace = item.DecimalPlace;
                customizeItem.IsLeadZero = item.IsLeadZero;
                customizeHeaderInfoDto.CSVHeaderFormatInfos.Add(customizeItem);
            }
            customizeHeaderInfoDto.Version = this.Version;
		}

	}
}
