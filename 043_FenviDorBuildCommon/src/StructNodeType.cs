namespace FenviDor.Build.Common
{
    /// <summary>
    /// Classifies a StructNode by whether it carries binary data.
    /// </summary>
    public enum StructNodeType
    {
        /// <summary>
        /// 可能是一个空的结构节点
        /// </summary>
        None = 0, 
        /// <summary>
        /// 二进制数据 
        /// </summary>
        BinaryData = 1
    }
}
