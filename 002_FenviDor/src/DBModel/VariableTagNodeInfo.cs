using System;

namespace FenviDor.DBModel
{
    /// <summary>
    /// One node in the variable tag tree, linked to its parent through ParentId and to a mapping
    /// through MapId.
    /// </summary>
    public class VariableTagNodeInfo:ICloneable
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 父节点ID
        /// </summary>
        public string ParentId { get; set; }
        /// <summary>
        /// 关系映射ID
        /// </summary>
        public string MapId { get; set; }
        /// <summary>
        /// 节点等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 节点全名
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// 是否为数组
        /// </summary>
        public bool IsArray { get; set; }
        /// <summary>
        /// 数组下限
        /// </summary>
        public int ArrStart { get; set; }
        /// <summary>
        /// 数组上限
        /// </summary>
        public int ArrEnd { get; set; }
        /// <summary>
        /// 当前索引
        /// </summary>
        public int ArrIndex { get; set; }
        /// <summary>
        /// 原始ID
        /// </summary>
        public int? OriginalId { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 变量类型
        /// </summary>
        public int AddressType { get; set; }
        /// <summary>
        /// 注释
        /// </summary>
        public string Comments { get; set; }
        /// <summary>
        /// 是否是叶子节点
        /// </summary>
        public bool IsLeafNode { get; set; }
        /// <summary>
        /// Leaves Id null; the other constructors are the ones that create a new id.
        /// </summary>
        public VariableTagNodeInfo()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="name"></param>
        /// <param name="fullName"></param>
        /// <param name="addressType"></param>
        /// <param name="level"></param>
        /// <param name="comments"></param>
        public VariableTagNodeInfo(string parentId, string name, string fullName, int addressType, int level, string comments)
        {
            // Each construction gets a fresh GUID string, so two nodes built from the same
            // arguments still get different ids.
            Id = Guid.NewGuid().ToString();

            ParentId = parentId;
            Name = name;
            FullName = fullName;

            // This constructor leaves DataType, the array fields and IsLeafNode at their defaults,
            // so the node counts as a non-array branch.
            AddressType = addressType;

            Level = level;
            Comments = comments;
        }

        /// <summary>
        /// 简单构造函数
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="name"></param>
        /// <param name="fullName"></param>
        /// <param name="dataType"></param>
        /// <param name="addressType"></param>
        /// <param name="comments"></param>
        /// <param name="level"></param>
        /// <param name="isleaf"></param>
        /// <param name="isArray"></param>
        /// <param name="arrStart"></param>
        /// <param name="arrEnd"></param>
        /// <param name="arrIndex"></param>
        public VariableTagNodeInfo(string parentId, string name, string fullName, string dataType, int addressType, string comments, int level, bool isleaf, bool isArray, int arrStart, int arrEnd, int arrIndex)
        {
            // The array fields are stored exactly as passed, without checking that ArrStart is at
            // most ArrEnd or that the index lies between them.
            Id = Guid.NewGuid().ToString();

            ParentId = parentId;
            Name = name;
            FullName = fullName;
            DataType = dataType;
            AddressType = addressType;
            Comments = comments;
            Level = level;
            IsLeafNode = isleaf;
            IsArray = isArray;
            ArrStart = arrStart;
            ArrEnd = arrEnd;
            ArrIndex = arrIndex;

        }
        /// <summary>
        /// 克隆一份
        /// </summary>
        /// <returns></returns>
        public VariableTagNodeInfo Clone()
        {
            // The clone keeps the same Id, so the copy and the original cannot be told apart by
            // id. The clone is always a plain VariableTagNodeInfo, never a derived type.
            return new VariableTagNodeInfo
            {
                Id = Id,
                ParentId = ParentId,
                MapId = MapId,
                Level = Level,
                Name = Name,
                FullName = FullName,
                IsArray = IsArray,
                ArrStart = ArrStart,
                ArrEnd = ArrEnd,
                ArrIndex = ArrIndex,
                OriginalId = OriginalId,
                DataType = DataType,
                AddressType = AddressType,
                Comments = Comments,
                IsLeafNode = IsLeafNode,
            };
        }


        #region ICloneable 成员

        /// <summary>
        /// The explicit interface member forwards to the typed Clone, so both routes give the same
        /// copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
