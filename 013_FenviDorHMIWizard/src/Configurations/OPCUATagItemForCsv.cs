namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// This class defines one OPC UA tag row. It has the same columns as the variable rows up to
    /// Comments, plus NodeId, and the names must match the spreadsheet headers.
    /// </summary>
    public class OPCUATagItemForCsv
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 变量名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 是否是数组
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// 数组开始
        /// </summary>
        public int Start { get; set; }
        /// <summary>
        /// 数字结束
        /// </summary>
        public int End { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public int Maxvalue { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public int Minvalue { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        public int StationNo { get; set; }

        /// <summary>
        /// 注释
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string NodeId { get; set; }

    }
}
