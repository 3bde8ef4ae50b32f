using System.Collections.Generic;
using FenviDor.Models.HMI;

namespace FenviDor.Models
{
    /// <summary>
    /// 云平台数据集
    /// </summary>
    public class OPCUAExportModel
    {
        public OPCUAExportModel()
        {
            // The child list is created in the constructor, so ChildrenNodes is not null after
            // construction and can be added to straight away.
            ChildrenNodes = new List<OPCUAExportModel>();
        }
        /// <summary>
        /// 主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 服务器id
        /// </summary>
        public string ServerId { get; set; }
        /// <summary>
        /// 节点类型
        /// </summary>
        public string NodeClass { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string BrowseName { get; set; }
        /// <summary>
        /// NodeId
        /// </summary>
        public string NodeId { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 父节点的Id
        /// </summary>
        public string Organizes { get; set; }
        /// <summary>
        /// 变量地止
        /// </summary>
        public AddressInfoDto AddressInfo { get; set; }
        /// <summary>
        /// 自定义寄存器中字数
        /// </summary>
        public int WordCount { get; set; }
        /// <summary>
        /// These two string properties are copied as they are, just like the other node fields.
        /// </summary>
        public string ConditionModel { get; set; }
        public string NewDataType { get; set; }
        /// <summary>
        /// 子节点
        /// </summary>
        public List<OPCUAExportModel> ChildrenNodes { get; set; }
    }
}
