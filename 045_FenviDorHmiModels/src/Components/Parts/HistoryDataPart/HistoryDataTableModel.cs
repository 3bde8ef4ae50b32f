/*
 * Holds one column of the history data table and copies its settings to and from
 * HistoryDataTableInfoDto. Load rejects a null DTO, then LoadCore upgrades version 0 DTOs and
 * copies each field, converting the column type and data type through FromDto. Save does the
 * reverse with ToDto and stamps Version 1. The title dictionary is passed by reference both ways,
 * so model and DTO share one instance.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /*
     * 数据区的列表项
     */
    [Serializable]
    public class HistoryDataTableModel : ModelBaseModel, IHistoryDataTableModel
    {
        /// <summary>
        /// Used as false by the normal model for the row-number column it prepends when loading
        /// older data.
        /// </summary>
        public bool IsUse { get; set; }
        public HistoryDataTableTypes HistoryDataTableType { get; set; }

        //基本显示信息
        public Dictionary<int, string> TitleDescribeCollection { get; set; }
        public Guid TitleTxtLibId { get; set; }
        public string FontColor { get; set; }

        //数据显示配置
        public DataType DataType { get; set; }
        public int Integer { get; set; }
        public int Decimal { get; set; }
        public bool IsUseLeadZero { get; set; }
        public int WordCount { get; set; }
        public int ChannelId { get; set; }
        public bool IsUseLabel { get; set; }
        public string DefaultChannelString { get; set; }
        public int ColumnWidth { get; set; }  // 列的宽度

        /// <summary>
        /// 从HistoryDataTableInfoDto加载.
        /// </summary>
        /// <param name="historyDataTableInfoDto">数据区列表项Dto.</param>
        /// <returns></returns>
        [NotNull]
        public static HistoryDataTableModel Load(HistoryDataTableInfoDto historyDataTableInfoDto)
        {
            if (historyDataTableInfoDto == null)
            {
                throw new ArgumentNullException("historyDataTableInfoDto");
            }

            var model = new HistoryDataTableModel();
            model.LoadCore(historyDataTableInfoDto);
            return model;
        }

        private void LoadCore(HistoryDataTableInfoDto historyDataTableInfoDto)
        {
            // A DTO below version 1 gets ColumnWidth 10. The value is written into the caller's
            // DTO, and the model then reads it like any other field.
            if (historyDataTableInfoDto.Version < 1)
            {
                historyDataTableInfoDto.ColumnWidth = 10;
            }

            IsUse = historyDataTableInfoDto.IsUse;
            HistoryDataTableType = historyDataTableInfoDto.HistoryDataTableType.FromDto();
            // This assigns the same dictionary object, not a copy, so later edits through the
            // model also change the DTO's dictionary.
            TitleDescribeCollection = historyDataTableInfoDto.TitleDescribeCollection;
            TitleTxtLibId = historyDataTableInfoDto.TitleTxtLibId;
            FontColor = historyDataTableInfoDto.FontColor;
            DataType = historyDataTableInfoDto.DataType.FromDto();
            Integer = historyDataTableInfoDto.Integer;
            Decimal = historyDataTableInfoDto.Decimal;
            IsUseLeadZero = historyDataTableInfoDto.IsUseLeadZero;
            WordCount = historyDataTableInfoDto.WordCount;
            ChannelId = historyDataTableInfoDto.ChannelId;
            IsUseLabel = historyDataTableInfoDto.IsUseLabel;
            DefaultChannelString = historyDataTableInfoDto.DefaultChannelString;
            ColumnWidth = historyDataTableInfoDto.ColumnWidth;
        }

        /// <summary>
        /// 保存到Dto.
        /// </summary>
        /// <param name="historyDataTableInfoDto">数据区列表项Dto.</param>
        public void Save(HistoryDataTableInfoDto historyDataTableInfoDto)
        {
            if (historyDataTableInfoDto == null)
            {
                throw new ArgumentNullException("historyDataTableInfoDto");
            }

            historyDataTableInfoDto.IsUse = IsUse;
            historyDataTableInfoDto.HistoryDataTableType = HistoryDataTableType.ToDto();
            // Again shares the dictionary instance, so the DTO and the model refer to one
            // collection after Save.
            historyDataTableInfoDto.TitleDescribeCollection = TitleDescribeCollection;
            historyDataTableInfoDto.TitleTxtLibId = TitleTxtLibId;
            historyDataTableInfoDto.FontColor = FontColor;
            historyDataTableInfoDto.DataType = DataType.ToDto();
            historyDataTableInfoDto.Integer = Integer;
            historyDataTableInfoDto.Decimal = Decimal;
            historyDataTableInfoDto.IsUseLeadZero = IsUseLeadZero;
            historyDataTableInfoDto.WordCount = WordCount;
            historyDataTableInfoDto.ChannelId = ChannelId;
            historyDataTableInfoDto.IsUseLabel = IsUseLabel;
            historyDataTableInfoDto.DefaultChannelString = DefaultChannelString;
            historyDataTableInfoDto.ColumnWidth = ColumnWidth;
            // Version 1 equals the only step LoadCore checks (< 1), so a DTO written here is not
            // upgraded again. A new upgrade step needs this number raised.
            historyDataTableInfoDto.Version = 1;
        }

    }
}
