/*
 * Holds one row of the operation-log table: whether it is in use, which kind of log it shows, and
 * its title, either as per-language texts or as a text library id. Load and Save copy the fields
 * one to one between the row and its dto, converting only the log type through FromDto and ToDto.
 */
#region

using System;
using System.Collections.Generic;

using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

using Csla;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable
{
    /// <summary>
    /// 标签对象
    /// </summary>
    [Serializable]
    public class OperateLogTableModel : ModelBaseModel, IOperateLogTableModel
    {
        /// <summary>
        /// 是否存储
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 操作记录类型
        /// </summary>
        public OperateLogTypes OperateLogType { get; set; }

        /// <summary>
        /// 标签展示的内容,多语言Key:多语言类别 Value：内容
        /// </summary>
        public Dictionary<int, string> TitleDescribeCollection { get; set; }

        /// <summary>
        /// 标签文本库的ID
        /// </summary>
        public Guid TitleDescribeID { get; set; }

        /// <summary>
        /// 加载数据
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public static OperateLogTableModel Load(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            if (operateLogTableInfoDto == null) throw new ArgumentNullException("operateLogTableInfoDto");
            var result = new OperateLogTableModel();
            result.LoadCore(operateLogTableInfoDto);
            return result;
        }

        private void LoadCore(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            IsUse = operateLogTableInfoDto.IsUse;
            OperateLogType = operateLogTableInfoDto.OperateLogType.FromDto();
            // The dictionary is assigned, not copied: the model keeps the same object the dto
            // handed it, and Save hands that object back, so no copy is made in either direction.
            TitleDescribeCollection = operateLogTableInfoDto.TitleDescribeCollection;
            TitleDescribeID = operateLogTableInfoDto.TitleDescribeID;
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        public void Save(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            if (operateLogTableInfoDto == null) throw new ArgumentNullException("operateLogTableInfoDto");
            operateLogTableInfoDto.IsUse = IsUse;
            operateLogTableInfoDto.OperateLogType = OperateLogType.ToDto();
            // Every field is overwritten, so a null TitleDescribeCollection in the model replaces
            // whatever titles the dto held before.
            operateLogTableInfoDto.TitleDescribeCollection = TitleDescribeCollection;
            operateLogTableInfoDto.TitleDescribeID = TitleDescribeID;
        }
    }
}
