namespace Torvoto.Opc.Ua.Client
{
    /// <summary>
    /// 节点数据：Organizes 为父节点的 NodeId
    /// </summary>
    public class OpcuaNodeData
    {
        public string NodeId { get; set; }
        public string BrowseName { get; set; }
        public string DisplayName { get; set; }
        public string NodeClass { get; set; }
        public string DataType { get; set; }
        public string Organizes { get; set; }
    }
}
