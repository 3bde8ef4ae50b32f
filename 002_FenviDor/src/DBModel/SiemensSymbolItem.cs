namespace FenviDor.DBModel
{
    /// <summary>
    /// Carries Siemens-specific details of a tag node. Null DataBlockNumber or StringLength means
    /// the value does not apply.
    /// </summary>
    public class SiemensSymbolItem : VariableTagNodeInfo
    {
        /// <summary>
        /// Siemens原始数据类型
        /// </summary>
        public string SiemensDataType
        {
            get;
            set;
        }


        /// <summary>
        /// DB块号
        /// </summary>
        public int? DataBlockNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 是否是PLC根节点
        /// </summary>
        public bool IsPLCRoot
        {
            get;
            set;
        }
        /// <summary>
        /// 字符串长度
        /// </summary>
        public int? StringLength { get; set; }
        /// <summary>
        /// 多维数组最终叶子节点
        /// </summary>
        public bool IsMultiDimArrayLeafNode { get; set; }
    }
}
