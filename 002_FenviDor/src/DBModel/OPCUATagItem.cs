/*
 * Wraps an existing VariableTagNodeInfo as an instance of this derived type by copying its fields,
 * and adds an IsChecked flag with a default of false.
 */
namespace FenviDor.DBModel
{
    /// <summary>
    /// OPCUA标签数据项
    /// </summary>
    public class OPCUATagItem : VariableTagNodeInfo
    {
        /// <summary>
        /// 最终被选中的OPCUA节点
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// Copies all fifteen base properties, Id included, so the item keeps the source node's Id
        /// instead of receiving a new Guid. A null nodeInfo throws NullReferenceException at the
        /// first read.
        /// </summary>
        public OPCUATagItem(VariableTagNodeInfo nodeInfo, bool isChecked = false)
        {
            Id = nodeInfo.Id;
            ParentId = nodeInfo.ParentId;
            MapId = nodeInfo.MapId;
            Level = nodeInfo.Level;
            Name = nodeInfo.Name;
            FullName = nodeInfo.FullName;
            IsArray = nodeInfo.IsArray;
            ArrStart = nodeInfo.ArrStart;
            ArrEnd = nodeInfo.ArrEnd;
            ArrIndex = nodeInfo.ArrIndex;
            OriginalId = nodeInfo.OriginalId;
            DataType = nodeInfo.DataType;
            AddressType = nodeInfo.AddressType;
            Comments = nodeInfo.Comments;
            IsLeafNode = nodeInfo.IsLeafNode;
            IsChecked = isChecked;
        }
    }
}
