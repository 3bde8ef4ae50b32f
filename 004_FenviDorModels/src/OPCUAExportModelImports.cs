/*
 * A plain data holder for one node of a recursive tree. It holds an id, server id, node class,
 * browse name, node id, data type, parent reference in Organizes, an optional AddressInfoDto with
 * a word count, and child nodes of the same type. Its fields match OPCUAExportModel one for one.
 */
using System.Collections.Generic;
using FenviDor.Models.HMI;

namespace FenviDor.Models
{
    /// <summary>
    /// 存数据库对象
    /// </summary>
    public class OPCUAExportModelImports
    {
        public OPCUAExportModelImports()
        {
            // Starting with an empty list lets callers add children to a new node without a null
            // check; the public setter can still replace the list or set it to null.
            ChildrenNodes = new List<OPCUAExportModelImports>();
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
        /// Organizes
        /// </summary>
        public string Organizes { get; set; }
        public AddressInfoDto AddressInfo { get; set; }
        public int WordCount { get; set; }
        public string ConditionModel { get; set; }
        public string NewDataType { get; set; }
        public List<OPCUAExportModelImports> ChildrenNodes { get; set; }
    }
}
