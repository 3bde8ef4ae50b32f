/*
 * Holds the column list of an operation-log table as a CSLA child list of OperateLogTableInfo
 * items. A newly created list is filled by Reset with twelve default columns in a fixed order,
 * each with a localized title. A fetched list instead mirrors its DTOs in their given order, and
 * Save appends one new DTO per item to the caller's collection.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Model;
using ICSharpCode.Core;
using System.Collections.Generic;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [Serializable]
    public class OperateLogTableCollection : XmlModelList<OperateLogTableCollection, OperateLogTableInfo>
    {
        #region Factory

        /// <summary>
        /// Instances come only from CreateAsChild or FetchAsChild through the data portal.
        /// </summary>
        private OperateLogTableCollection()
        {
            /* require use of factory method */
        }

        public static OperateLogTableCollection CreateAsChild()
        {
            return DataPortal.CreateChild<OperateLogTableCollection>();
        }

        /// <summary>
        /// New lists start with the default columns; fetched lists skip this and contain only what
        /// the DTOs hold.
        /// </summary>
        protected override void Child_Create()
        {
            Reset();
            base.Child_Create();
        }

        #endregion
        /// <summary>
        /// Clears the list first, so calling this again discards any existing or customized columns
        /// and restores exactly the twelve defaults. The order of the Add calls below sets the
        /// column order: row number, sequence id, date, time, user name, operation log, window
        /// number, action, information, control name, address and window name.
        /// </summary>
        public void Reset()
        {
            // 清空日志表格
            Clear();

            // 添加日志表格的表头
            var operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.RowNo);
            // Each default title is stored under key 1 of the column's TitleDescribeCollection.
            // The row-number and sequence-id titles reuse resource keys from other parts.
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.SequenceId);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventNormalInfo.EventIndex}"));
            Add(operateLogTable);
           
            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.Date);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Date}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.Time);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Time}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.UserName);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_UserName}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.OperLog);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_OperateLog}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.WindowNo);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowNo}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.Action);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Action}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.Information);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Information}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.ControlName);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_ContorlName}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.Address);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Address}"));
            Add(operateLogTable);

            operateLogTable = OperateLogTableInfo.CreateAsChild(OperateLogTypes.WindowName);
            operateLogTable.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowName}"));
            Add(operateLogTable);
        }

        #region Data Access

        public static OperateLogTableCollection FetchAsChild(IEnumerable<OperateLogTableInfoDto> operateLogTableInfoDtoList)
        {
            return DataPortal.FetchChild<OperateLogTableCollection>(operateLogTableInfoDtoList);
        }

        [Obfuscation(Feature = "renaming")]
        private void Child_Fetch(IEnumerable<OperateLogTableInfoDto> operateLogTableInfoDtoList)
        {
            // A null list is rejected. An empty list yields an empty collection with no default
            // columns, since fetching does not call Reset.
            if (operateLogTableInfoDtoList == null)
            {
                throw new ArgumentNullException("operateLogTableInfoDtoList");
            }
            foreach (var operateLogTableInfoDto in operateLogTableInfoDtoList)
            {
                this.Add(OperateLogTableInfo.FetchAsChild(operateLogTableInfoDto));
            }
        }

        /// <summary>
        /// Appends to the caller's collection rather than replacing it, so items already there are
        /// kept and the new DTOs follow them in list order.
        /// </summary>
        public void Save(ICollection<OperateLogTableInfoDto> operateLogTableInfoDtoList)
        {
            if (operateLogTableInfoDtoList == null)
            {
                throw new ArgumentNullException("operateLogTableInfoDtoList");
            }

            foreach (var operateLogTableInfo in this)
            {
                // Each column gets a fresh DTO, so no DTO is shared between items.
                var operateLogTableInfoDto = new OperateLogTableInfoDto();
                operateLogTableInfo.Save(operateLogTableInfoDto);
                operateLogTableInfoDtoList.Add(operateLogTableInfoDto);
            }
        }

        #endregion
    }
}
